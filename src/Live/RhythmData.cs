/*
 * Moves one chart note through its lifetime, driven once per frame by Update with the current song
 * time. When the start time comes within the display window, Update has CreateObject fetch the
 * note's pooled sprites and meshes; MoveObject and CalcPos then place them each frame. TapCheck
 * judges input, either automatically or through the manual touch checks, depending on play mode.
 * SetJudge1 judges the start and SetJudge2 a long note's end; they update combo and bond points
 * directly, and score and damage through ShowEvaluation and CalcScore. Dispose returns the pooled
 * objects, and once the start sprite is gone or MissCheck fails, Update reports Destroy from then
 * on; linked notes read each other's mask sprites through LiveCommon.rhythm to draw connecting
 * meshes.
 */
using UnityEngine;
using System;

namespace Live
{
	/// <summary>
	/// リズムデータ。
	/// </summary>
	public class RhythmData : IComparable
	{
		/// <summary>
		/// State that Update returns: NotCreate until CreateObject succeeds, Move while the note is
		/// on screen, and Destroy once it has been disposed; Destroy is final, because Update
		/// returns early in that state.
		/// </summary>
		public enum RhythmUpdateType
		{
			NotCreate, /// まだ準備していない個体
			Move, /// 動いてる個体
			Destroy, /// 消滅個体
		}

		/// <summary>
		/// 1レーンごとのスタート。
		/// </summary>
		public const int START = 0;
		/// <summary>
		/// 1レーンごとのエンド。
		/// </summary>
		public const int END = 1;

		/// <summary>
		/// ノートが最初に出現する距離。半径。
		/// </summary>
		private const float radius = 80.0f;

		/// <summary>
		/// 曲終了か。
		/// </summary>
		public bool isEnd
		{
			get { return m_isEnd; }
		}

		/// <summary>
		/// 遡上時間。
		/// </summary>
		private float dispEndTime = -0.5f;

		/// <summary>
		/// ビート数値（通し番号）。
		/// </summary>
		public int m_index;

		/// <summary>
		/// タップしたか。
		/// </summary>
		public bool Tapped
		{
			get { return m_isTapped; }
		}

		/// <summary>
		/// 始点の判定。
		/// </summary>
		public Evaluation m_startJudge = Evaluation.MISS;
		/// <summary>
		/// 終点の判定。
		/// </summary>
		public Evaluation m_endJudge = Evaluation.MISS;

		/// <summary>
		/// 始点の降りてくべき時間。
		/// </summary>
		public double m_startTime;
		/// <summary>
		/// 終点の降りてくべき時間。
		/// </summary>
		public double m_endTime;

		/// <summary>
		/// ズリが始まるときの終点までの差分。
		/// </summary>
		private float m_slideStartTime = float.MaxValue;

		/// <summary>
		/// 始点のレーン。
		/// </summary>
		public int m_line1;
		/// <summary>
		/// 終点のレーン。
		/// </summary>
		public int m_line2;
		/// ズリノーツかどうか
		private bool m_isSlideNote;

		/// <summary>
		/// Set from chart data; CreateObject combines it with differing lanes to decide
		/// m_isSlideNote.
		/// </summary>
		public bool m_isLongNote;
		public static int lineNums = 9;

		/// <summary>
		/// 始点がアスタリスクノーツか。
		/// </summary>
		public bool m_isStartAsteriskNote;
		/// <summary>
		/// 終点がアスタリスクノーツか。
		/// </summary>
		public bool m_isEndAsteriskNote;

		/// <summary>
		/// 始点で繋がっているリズム。
		/// </summary>
		public int[] m_linkLine1;
		/// <summary>
		/// 終点で繋がっているリズム。
		/// </summary>
		public int[] m_linkLine2;

		/// <summary>
		/// 始点タップをチェックしたか。
		/// </summary>
		private bool m_isStartChecked;
		/// <summary>
		/// 終点タップをチェックしたか。
		/// </summary>
		private bool m_isEndChecked;

		/// <summary>
		/// 始点ノーツ。
		/// </summary>
		private LiveSprite m_startSprite;
		/// <summary>
		/// 始点ノーツマスク。
		/// </summary>
		private LiveSprite m_startMaskSprite;
		/// <summary>
		/// 終点ノーツ。
		/// </summary>
		private LiveSprite m_endSprite = null;
		/// <summary>
		/// 終点ノーツマスク。
		/// </summary>
		private LiveSprite m_endMaskSprite;
		/// <summary>
		/// ロングノーツの描画イメージ。
		/// </summary>
		private LongNoteMesh m_longNoteMesh = null;
		/// <summary>
		/// スワイプノーツの矢印画像。
		/// </summary>
		private LiveSprite m_arrowSprite;

		/// <summary>
		/// 赤色以外のラインから赤色のラインに向かう線の描画イメージ。
		/// </summary>
		private LiveSprite m_linkStartSprite;
		/// <summary>
		/// Mesh from the start note to m_linkStartSprite, which is another note's mask sprite; it
		/// is created only when that sprite exists, and is returned as soon as the sprite's isUse
		/// turns false. The next two fields do the same for the end point.
		/// </summary>
		private LongNoteMesh m_startLinkMesh;
		private LiveSprite m_linkEndSprite;
		private LongNoteMesh m_endLinkMesh;

		/// <summary>曲の開始判定を行う時間。</summary>
		public static float	dispStartTime = 1f; // <リズム>

		/// <summary>スライドノーツの呑み込み判定に使う変数。</summary>
		private static readonly Vector2 SLIDE_OFFSET = TapBtn.Size;

		/// <summary>
		/// 判定が緩い件への補正。
		/// </summary>
		private static float compensate = LiveCommon.judgeTimeBefor[0] / 2.0f;

		/// <summary>
		/// Finger guide used only in tutorial auto mode; it follows the slide arrow and is released
		/// by OnEndMoveFinger once the end has been judged.
		/// </summary>
		private LiveSprite m_fingerSprite;
		/// <summary>
		/// スライドの最後がタップだったか
		/// </summary>
		private bool m_isSlideEndTap;

		/// <summary>
		/// Becomes true on the first Update call made after the note reached Destroy.
		/// </summary>
		private bool m_isEnd;
		
		/// <summary>
		/// Song time from the latest Update; every timing value here is a target time minus this,
		/// so a positive value means the target is still ahead.
		/// </summary>
		private double m_time;
		/// <summary>
		/// Lets ShowEvaluation score a judgement only once; TapCheck clears it each frame while the
		/// end is pending, so a long note's end can be shown after its start.
		/// </summary>
		private bool m_isEvaluation;
		private bool m_isTapped;
		private SlideNoteGuideEffect m_SlideNoteGuideEffect;
		private RhythmUpdateType m_nowState = RhythmUpdateType.NotCreate;

		/// <summary>
		/// 竿の部分を折る判定を行う時間
		/// </summary>
		private float[] judgeTimeAfter = null;

		/// <summary>
		/// The constructor prepares nothing; chart data is held in the public fields, and pooled
		/// objects are fetched later by CreateObject.
		/// </summary>
		public RhythmData()
		{
		}

		/// <summary>
		/// オブジェクトの生成。
		/// </summary>
		private bool CreateObject()
		{
			// 始点表示時間かどうか。
			double t = m_startTime - m_time;
			// t is the seconds until the start reaches the judge line. With dispStartTime 1 and a
			// start at 10.0 s, a song time of 9.2 gives t = 0.8 and creation proceeds, while 8.5
			// gives t = 1.5 and the note waits; a note already past dispEndTime is not created.
			if (dispStartTime < t || t < dispEndTime) return false;

			m_isTapped = false;
			m_isEvaluation = false;

			// A slide note is a long note whose end lane differs from its start lane; straight
			// long notes stay on one lane.
			m_isSlideNote = m_isLongNote && m_line1 != m_line2;
			judgeTimeAfter = (m_isSlideNote) ? LiveCommon.judgeTimeAfterSlide : LiveCommon.judgeTimeAfter;
			// The last after-window value becomes the miss cutoff shared by IsMiss and MissCheck,
			// so slide notes use the slide windows for both.
			dispEndTime = judgeTimeAfter[judgeTimeAfter.Length - 1];
			// Both target times are shifted later by half of the first before-window. The display
			// check above used the unshifted start, while every later timing and CompareTo see the
			// shifted values.
			m_startTime += compensate;
			m_endTime += compensate;

			// とりあえず常に始点ノーツは生成。
			LiveCommon.NoteType noteType = GetNoteType(m_isStartAsteriskNote, m_linkLine1);
			m_startSprite = LiveCommon.GetNote(noteType);
			m_startMaskSprite = LiveCommon.GetNoteMask();
			m_isStartChecked = false;
			// Single notes count their end as already checked, so TapCheck never runs the end
			// stage and SetJudge1 copies the start judgement into m_endJudge.
			m_isEndChecked = !m_isLongNote;

			if (m_isLongNote)
			{
				// ズリノーツだった場合
				if(m_isSlideNote)
				{
					m_arrowSprite = LiveCommon.GetArrow();  // 矢印表示

					// 回転角度を求める
					Vector2 vv = LiveCommon.TapPos[m_line2] - LiveCommon.TapPos[m_line1];
				   // The arrow points from the start tap position to the end one: an end lane
				   // directly to the right gives Atan2(0, positive) = 0 degrees, and one directly
				   // to the left gives 180.
				   float rad = Mathf.Atan2(vv.y, vv.x);
				   float angle = rad * Mathf.Rad2Deg;
				   Vector3 rot = m_arrowSprite.GetRotate();
				   if (rot.z != angle )
				   {
					   rot.z = angle;
					   m_arrowSprite.SetRotate(rot); // 矢印を表示方向に向ける
				   }

					/// キラービームエフェクト表示
					m_SlideNoteGuideEffect = LiveCommon.GetSlideNoteGuideEffect();
					// The guide effect spans from the start tap point to the end tap point.
					m_SlideNoteGuideEffect.CreateParticle(LiveCommon.TapPos[m_line1], LiveCommon.TapPos[m_line2], 146.0f);
					
				}
				m_endSprite = LiveCommon.GetNote(GetNoteType(m_isEndAsteriskNote, m_linkLine2));
				m_endMaskSprite = LiveCommon.GetNoteMask();
				m_longNoteMesh = LiveCommon.GetLongNoteMesh();
			}

			// 始点ラインリンクトレイン先情報あれば生成。
			if (m_linkLine1 != null)
			{
				// Only links to a lower index in LiveCommon.rhythm are drawn from this note, so
				// when two notes link to each other, only the one with the higher index owns the
				// mesh. If the target has no mask sprite yet, no mesh is made.
				if (m_linkLine1[0] < m_index)
				{
					m_linkStartSprite = GetLinkDestinationSprite(m_linkLine1);
					if (m_linkStartSprite != null)
					{
						m_startLinkMesh = LiveCommon.GetLinkMesh();
					}
				}
			}

			// 終点ラインリンクトレイン先情報あれば生成。
			if (m_linkLine2 != null)
			{
				if (m_linkLine2[0] < m_index)
				{
					m_linkEndSprite = GetLinkDestinationSprite(m_linkLine2);
					if (m_linkEndSprite != null)
					{
						m_endLinkMesh = LiveCommon.GetLinkMesh();
					}
				}
			}

			return true;
		}

		/// <summary>
		/// 該当ラインのノーツタイプを取得。
		/// </summary>
		private LiveCommon.NoteType GetNoteType(bool isAsteriskNote, int[] simultaneousLine)
		{
			LiveCommon.NoteType noteType = LiveCommon.NoteType.NOTE;

			if (isAsteriskNote) noteType = LiveCommon.NoteType.ASTERISK;
			else if (simultaneousLine != null) noteType = LiveCommon.NoteType.SIMULTANEOUS;

			return noteType;
		}

		/// <summary>
		/// スプライトの座標を計算。
		/// </summary>
		/// <param name="grap"></param>
		/// <param name="line"></param>
		/// <param name="elapsedTime"></param>
		/// <param name="val"></param>
		private void CalcPos(LiveSprite grap, int line, float elapsedTime, float val)
		{
			// ラインの終着地点。
			Vector3 v = LiveCommon.TapPos[line];

			// ラインの開始地点。
			Vector3 startPos = LiveCommon.GetStartPos(line);

			// 始点が理想であるのは始点の判定と違うため、半径を足して調整。
			float r = Mathf.Sin(val) * LiveCommon.GetDistance(line); // ＜リズム＞ノーツが降ってくる距離？

			// 出現時間中。
			float z = -100.0f;
			float scale = 0.0f;
			float posY = 0f;
			// A non-positive elapsedTime means the sprite is at or past the line: it keeps full
			// scale and the tap x, and its y is the line plus sin(val) times the distance. That y
			// never rises above where the sprite already is, so an arrived sprite can only move
			// down.
			if (elapsedTime <= 0.0f)
			{
				//----- ラインに到達していない場合

				scale = 1.0f;
				posY = (v.y + r);
				float grapY = grap.GetPos().y;
				if (grapY < posY) posY = grapY;
			}
			else
			{
				//----- ラインに到達した場合

				// 出現中の奥行き。
				z = Mathf.Cos(val) * z;

				// 拡大率。
				scale = z/-100.0f;

				// Scale is cos(val) clamped at 0, and z is -100 times that. At val = π/2 the
				// sprite has scale 0 at the lane's start x, a full distance above the tap point;
				// at π/4, cos and sin are about 0.71, giving scale 0.71, 71% of the way across in
				// x and 0.71 of the distance above; at 0 it sits on the tap point at scale 1.
				if (scale < 0.0f)
					scale = 0.0f;

				// 出現中の横位置。
				// 開始位置から到達点の距離。
				float rangeX = startPos.x - v.x;

				// ラインの到達点をもとにノーツを動かす。
				float x = Mathf.Cos(val) * rangeX;

				v.x = startPos.x - x;

				// ロングノーツかつ、ライン水平のスワイプではなかったら角度計算を行う。
				if (m_isLongNote && m_isSlideNote == false)
				{
					// rotate is 270 + 100·cos(val): at val π/2 it is 270, and once cos(val) passes
					// 0.9 it would exceed 360 and snaps to 0 (val 0 gives 370, so 0).
					float rotate = 270.0f - z;
					if (360.0f < rotate) rotate = 0.0f;

					// 製作者が角度を調整したりに対応するため、現在の角度確認してから調整。
					Vector3 rotation = grap.GetRotate();
					if (rotation.x != rotate)
					{
						rotation.x = rotate;
						grap.SetRotate(rotation);
					}
				}

				posY = v.y + r;
			}

			grap.SetScale(scale);
			v.y = posY;
			v.z = z;
			grap.SetPos(v);
		}

		/// <summary>
		/// オブジェクトの動き。
		/// </summary>
		private void MoveObject()
		{
			// 始点判定ラインに、到着までの時間。
			float elapsedTime = (float)(m_startTime - m_time); // < リズム > 到着判定まで何秒？

			// A straight long note's head is pinned at the line (elapsed 0) once it is judged or
			// its time passes, so the body stretches from there; slide and single notes go on into
			// negative values and keep moving down.
			if (m_isLongNote && !m_isSlideNote && (m_startJudge != Evaluation.MISS || elapsedTime < 0.0f))
				elapsedTime = 0.0f;

			if (dispStartTime <= elapsedTime) elapsedTime = dispStartTime;
			// The value is clamped to at most dispStartTime and normalized, so 1 means just
			// appeared and 0 means at the line. With dispStartTime 1 and 0.25 s left, the arc
			// angle is 0.25 × π/2.
			elapsedTime = elapsedTime / dispStartTime; // < リズム > 全体リズムの？割合？係数？

			// A slide note's start sprite is placed further down, by its own phase logic.
			if (m_isSlideNote == false)
			{
				// 始点の描画。
				CalcPos(m_startSprite, m_line1, elapsedTime, elapsedTime * Mathf.PI / 2.0f);
				// The mask mirrors its note's scale, position and rotation each frame;
				// GetLinkDestinationSprite hands these masks to other notes as link targets.
				m_startMaskSprite.SetScale(m_startSprite.GetScale());
				m_startMaskSprite.SetPos(m_startSprite.GetPos());
				m_startMaskSprite.SetRotate(m_startSprite.GetRotate());
			}

			// 始点の描画の都合上、終点がある場合のみ。
			if (m_endSprite != null)
			{
				float beforeElapsedTime = elapsedTime;
				// 終点判定ラインに、到着までの時間。
				elapsedTime = (float)(m_endTime - m_time);
				float endElapsedTime = elapsedTime; // 終点が到着するまでの時間
				if (dispStartTime < endElapsedTime)	endElapsedTime = dispStartTime;
				else if (endElapsedTime <= 0.0f)	endElapsedTime = 0.0f;

				endElapsedTime = endElapsedTime / dispStartTime;
				// Clamped so the sweep angles below stay inside their ranges.
				if (beforeElapsedTime < 0.0f) beforeElapsedTime = 0.0f;

				// The angle passed on sweeps pi/2 to pi while the end approaches, pi to 3pi/2
				// while only the end has arrived, then 3pi/2 to 2pi once both have; the times
				// fall from 1 to 0, so each Lerp runs from its second value to its first.
				CalcPos(m_endSprite, m_line2, endElapsedTime,
					(0.0f < endElapsedTime) ? Mathf.Lerp(Mathf.PI, Mathf.PI / 2.0f, endElapsedTime) : // 終点が判定ライン到着前
					(0.0f < beforeElapsedTime) ? Mathf.Lerp(Mathf.PI / 2.0f * 3.0f, Mathf.PI, beforeElapsedTime) : // 終点が判定ライン到着後で始点が到着前
					Mathf.Lerp(Mathf.PI * 2.0f, Mathf.PI * 3.0f / 2.0f, beforeElapsedTime)); // 終点、始点ともに到着後
				m_endMaskSprite.SetScale(m_endSprite.GetScale());
				m_endMaskSprite.SetPos(m_endSprite.GetPos());
				m_endMaskSprite.SetRotate(m_endSprite.GetRotate());
				// A slide's start sprite goes through three phases, tested from last to first. It
				// rides on the end sprite once the end has arrived; it moves along the straight
				// path between tap points while only the start has arrived; otherwise it descends
				// on its own lane like a normal note.
				if (m_isSlideNote)
				{
					// ズリ開始までの間は終点と同じ位置
					// ズリ開始後は始点と終点の2次線形補間を用いて中間点の位置を計算
					if (endElapsedTime <= 0.0f)
					{
						m_startSprite.SetPos(m_endSprite.GetPos());
					}
					else if (beforeElapsedTime <= 0 )
					{
						// elapsedTime here is the raw, unclamped seconds left to the end, and the
						// first slide frame stores it. With 0.6 s stored and 0.15 s left, percent
						// is 1 - 0.25 = 0.75, three quarters of the way from the start tap point
						// to the end one, reaching 1 as the end arrives.
						if(m_slideStartTime == float.MaxValue)
							m_slideStartTime = elapsedTime;						// 終点を表示開始した時間を記録しておく
						MoveSlideObj(1-(elapsedTime/m_slideStartTime));			// 終点表示開始から移動開始位置までの残り時間 / 始点表示開始から終点表示開始までの時間  = パーセント位置
					}
					else
					{
						CalcPos(m_startSprite, m_line1, beforeElapsedTime, beforeElapsedTime * Mathf.PI / 2.0f);

						Vector2 v = m_startSprite.GetScale();
						m_startMaskSprite.SetScale(v);
						m_startMaskSprite.SetRotate(m_startSprite.GetRotate());
						m_arrowSprite.SetScale(v);
					}
					// The arrow and start mask share the start sprite's position with z lowered by
					// 0.1, and the finger below is lowered by a further 0.1.
					Vector3 arrowPos = m_startSprite.GetPos();
					arrowPos.z -= 0.1f;
					m_arrowSprite.SetPos(arrowPos);
					m_startMaskSprite.SetPos(arrowPos);
					// 指を表示していた場合、指の位置を矢印の移動にあわせる
					if (m_fingerSprite != null)
					{
						Vector3 fingerPos = m_arrowSprite.GetPos();
						fingerPos.z -= 0.1f;
						m_fingerSprite.SetPos(fingerPos);
					}
				   
				}

				// ロングノーツの線。
				if (m_longNoteMesh != null)
				{
					// Slides draw the body between the two sprite positions; straight long notes
					// let the mesh work from the lane and the two normalized times.
					if (m_isSlideNote)
					{
						m_SlideNoteGuideEffect.UpdateEvent();
						m_longNoteMesh.UpdateSlide(m_startSprite.GetWidth(), m_endSprite.GetWidth(),
							m_startSprite.GetPos(), m_endSprite.GetPos());
					}
					else
					{
						m_longNoteMesh.UpdateLong(m_startSprite.GetWidth(), m_endSprite.GetWidth(), m_line1, 
							beforeElapsedTime, endElapsedTime);
					}
				}

				// 終点ラインリンクトレインあれば、描画。
				if (m_endLinkMesh != null)
				{
					// Once the target note releases its mask sprite, this mesh is returned and the
					// reference dropped, so it is not updated again.
					if (m_linkEndSprite.isUse)
					{
						m_endLinkMesh.UpdateLink(m_endSprite.GetWidth(), m_linkEndSprite.GetWidth(),
							m_endSprite.GetPos(), m_linkEndSprite.GetPos());
					}
					else
					{
						m_endLinkMesh.SetUse(false);
						m_endLinkMesh = null;
					}
				}
			}

			// 始点ラインリンクトレインあれば、描画。
			if (m_startLinkMesh != null)
			{
				// Same release rule as the end link above.
				if (m_linkStartSprite.isUse)
				{
					m_startLinkMesh.UpdateLink(m_startSprite.GetWidth(), m_linkStartSprite.GetWidth(),
						m_startSprite.GetPos(), m_linkStartSprite.GetPos());
				}
				else
				{
					m_startLinkMesh.SetUse(false);
					m_startLinkMesh = null;
				}
			}
		}

		/// <summary>
		/// リンクトレイン先のスプライト。
		/// </summary>
		/// <param name="linkLine"></param>
		/// <returns></returns>
		private LiveSprite GetLinkDestinationSprite(int[] linkLine)
		{
			// linkLine[0] indexes LiveCommon.rhythm and linkLine[1] picks the point: 0 means the
			// start mask, and any other value the end mask. The result is null while that note has
			// not created its mask or after it has disposed it.
			RhythmData d = LiveCommon.rhythm[linkLine[0]];

			// 始点にリンクしてきたかどうか。
			if (linkLine[1] == 0)
			{
				return d.m_startMaskSprite;
			}
			{
				return d.m_endMaskSprite;
			}
		}

		/// <summary>
		/// 生成したオブジェクトを破棄。
		/// </summary>
		public void Dispose()
		{
			// Each pooled object is released and its reference nulled, so a second call does
			// nothing more; Update reads a null m_startSprite as the note being gone. The link
			// target sprites belong to other notes and are left alone, and the finger is released
			// in OnEndMoveFinger.
			if (m_startSprite != null)
			{
				m_startSprite.isUse = false;
				m_startSprite = null;

			}

			if (m_endSprite != null)
			{
				m_endSprite.isUse = false;
				m_endSprite = null;
			}
			if (m_SlideNoteGuideEffect != null)
			{
				m_SlideNoteGuideEffect.ActiveControl(false);
				m_SlideNoteGuideEffect = null;
			}

			if (m_startMaskSprite != null)
			{
				m_startMaskSprite.isUse = false;
				m_startMaskSprite = null;
			}

			if (m_endMaskSprite != null)
			{
				m_endMaskSprite.isUse = false;
				m_endMaskSprite = null;
			}

			if (m_arrowSprite != null)
			{
				m_arrowSprite.isUse = false;
				m_arrowSprite = null;
			}

			if (m_longNoteMesh != null)
			{
				m_longNoteMesh.SetUse(false);
				m_longNoteMesh = null;
			}

			if (m_endLinkMesh != null)
			{
				m_endLinkMesh.SetUse(false);
				m_endLinkMesh = null;
			}

			if (m_startLinkMesh != null)
			{
				m_startLinkMesh.SetUse(false);
				m_startLinkMesh = null;
			}
		}

		/// <summary>
		/// ミス。
		/// </summary>
		private void SetMiss(bool isKill)
		{
			// Long notes are disposed at once. A missed single note (isKill false) keeps its
			// sprite moving until MissCheck removes it, and because m_isEvaluation is already set,
			// that later removal scores nothing more.
			if (isKill) Dispose();

			// The judged lane is the end lane once the start has been checked; setting
			// m_isStartChecked at the end keeps TapCheck from judging the start again.
			int line = (m_isStartChecked) ? m_line2 : m_line1;
			LiveCommon.taps[m_line1].SetEnable(false);
			ShowEvaluation(Evaluation.MISS, line);
			ResetBoundsPoint(line);
			m_isStartChecked = true;
		}

		/// <summary>
		/// その時間にあった判定を取得
		/// </summary>
		/// <param name="t">判定までの残り時間</param>
		/// <returns>その時間に該当する判定</returns>
		private int GetJudgeNo(double t)
		{
			// Returns the first index i with judgeTimeAfter[i] ≤ t ≤ judgeTimeBefor[i], falling
			// back to the last index. Callers cast indices straight to Evaluation, so window order
			// must follow Evaluation's order, and judgeTimeAfter must be at least as long as
			// judgeTimeBefor.
			for (int i = 0; i < LiveCommon.judgeTimeBefor.Length; ++i)
			{
				if (t <= LiveCommon.judgeTimeBefor[i] && judgeTimeAfter[i] <= t)
					return i;
			}
			return LiveCommon.judgeTimeBefor.Length - 1;
		}

		/// <summary>
		/// Receives the start offset in adjustment mode; it has to be set through SetOnAdjustment
		/// first, because invoking a null delegate throws NullReferenceException.
		/// </summary>
		System.Action<float> OnAdjustment;

		/// <summary>
		/// 判定その1。
		/// </summary>
		private void SetJudge1()
		{
			// Adjustment mode only reports the offset with GOOD feedback at lane 0 and returns
			// before the start is marked checked, so no judgement, combo or score is recorded.
			if (LiveCommon.livePlayMode == PlayMode.Adjustment)
			{
				OnAdjustment(Convert.ToSingle(m_startTime - m_time));
				TapEffect.CreateRingEffect(LiveCommon.TapPos[0], Evaluation.GOOD);
				SoundControl.PlayTapSe(Evaluation.GOOD);
				return;
			}

			m_isTapped = true;

			// 始点タップ判定完了。
			m_isStartChecked = true;

			int judgeNo = GetJudgeNo(m_startTime - m_time);
			// BAD is the default; the combo branch below overwrites it.
			m_startJudge = Evaluation.BAD;

			// ロングノーツなら、ロングノーツの始点ノーツのみを非アクティブ、
			// それ以外なら普通に削除。
			if (m_isLongNote)
			{
				// A long note keeps its other objects for the end stage. Only a straight long note
				// hides its start sprite, because a slide's start sprite goes on serving as the
				// moving slider. A single note is disposed, which Update then reports as Destroy.
				if (m_startLinkMesh != null)
				{
					m_startLinkMesh.SetUse(false);
					m_startLinkMesh = null;
				}

				if(m_isSlideNote == false)
					m_startSprite.ActiveControl(false);
			}
			else
			{
				Dispose();
			}

			// Window indices 0 and 1 build combo and bond points; any other index clears the
			// lane's bond points.
			bool isCombo = 0 <= judgeNo && judgeNo < 2;
			if (isCombo)
			{
				//----- 判定アップ

				m_startJudge = (Evaluation)judgeNo;

				// A skill may raise GOOD to PERFECT.
				if (m_startJudge == Evaluation.GOOD && SkillManager.GetInstance().IsSkillGoodToPerfect())
				{
					m_startJudge = Evaluation.PERFECT;
				}

				// コンボを加算。
				LiveCommon.IncCombo();

				if (m_isStartAsteriskNote)
				{
					LiveCommon.AddAsterisk();
				}

				AddBoundsPoint(m_line1, m_startJudge);
			}
			else
			{
				//----- 全解除

				ResetBoundsPoint(m_line1);
			}

			// エフェクトとか音とか鳴らそーず。
			SoundControl.PlayTapSe(m_startJudge);
			ShowEvaluation(m_startJudge, m_line1);
			TapEffect.CreateRingEffect(LiveCommon.TapPos[m_line1], m_startJudge);
			// The lane's tap button is enabled only after a combo judgement.
			LiveCommon.taps[m_line1].SetEnable(isCombo);

			// For single notes the end is pre-checked, so the end judgement mirrors the start one.
			if (m_isEndChecked)
			{
				m_endJudge = m_startJudge;
			}
		}

		/// <summary>
		/// 判定その2。
		/// </summary>
		private void SetJudge2()
		{
			// 終点タップ判定完了。
			m_isEndChecked = true;

			int judgeNo = GetJudgeNo(m_endTime - m_time);
			m_endJudge = Evaluation.BAD;
			// The end is the note's last judgement, so everything is disposed and the next Update
			// returns Destroy.
			Dispose();

			bool isCombo = 0 <= judgeNo && judgeNo < 2;

			if (isCombo)
			{
				//----- 判定アップ

				m_endJudge = (Evaluation)judgeNo;

				if (m_endJudge == Evaluation.GOOD && SkillManager.GetInstance().IsSkillGoodToPerfect())
				{
					m_endJudge = Evaluation.PERFECT;
				}

				LiveCommon.IncCombo();

				if (m_isEndAsteriskNote)
				{
					LiveCommon.AddAsterisk();
				}

				AddBoundsPoint(m_line2, m_endJudge);
			}
			else
			{
				//----- 全解除

				ResetBoundsPoint(m_line2);
			}

			// エフェクトとか音とか鳴らそーず。
			SoundControl.PlayTapSe(m_endJudge);
			ShowEvaluation(m_endJudge, m_line2);
			TapEffect.CreateRingEffect(LiveCommon.TapPos[m_line2], m_endJudge);
			LiveCommon.taps[m_line2].SetEnable(isCombo);
		}

		/// <summary>
		/// 指定したラインの絆ポイントを加算。
		/// </summary>
		/// <param name="line"></param>
		private void AddBoundsPoint(int line, Evaluation eva)
		{
			// 指定ラインが絆メインメンバーならポイント加算。
			if (LiveCommon.taps[line].isMainMember)
			{
				// Points are added only when the judged lane is a main member: +10 to that lane
				// and +5 to each main-member neighbour, or +5 and +3 on GOOD. A non-GOOD judgement
				// on lane 4 with main members on lanes 3 to 5 adds 10, 5 and 5; lane 0 and the
				// last lane have only one neighbour.
				int a = 10;
				int subA = 5;

				// GOODならポイント減少。
				if (eva == Evaluation.GOOD)
				{
					a = 5;
					subA = 3;
				}

				LiveCommon.taps[line].BondsPoint += a;

				// 左
				if (line != 0)
				{
					int subLine = line - 1;
					if (LiveCommon.taps[subLine].isMainMember)
					{
						LiveCommon.taps[subLine].BondsPoint += subA;
					}
				}

				// 右
				if (line != LiveCommon.taps.Length - 1)
				{
					int subLine = line + 1;
					if (LiveCommon.taps[subLine].isMainMember)
					{
						LiveCommon.taps[subLine].BondsPoint += subA;
					}
				}
			}
		}

		/// <summary>
		/// 指定したラインの絆ポイントをリセット。
		/// </summary>
		/// <param name="line"></param>
		private void ResetBoundsPoint(int line)
		{
			// 再生モードが調整モードだったらリセットしない。
			if (LiveCommon.livePlayMode == PlayMode.Adjustment) return;

			// 指定ラインが絆メインメンバーならポイントリセット。
			if (LiveCommon.taps[line].isMainMember)
			{
				// Clears the lane and its main-member neighbours, but only when the lane itself is
				// a main member; neighbours of a non-member lane keep their points.
				LiveCommon.taps[line].BondsPoint = 0;

				// 左
				if (line != 0)
				{
					int subLine = line - 1;
					if (LiveCommon.taps[subLine].isMainMember)
					{
						LiveCommon.taps[subLine].BondsPoint = 0;
					}
				}

				// 右
				if (line != LiveCommon.taps.Length - 1)
				{
					int subLine = line + 1;
					if (LiveCommon.taps[subLine].isMainMember)
					{
						LiveCommon.taps[subLine].BondsPoint = 0;
					}
				}
			}
		}

		/// <summary>
		/// ユーザーからのタップ処理。
		/// </summary>
		private void TapCheck(bool isTapEnabled)
		{
			// The start stage runs until the start is checked; the end stage can then run in the
			// same frame, because it tests m_isStartChecked afterwards.
			if (!m_isStartChecked)
			{
				// 始点の判定時間。
				float currentTime = (float)(m_startTime - m_time);

				switch (LiveCommon.livePlayMode)
				{
					// Auto mode judges on the first frame at or after the target time.
					case PlayMode.Auto:
						if (currentTime <= 0.0f) SetJudge1();
						break;

					case PlayMode.Tutorial:
						if (LiveCommon.isAutoMode)
						{
							// Fires on the first frame at or after the start time. It creates the
							// finger 80 units below the start tap point and moves it onto that
							// point before judging.
							if (currentTime <= 0.1 && currentTime <= 0.0f)
							{
								//チュートリアルの場合、指が表示されたら一定時間で近づく動作を入れる
								m_fingerSprite = LiveCommon.GetFinger();
								m_fingerSprite.SetPos(LiveCommon.TapPos[m_line1] - new Vector3(0, RhythmData.radius));
								m_fingerSprite.SetOnAnimEndDelegate(OnEndMoveFinger);
								m_fingerSprite.SetScale(1.5f);
								m_fingerSprite.ToScaleAndMove(0.1f, 1.0f, LiveCommon.TapPos[m_line1]);
								SetJudge1();
							}
						}
						else
						{
							TapCheckManual1(currentTime, isTapEnabled);
						}
						break;

					default:
						TapCheckManual1(currentTime, isTapEnabled);
						break;
				}
			}

			if (!m_isEndChecked && m_isStartChecked)
			{
				m_isEvaluation = false;

				// 終点の判定時間。
				float currentTime = (float)(m_endTime - m_time);

				switch (LiveCommon.livePlayMode)
				{
					case PlayMode.Auto:
						if (currentTime <= 0.0f) SetJudge2();
						break;

					case PlayMode.Tutorial:
						if (LiveCommon.isAutoMode)
						{
							if (currentTime <= 0.0f)
							{
								// Uses the finger made in the start stage, sending it to 30 units
								// below the end tap point.
								m_fingerSprite.ToScaleAndMove(0.1f, 1.5f, LiveCommon.TapPos[m_line2] - new Vector3(0, 30.0f));
								SetJudge2();
							}
						}
						else
						{
							TapCheckManual2(currentTime);
						}
						break;

					default:
						TapCheckManual2(currentTime);
						break;
				}
			}
		}

		/// <summary>
		/// タップしたかどうか。
		/// </summary>
		/// <param name="time"></param>
		/// <param name="isTapEnabled"></param>
		private void TapCheckManual1(float time, bool isTapEnabled) // time = 現在時刻 - タップ時刻
		{
			// 判定範囲より前ならとばす
			float judgeTime = LiveCommon.judgeTimeBefor[2];
			// time is the seconds left before the start target. Nothing happens until it falls
			// below judgeTimeBefor[2]; after that, a Began touch on the start lane judges the note
			// if isTapEnabled, and past dispEndTime the note misses.
			if (time < judgeTime)
			{
				TouchPhaseEx phase = LiveCommon.taps[m_line1].touchPhase;
				// isTapEnabled comes from Update as the negation of the start lane's isTapBtn.
				if (phase == TouchPhaseEx.Began && isTapEnabled)
				{
					SetJudge1();
				}
				else if (IsMiss(time))
				{
					SetMiss(m_isLongNote);
				}
			}
		}

		/// <summary>
		/// ロングノーツの終点判定。
		/// </summary>
		/// <param name="time"></param>
		private void TapCheckManual2(float time)
		{
			// Reads the end lane's touch phase. A release judges unless it is past the miss
			// cutoff, a Dead touch misses at once, a held touch misses only after the cutoff
			// passes, and None hands over to SlideCheck. An early release still calls SetJudge2,
			// where GetJudgeNo falls back to its last index.
			switch (LiveCommon.taps[m_line2].touchPhase)
			{
				case TouchPhaseEx.Ended:
					if (IsMiss(time))
					{
						SetMiss(true);
					}
					else
					{
						SetJudge2();
					}
					break;

				case TouchPhaseEx.Dead:
					SetMiss(true);
					break;

				case TouchPhaseEx.Moved:
				case TouchPhaseEx.Stationary:
					if (IsMiss(time))
					{
						SetMiss(true);
					}
					break;
				case TouchPhaseEx.None:
					//ズリ対応
					SlideCheck(time);
					break;
			}
		}
		void MoveSlideObj(float percent)
		{
			// Straight-line interpolation between the two tap points: percent 0 is the start lane,
			// 1 the end lane, and 0.5 the midpoint.
			Vector3 startPos = LiveCommon.TapPos[m_line1];
			Vector3 endPos = LiveCommon.TapPos[m_line2];
			Vector3 pos = (startPos + (endPos - startPos) * percent);
			m_startSprite.SetPos(pos);
		}
		void SlideCheck(float time)
		{
			// Runs only after the start was judged and while the end sprite exists.
			if (!m_isStartChecked || m_endSprite == null)
				return;

			// Each touch is tested against the end sprite first and then against the start sprite,
			// with SLIDE_OFFSET as the hit size. Zero touches leave isNoHit true, which misses
			// below.
			int touchCount = TouchControl.Count();
			bool isNoHit = (touchCount == 0); // どこにもあたってなかったらtrue

			for (int i = 0; i < touchCount; i++)
			{
				TouchData touch = TouchControl.get(i);

				// A touch on the end sprite marks the end as reached and judges when that touch
				// ends or dies; if it is still held, the note stays alive.
				if (m_endSprite.IsRange(touch.position, SLIDE_OFFSET))
				{
					isNoHit = false;
					m_isSlideEndTap = true;

					if (touch.phase == TouchPhaseEx.Ended || touch.phase == TouchPhaseEx.Dead)
					{
						if (IsMiss(time))
						{
							SetMiss(true);
						}
						else
						{
							SetJudge2();
						}
					}
					break;
				}

				// 終点を押した後ならこれ以上先の判定をすると始点からの判定になるのでここで終了
				if (m_isSlideEndTap)
				{
					// Once the end was reached in an earlier frame, any touch that is not on it
					// judges the note straight away.
					if (IsMiss(time))
					{
						SetMiss(true);
					}
					else
					{
						SetJudge2();
					}
					break;
				}

				// A touch on the moving start sprite keeps the slide alive.
				if (m_startSprite.IsRange(touch.position, SLIDE_OFFSET))
				{
					m_isSlideEndTap = false;
					isNoHit = false;
					break;
				}

				// A touch on neither sprite, if it is the last one checked, leads to a miss below.
				isNoHit = true;
			}

			if (isNoHit || IsMiss(time))
			{
				SetMiss(true);
			}
		}

		/// <summary>
		/// 判定をミスにするかどうか。
		/// </summary>
		/// <returns></returns>
		private bool IsMiss(float time)
		{
			// True once time falls below dispEndTime, the last after-window set in CreateObject.
			return (time < dispEndTime);
		}

		/// <summary>
		/// 放置しており場から消されるか判定。
		/// </summary>
		/// <returns></returns>
		private bool MissCheck()
		{
			// Returns false once the time left drops to twice dispEndTime. With dispEndTime -0.2,
			// t = target - now + 0.2, and the test holds while target - now > -0.4, so the note
			// leaves 0.4 s after its target. A long note whose start was judged uses its end time
			// instead.
			double t = 0.0;

			// ロング始点ノーツタップ済みならロング終点時間が降りてくる時間。
			// それ以外なら始点時間が降りてくる時間。
			if (m_isLongNote && m_startJudge != Evaluation.MISS)
				t = m_endTime - dispEndTime; // ノーツに到達するまでの時間 < ズレ判定
			else
				t = m_startTime - dispEndTime;

			// ノーツの降りてくる時間から現在の時間引いて残り時間取得。
			t -= m_time;

			// 残り時間が表示終了時間以下の場合は終了したとみなす
			return (dispEndTime < t);
		}

		/// <summary>
		/// 更新処理。
		/// </summary>
		/// <returns></returns>
		public RhythmUpdateType Update(double time) // 現在の楽曲時間
		{
			// 消火状態だったら消してしまう。
			if (m_nowState == RhythmUpdateType.Destroy)
			{
				// Once destroyed, each call only reports Destroy and raises isEnd.
				m_isTapped = false;
				m_isEnd = true;
				return m_nowState;
			}

			// The time is stored before creation, because CreateObject's window test reads m_time;
			// until creation succeeds, the state stays NotCreate. Objects move before input is
			// checked, so the slide hit tests use this frame's positions.
			m_time = time;

			// オブジェクトを生成できまへんでーす。
			if (m_startSprite == null && !CreateObject()) return m_nowState;

			// オブジェクトを動かす。
			MoveObject();

			// タップチェックする。				
			TapCheck(!LiveCommon.taps[m_line1].isTapBtn);

			// オブジェクトを消してしまったらこれ以上チェックもなにもないので、とばしてしまう。
			if (m_startSprite == null)
			{
				// A judgement or miss that disposed the note leaves m_startSprite null.
				m_nowState = RhythmUpdateType.Destroy;
				return m_nowState;
			}

			// どうあがいても役に立たない判定なら、場から消そーず。
			if (!MissCheck())
			{
				// If the note was already judged, ShowEvaluation's guard skips this MISS.
				Dispose();
				ShowEvaluation(Evaluation.MISS, m_line1);
				m_nowState = RhythmUpdateType.Destroy;
				return m_nowState;
			}

			m_nowState = RhythmUpdateType.Move;
			return m_nowState;
		}

		private void ShowEvaluation(Evaluation eva, int line)
		{
			// Adjustment mode never shows or scores, and m_isEvaluation allows one result until
			// TapCheck reopens it for the end stage.
			if (LiveCommon.livePlayMode == PlayMode.Adjustment || m_isEvaluation) return;

			m_isEvaluation = true;
			LiveCommon.ShowEvaluation(eva);
			CalcScore(eva, line);
		}

		private void CalcScore(Evaluation eva, int line)
		{
			// The last argument flags tutorial play; a zero result adds nothing.
			int addScore = LiveCommon.CalcScore(eva, line,
				(LiveCommon.livePlayMode == PlayMode.Tutorial) ? true : false);

			if (addScore != 0)
			{
				LiveCommon.AddScore(addScore);
			}

			// BAD and MISS reset the combo unless the combo skill is active, and both apply damage
			// either way.
			switch (eva)
			{
				case Evaluation.BAD:
				case Evaluation.MISS:
					if (!SkillManager.GetInstance().IsSkillCombo())
					{
						LiveCommon.ResetCombo();
					}
					LiveCommon.Damage(eva);
					break;
			}
		}

		/// <summary>
		/// 比較処理。
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int CompareTo(object obj)
		{
			// Orders by start time, then start lane; a null or non-RhythmData argument counts as
			// smaller, so it sorts first. Two notes at 12.0 s on lanes 2 and 5 sort lane 2 first.
			RhythmData c = obj as RhythmData;
			if (c == null) return 1;

			if (m_startTime < c.m_startTime)
			{ 
				return -1;
			}else if(m_startTime == c.m_startTime)
			{
				if (m_line1 < c.m_line1)
				{
					return -1;
				}
				else if (m_line1 > c.m_line1)
				{
					return 1;
				}
				
				return 0;
			}

			return 1;
		}

		void OnEndMoveFinger(LiveMeshBase mesh)
		{
			// Called when a finger animation ends. The finger is released only after the end was
			// judged, so a long note's finger survives the start stage for its end-stage move.
			if (m_isEndChecked)
			{
				if (m_fingerSprite != null)
				{
					m_fingerSprite.isUse = false;
					m_fingerSprite = null;
				}
			}
		}
		public void SetOnAdjustment(System.Action<float> action)
		{
			OnAdjustment = action;
		}


		public void SetColor(Color color)
		{
			// Tints every object currently held, including the link target sprites, which are
			// other notes' masks.
			if (m_startSprite != null)
			{
				m_startSprite.SetColor(color);
			}

			if (m_startMaskSprite != null)
			{
				m_startMaskSprite.SetColor(color);
			}

			if (m_endSprite != null)
			{
				m_endSprite.SetColor(color);
			}

			if (m_endMaskSprite != null)
			{
				m_endMaskSprite.SetColor(color);
			}

			if (m_longNoteMesh != null)
			{
				m_longNoteMesh.SetColor(color);
			}

			if (m_arrowSprite != null)
			{
				m_arrowSprite.SetColor(color);
			}

			if (m_linkStartSprite != null)
			{
				m_linkStartSprite.SetColor(color);
			}

			if (m_startLinkMesh != null)
			{
				m_startLinkMesh.SetColor(color);
			}

			if (m_linkEndSprite != null)
			{
				m_linkEndSprite.SetColor(color);
			}

			if (m_endLinkMesh != null)
			{
				m_endLinkMesh.SetColor(color);
			}

			if (m_fingerSprite != null)
			{
				m_fingerSprite.SetColor(color);
			}
		}
	}
}
