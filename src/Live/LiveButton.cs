/*
 * Turns a sprite into a touch button, optionally with a centred text label and extra meshes that
 * follow its alpha, visibility and disposal. The caller polls IsTapped, which scans the current
 * touches. While the first touch inside the bounds is held, it dims the button and everything
 * attached to it to half their alpha. It returns true once, when that touch ends, and then marks
 * the touch Dead so the same release is not counted again. m_tempAlpha holds the alpha to restore,
 * and it is saved each time a press starts.
 */
using UnityEngine;
using System.Collections.Generic;
using Project;

namespace Live {
	public class LiveButton : LiveSprite {
		/// <summary>
		/// Factor applied to the current alpha while pressed, e.g. alpha 1 becomes 0.5.
		/// </summary>
		protected const float TAP_ALPHA = 0.5f;

		protected bool m_isTouchEnabled;
		/// <summary>
		/// True while the dimmed look is applied; it stops a held touch from saving the already
		/// dimmed alpha again on every poll.
		/// </summary>
		protected bool m_isTouch;
		protected float m_tempAlpha;
		private LiveText m_text;
		/// <summary>
		/// Offset of the label from the button position, added in MoveTextPos.
		/// </summary>
		private Vector3 m_textPos;
		/// <summary>
		/// Created on first Add. These meshes share the button's parent rather than being its
		/// children, so only alpha, active state and disposal are forwarded to them.
		/// </summary>
		private List<LiveMeshBase> m_childs;
		
		protected LiveButton() {
		}
		
		public static LiveButton Create(string name) {
			// The loaded asset object is kept, since disposeFlg is false.
			return Create(GraphicsControl.LoadLiveAsset(name), false);
		}

		public static LiveButton Create(Sprite sp) {
			LiveButton data = Create<LiveButton>();
			data.Init(sp);
			return data;
		}
		
		public static LiveButton Create(GameObject obj, bool disposeFlg = true) {
			LiveButton data = Create<LiveButton>();
			data.Init(obj, disposeFlg);
			return data;
		}
		
		public static LiveButton CreateText(Sprite sp, string text, Font font, int fontSize, Color fontColor) {
			LiveButton data = Create<LiveButton>();
			data.Init(sp);
			data.CreateText(text, font, fontSize, fontColor);
			return data;
		}
		
		public static LiveButton CreateText(GameObject obj, string text, Font font, int fontSize, Color fontColor, bool disposeFlg = true) {
			LiveButton data = Create<LiveButton>();
			data.Init(obj, disposeFlg);
			data.CreateText(text, font, fontSize, fontColor);
			return data;
		}
		
		public void SetTextPos(Vector3 pos) {
			m_textPos = pos;
			MoveTextPos();
		}
		
		protected void Init(GameObject obj, bool disposeFlg) {
			// Only the sprite of the object's SpriteRenderer is used; the source object is
			// disposed afterwards unless disposeFlg is false.
			Init(obj.GetComponent<SpriteRenderer>().sprite);
			
			if (disposeFlg) {
				obj.Dispose();
			}
		}
		
		protected override void Init(Sprite sp) {
			base.Init(sp);
			m_isTouchEnabled = true;
			// Default restore value for ResetAlpha before any press has been seen.
			m_tempAlpha = m_alpha;
		}
		
		public virtual bool IsTapped() {
			if (!gameObject.activeSelf || !m_isTouchEnabled) {
				return false;
			}

			int count = TouchControl.Count();
			for (int i = 0; i < count; i++) {
				TouchData data = TouchControl.get(i);

				// タッチ位置が対象範囲に入ってなかったら
				if (!IsRange(data.position)) {
					// A touch outside the bounds undoes any dimming, and the loop goes on to the
					// next touch.
					ResetAlpha();
					continue;
				}

				switch (data.phase) {
					case TouchPhaseEx.Began:
					case TouchPhaseEx.Moved:
					case TouchPhaseEx.Stationary:
						// Saving the alpha only on the first poll of a press keeps the undimmed
						// value, so a release restores it rather than the halved one.
						if (!m_isTouch) {
							m_isTouch = true;
							m_tempAlpha = m_alpha;
							var tap = m_alpha * TAP_ALPHA;
							SetAlphaAll(tap);
						}
						break;
					
					case TouchPhaseEx.Ended: // ボタンが押された
						// Marking the touch Dead keeps later IsTapped calls, on this or other
						// buttons, from counting the same release.
						TouchControl.SetTouchPhase(i, TouchPhaseEx.Dead);
						ResetAlpha();
						return true;
					
					case TouchPhaseEx.Dead:
						break;
				}
				
				// Only the first touch inside the bounds is examined; later touches are ignored in
				// this poll.
				break;
			}
			
			return false;
		}
		
		protected bool IsRange(Vector2 pos) {
			// Checks against the bounds with a zero margin, using the two-argument IsRange of the
			// base class.
			return IsRange(pos, Vector2.zero);
		}
		
		protected void SetAlphaAll(float alpha) {
			SetAlpha(alpha);
			if (m_text != null) {
				m_text.SetAlpha(alpha);
			}
			if(m_childs != null) {
				for(int i = 0; i < m_childs.Count; i++) {
					m_childs[i].SetAlpha(alpha);
				}
			}
		}
		
		protected void ResetAlpha() {
			m_isTouch = false;
			SetAlphaAll(m_tempAlpha);
		}
		
		public void Add(LiveMeshBase mesh) {
			if(m_childs == null) {
				m_childs = new List<LiveMeshBase>();
			}
			
			// Parents the mesh to the button's current parent; a later SetParent on the button
			// moves only the label, not these meshes.
			mesh.SetParent(GetParent());
			m_childs.Add(mesh);
		}
		
		public void SetTouchEnabled(bool enabled) {
			m_isTouchEnabled = enabled;
		}
		
		public void SetText(string text) {
			if(m_text != null) {
				m_text.SetText(text);
			}
		}
		
		public override void SetParent(GameObject obj) {
			base.SetParent(obj);
			if(m_text != null) {
				m_text.SetParent(obj);
			}
		}
		
		public override void SetPos(Vector3 pos) {
			base.SetPos(pos);
			MoveTextPos();
		}

		public void CreateText(string text, Font font, int fontSize, Color fontColor) {
			if(m_text == null) {
				m_text = LiveText.Create(text, font, fontSize);
				m_text.SetColor(fontColor);
				m_text.SetAnchor(TextAnchor.MiddleCenter);
			} else {
				m_text.SetText(text);
				m_text.SetFont(font);
				m_text.SetFontSize(fontSize);
				m_text.SetColor(fontColor);
			}
			
			MoveTextPos();
		}
		
		private void MoveTextPos() {
			if(m_text != null) {
				Vector3 pos = GetPos() + m_textPos;
				// The label sits one z unit below the button's z, so the two do not share depth.
				pos.z--;
				m_text.SetPos(pos);
			}
		}
		
		public override void ActiveControl(bool isActive) {
			base.ActiveControl(isActive);
			
			if (m_text != null) {
				m_text.ActiveControl(isActive);
			}
			
			if (m_childs != null) {
				for (int i = 0; i < m_childs.Count; i++) {
					m_childs[i].ActiveControl(isActive);
				}
			}
		}
		
		public override void Dispose() {
			base.Dispose();
			
			if(m_text != null) {
				m_text.Dispose();
				m_text = null;
			}
			
			if(m_childs != null) {
				for (int i = 0; i < m_childs.Count; i++) {
					m_childs[i].Dispose();
					m_childs[i] = null;
				}
				m_childs = null;
			}
		}
	}
}
