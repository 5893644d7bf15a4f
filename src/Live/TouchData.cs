/*
 * Follows one finger by its fingerId, keeping its phase and its position in a 1920-wide coordinate
 * space centred on the screen. Update, called with the current touches, refreshes both and
 * rewrites repeated phases.
 */
using UnityEngine;

namespace Live {
	public class TouchData {
		private int			touchid = -1;
		private TouchPhaseEx phaseOld = TouchPhaseEx.None;

		public TouchPhaseEx phase = TouchPhaseEx.None;
		public Vector2 oldPosition;
		public Vector2 position;

		public TouchData(Touch t) {
			touchid = t.fingerId;

			phase = phaseOld = 0;
			position = ChangePosition(t.position);
		}

		/**
		 * カメラのサイズを動的に変更するため
		 * タッチ位置をカメラの比率に合わせて補正する
		 */
		public Vector2 ChangePosition(Vector2 disp) {
			Vector2 res = new Vector2();

			float scale_x = Screen.width / 1920.0f;
			float scale_y = Screen.height / 1080.0f;
			float scale = 0.0f;

			// Screens wider than 16:9 scale by height, others by width. Example: on 1280x720 the
			// factor is 1920/1280 = 1.5, so a touch at (1280, 720) maps to (960, 540).
			if( scale_x > scale_y )
			{
				scale = (Screen.height * 1920.0f) / 1080.0f;
			}else{
				scale = Screen.width;
			}

			//中心から補正する
			disp.x -= Screen.width * 0.5f;
			disp.y -= Screen.height * 0.5f;

			float coordinate = 1920 / scale;

			res.x = disp.x * (coordinate);
			res.y = disp.y * (coordinate);

			return res;
		}

		public void Update(Touch[] t) {
			if (touchid < 0) return;

			phaseOld = phase;
			// If the finger is absent, phase and positions keep their previous values.
			for (int i = 0;i < t.Length;i ++) {
				if (touchid == t[i].fingerId) {
					phase = (TouchPhaseEx)t[i].phase;
					oldPosition = position;
					position = ChangePosition(t[i].position);
					break;
				}
			}

			// テーブル更新
			if (phaseOld == TouchPhaseEx.Began && phase == TouchPhaseEx.Began) {
				phase = TouchPhaseEx.Stationary;
			}
			if (phaseOld == TouchPhaseEx.Ended && phase == TouchPhaseEx.Ended) {
				phase = TouchPhaseEx.Dead;
			}
			if (phaseOld == TouchPhaseEx.Canceled && phase == TouchPhaseEx.Canceled) {
				phase = TouchPhaseEx.Dead;
			}
		}
	}
}
