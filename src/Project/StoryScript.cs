/*
 * Loads story records from a binary file into a static array and hands them out one row at a time
 * as column objects for a dialog. LoadBinary must run first: it fills m_storyDatas, optionally
 * keeping one tutorial's records, and resets the cursor fields. Each Read advances RecordNumber,
 * moves the current Column into Back and builds a fresh Column from the next record, or sets EOF
 * once every record has been read. Load rewinds the cursor without rereading the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Project
{
    public static class StoryScript
    {

        #region ScenarioCsv

        #region Static read for Battle

        /// <summary>
        /// Cursor state shared by all callers: RecordNumber is the index of the last record read
        /// (-1 before the first), EOF turns true when Read finds no further record, Column holds
        /// the current row and Back the one before it.
        /// </summary>
        public static LabelCsv csv;
        public static int RecordNumber;
        public static bool EOF;
        public static ColumnClass Column;
        public static ColumnClass Back;

        public class StoryData
        {
            public int no;
            public string name;
            public string text;
            public string icon;
            public string chrA;
            public string faceA;
            public string costumeA;
            public string chrB;
            public string faceB;
            public string costumeB;
            public string chrC;
            public string faceC;
            public string costumeC;
            public string back;
            public string voice;
            public string bgm;
            public string se;
            public int tutorial;
        }

        /// <summary>
        /// Holds the records kept after filtering; it is null until LoadBinary succeeds, so calling
        /// Read before that throws NullReferenceException.
        /// </summary>
        static StoryData[] m_storyDatas;

        /// <summary>
        /// ストーリバイナリファイル読み込み.
        /// </summary>
        /// <param name="path">バイナリファイルのパス</param>
        public static void LoadBinary(string path, int tutorialNumber)
        {
            string[] headers = null;

            try
            {
                // The file holds an Int32 record count, an Int32 header count and that many
                // length-prefixed header strings. Each record then has an Int32 value count
                // followed by that many strings, matched to the headers by position.
                using (FileStream stream = File.OpenRead(path))
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // ストーリーの個数取得.
                    int count = reader.ReadInt32();
                    // ストーリーで使用しているフィールドの数を取得.
                    int fieldCount = reader.ReadInt32();
                    headers = new string[fieldCount];
                    for (int i = 0; i < headers.Length; i++)
                    {
                        // ストーリーで使われているヘッダー名を取得.
                        headers[i] = reader.ReadString();
                    }
                    // The loop bound is this capacity, so count - 1 records are read, and a count
                    // of 0 makes the capacity negative and throws; the capacity never grows,
                    // because each pass adds at most one item.
                    List<StoryData> storyDatas = new List<StoryData>(count - 1);
                    for (int i = 0; i < storyDatas.Capacity; i++)
                    {
                        // ストーリーの使用フィールド数を取得.
                        int getFieldCount = (int)reader.ReadInt32();
                        StoryData storyData = new StoryData();
                        for (int n = 0; n < getFieldCount; n++)
                        {
                            // ストーリーの値を取得.
                            string str = reader.ReadString();
                            // ストーリーデータターン項目を取得
                            System.Reflection.FieldInfo fieldInfo = storyData.GetType().GetField(headers[n]);
                            // Headers are matched by name to StoryData's public fields through
                            // reflection; a header with no such field is skipped, and fields that
                            // are neither string nor int are never set.
                            if (fieldInfo == null) continue;
                            if (fieldInfo.FieldType.Equals(typeof(string)))
                            {
                                // An empty value stays empty; otherwise every occurrence of 主人公 is
                                // replaced with GameData.inst.m_userCommon.m_name.
                                if (string.IsNullOrEmpty(str))
                                    fieldInfo.SetValue(storyData, string.Empty);
                                else
                                    fieldInfo.SetValue(storyData, str.Replace("主人公", GameData.inst.m_userCommon.m_name));
                            }
                            else if (fieldInfo.FieldType.Equals(typeof(int)))
                            {
                                // An empty value becomes 0, and any other non-numeric text makes
                                // int.Parse throw, which ends the load through the catch below.
                                if (string.IsNullOrEmpty(str)) 
                                    fieldInfo.SetValue(storyData, 0);
                                else
                                    fieldInfo.SetValue(storyData, int.Parse(str));
                            }
                        }

                        // A tutorialNumber of 0 keeps every record; otherwise only records whose
                        // tutorial equals it are kept, so with 2, records tagged 0 or 1 are
                        // dropped.
                        if (tutorialNumber == 0 || storyData.tutorial == tutorialNumber)
                        {
                            // 追加
                            storyDatas.Add(storyData);
                        }
                    }
                    // m_storyDatas is replaced only after the whole file has been read; a failure
                    // leaves the previous array and the cursor fields unchanged.
                    m_storyDatas = storyDatas.ToArray();
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            //表示シーン番号を初期化
            RecordNumber = -1;
            //Dialogスクリプトの終了判定
            EOF = false;
            //1行分のｶﾗﾑ情報を取得する構造体を作成
            Column = new ColumnClass();
            //トランジション用1行前のｶﾗﾑ情報を取得する構造体を作成
            Back = new ColumnClass();
        }


        /// <summary>
        /// カラムに値を入れる
        /// </summary>
        public static void Read()
        {
            // The loop always exits on its first pass, after advancing one record or setting EOF.
            // With 3 records and RecordNumber at -1, three calls load records 0, 1 and 2, and a
            // fourth sets EOF and leaves Column and Back as they were.
            while (true)
            {
                //シーン読み込みのEOF判定
                if ((RecordNumber + 1) >= m_storyDatas.Length)
                {
                    //EOFをオンにする
                    EOF = true;
                    break;
                }
                //シーン番号を更新
                RecordNumber++;
                //ｶﾗﾑを1行分取得
                Split();
                //テスト表示
                TestDisp();
                break;
            }
        }

        /// <summary>
        /// 表示シーン番号とEOFを初期化
        /// </summary>
        public static void Load()
        {
            // Only the cursor is rewound, so the next Read starts again at record 0 of the records
            // already loaded.
            RecordNumber = -1;
            EOF = false;
        }


        /// <summary>
        /// 一行分のｶﾗﾑ情報を取得する構造体を作成
        /// </summary>
        public class ColumnClass
        {
            public string SubText = string.Empty;
            public string MainText = string.Empty;
            public int Scene;
            public string CharacterIcon;
            public CharacterClass[] Character = new CharacterClass[3];
            public string Background = string.Empty;
            public string VOICE = string.Empty;
            public string BGM = string.Empty;
            public string SE = string.Empty;
            public string Transition = string.Empty;
        }

        /// <summary>
        /// キャラ専用
        /// </summary>
        public class CharacterClass
        {
            public string Base = string.Empty;
            public bool isFront;
            public string Face;
            public string Costume;

            /// <summary>
            /// Each ID getter returns 1 for a null or empty string and otherwise parses it,
            /// throwing on non-numeric text.
            /// </summary>
            public int GetID()
            {
                if (string.IsNullOrEmpty(Base))
                {
                    return 1;
                }
                return int.Parse(Base);
            }

            public int GetFaceID()
            {
                if (string.IsNullOrEmpty(Face))
                {
                    return 1;
                }
                return int.Parse(Face);
            }

            public int GetCostumeID()
            {
                if (string.IsNullOrEmpty(Costume))
                {
                    return 1;
                }
                return int.Parse(Costume);
            }
        }

        /// <summary>
        /// カラム情報を取得して初期化
        /// </summary>
        /// <returns></returns>
        static ColumnClass GET(int line)
        {
            // A new ColumnClass is made each time instead of the old one being overwritten, which
            // lets Split keep the previous row in Back; Transition is always left empty.
            Column = new ColumnClass();
            Column.Transition = string.Empty;
            Column.Scene = m_storyDatas[line].no;
            Column.SubText = m_storyDatas[line].name;
            Column.MainText = m_storyDatas[line].text;
            Column.CharacterIcon = m_storyDatas[line].icon;
            Column.Background = m_storyDatas[line].back;
            Column.VOICE = m_storyDatas[line].voice;
            Column.BGM = m_storyDatas[line].bgm;
            Column.SE = m_storyDatas[line].se;
            string[] characters = new string[3] { m_storyDatas[line].chrA, m_storyDatas[line].chrB, m_storyDatas[line].chrC, };
            string[] faces = new string[3] { m_storyDatas[line].faceA, m_storyDatas[line].faceB, m_storyDatas[line].faceC, };
            string[] costumes = new string[3] { m_storyDatas[line].costumeA, m_storyDatas[line].costumeB, m_storyDatas[line].costumeC};
            for (int i = 0; i < Column.Character.Length; i++)
            {                
                Column.Character[i] = new CharacterClass();
                Column.Character[i].Base = characters[i];
                Column.Character[i].Face = faces[i];
                Column.Character[i].Costume = costumes[i];
                // isFront is true when this character's Base equals the row's icon; a null Base
                // throws NullReferenceException, which is swallowed, so isFront stays false.
                try
                {
                    Column.Character[i].isFront = Column.Character[i].Base.Equals(Column.CharacterIcon);
                }
                catch (NullReferenceException)
                {
                }
            }

            return Column;
        }/*シーン情報を取得して初期化する*/
        #endregion
        #region Debug function

        /// <summary>
        /// テスト表示
        /// </summary>
        static void TestDisp()
        {
        }
        #endregion


        /// <summary>
        /// 現在のカラム情報を退避して次の行のカラム情報を取得
        /// </summary>
        static void Split()
        {
            // Back takes the current Column object before GET replaces it, which keeps the
            // previous row available.
            Back = Column;

            Column = GET(RecordNumber);

        }

        #endregion Dialog用ScenrioCsv



    }
}
