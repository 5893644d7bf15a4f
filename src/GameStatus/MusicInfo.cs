/*
 * Static lookups that fetch a music entry by ID from GameData.inst.m_baseMusicIDList and turn its
 * resource and info fields into file names, frame counts and a camera distance. Name lookups check
 * GameData.inst.m_baseFileList and fall back to a fixed default when the derived file is not
 * listed.
 */
using UnityEngine;

namespace GameStatus {
///--------------------------------------------------------------------------------------------
/// 楽曲情報クラス
///--------------------------------------------------------------------------------------------
public class MusicInfo
{
    public MusicInfo() {}

    public class MusicSet {
        public MusicSet( string name, int frame ) {
            m_name = name;
            m_skipFrame = frame;
        }
        public string m_name;                       /// ファイル名
        public int m_skipFrame;                     /// スキップフレーム
    };

    /// <summary>
    /// Existence is tested on the camera file. For m_file_res "music0005" it looks up
    /// "music0005_cam.bin"; if that is not listed, the music falls back to "music0001" with a
    /// warning.
    /// </summary>
    static public string getMusicName( uint musicID ) {
        BaseMusicIDList.BaseMusicID mData = GameData.inst.m_baseMusicIDList.getMusicID( musicID );
        string fileName = string.Format( "{0}_cam.bin", mData.m_res.m_file_res );
        if(GameData.inst.m_baseFileList.getInfo( fileName )==null)
        {
            Debug.LogWarning( fileName+" がないので、music0001 の FlowerTune で代用します" );

            return "music0001";
        }
        else
        {
            return mData.m_res.m_file_res;
        }
    }

    static public string getMusicNoteFile( uint musicID, Difficulty difficulty ) {
        BaseMusicIDList.BaseMusicID mData = GameData.inst.m_baseMusicIDList.getMusicID( musicID );
        // The Difficulty value is used directly as an index. A value of 3 gives "_Hard", so the
        // result is "<m_file_note>_Hard.bin". Index 0 adds no suffix, and values outside 0 to 4
        // throw.
        string[] difficultyName = {"", "_Easy", "_Normal", "_Hard", "_Expert"};
        return mData.m_info.m_file_note + difficultyName[(int)difficulty] + ".bin";
    }

    static public int getMusicNoteFrame( uint musicID ) {
        BaseMusicIDList.BaseMusicID mData = GameData.inst.m_baseMusicIDList.getMusicID( musicID );
        return mData.m_info.m_noteFrame;
    }

    static public int getMusicSkipFrame( uint musicID ) {
        BaseMusicIDList.BaseMusicID mData = GameData.inst.m_baseMusicIDList.getMusicID( musicID );
        return mData.m_res.m_motionFrame;
    }

    /// <summary>
    /// The centre character picks the cue sheet only when it appears in m_useMusicCharacterID;
    /// otherwise the first listed ID is used. IDs are padded to two digits, so 3 gives
    /// "&lt;m_file_res&gt;_03.acb". An empty ID list throws at the fallback.
    /// </summary>
    static public string getMusicFileName( uint musicID, uint centerChrID ) {
        BaseMusicIDList.BaseMusicID mData = GameData.inst.m_baseMusicIDList.getMusicID( musicID );
        foreach (int val in mData.m_res.m_useMusicCharacterID) {
            if (val == centerChrID) {
                return string.Format( "{0}_{1:00}.acb", mData.m_res.m_file_res, val );
            }
        }
        return string.Format( "{0}_{1:00}.acb", mData.m_res.m_file_res, 
                              mData.m_res.m_useMusicCharacterID[0] );
    }

    static public string getStageFileName( uint musicID ) {
        BaseMusicIDList.BaseMusicID mData = GameData.inst.m_baseMusicIDList.getMusicID( musicID );
        //存在するかチェック
        string fileName = string.Format( "stage{0:00}.icdata",
                                         mData.m_res.m_stageModelID );
        // A model ID of 7 yields "stage07.icdata"; any name not present in the file list falls
        // back to stage01.
        if (GameData.inst.m_baseFileList.getInfo( fileName ) == null) {
            fileName = "stage01.icdata";
        }
        return fileName;
    }


    static public int CameraFar( uint musicID ) {
        BaseMusicIDList.BaseMusicID mData = GameData.inst.m_baseMusicIDList.getMusicID( musicID );
        // A stored far distance of 10 or less, including zero, becomes 100, while 11 is returned
        // unchanged.
        if (mData.m_res.m_cameraFar <= 10) {
            return 100;
        }
        return mData.m_res.m_cameraFar;
    }

};
//----------------------------------------------------------------------------

};
