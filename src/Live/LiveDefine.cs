using UnityEngine;

namespace Live {
		public interface LiveImpl
		{

				void Dispose();
				void ActiveControl(bool isActive);
		}

		// which end of the linked note a link points at (RhythmData.GetLinkDestinationSprite: 0 is the start)
		public enum LongNoteSectionType {
				Head,
				Tail,
		}

		internal enum  EvaluationState {
				NONE ,
				SHOW ,
				HIDE ,
		}

		public enum Evaluation {
				PERFECT,
				GOOD,
				BAD,
				MISS,

				END
		}

		public enum PlayMode 
		{
				Normal, //通常再生
				Auto,  //オート
				Tutorial, //チュートリアル
				TutorialFull, //フル演出チュートリアル
				Appreciation, //鑑賞
				Adjustment, //調整
		}

	// ライブ
	public enum TouchPhaseEx {
			Began = 0,
			Moved = 1,
			Stationary = 2,
			Ended = 3,
			Canceled = 4,
			Dead = -1,
			None = -2
	}
  
}

namespace Project {

	public enum MouseStatus {
			Neutral,
			Down,
			Active,
			Up,
	}
}
