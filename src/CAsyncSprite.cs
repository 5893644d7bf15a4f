/*
 * Wraps a CSprite whose image is loaded in the background. The constructor builds an empty target
 * sprite and a separate placeholder sprite. The placeholder carries a CAsyncSpriteComponent set up
 * with the asset name, CG name and path type, and that component's coroutine does the actual
 * loading. UpdateLoading checks the component's gotGameObject; IsLoading and GetSize also call it.
 * Once the object arrives, UpdateLoading moves it into the target sprite, replays a collider
 * request made while loading, and drops the placeholder. Most other members just forward to the
 * target sprite. Disposing while loading marks the component cancelled and hands its object to the
 * factory rather than destroying it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CAsyncSprite : CBaseSprite
{
	/// <summary>
	/// Only read back by GetAssetName; loading itself uses the copy handed to the component.
	/// </summary>
	private string m_AssetName;

	private CGameObjectFactory m_GameObjectFactory;

	/// <summary>
	/// True from construction until UpdateLoading adopts the loaded object or Dispose cancels.
	/// While true, m_DummySpriteForLoading is still alive and m_Sprite has no loaded image.
	/// </summary>
	private bool m_AsyncLoading;

	private CSprite m_Sprite;
	private CSprite m_DummySpriteForLoading;

	/// <summary>
	/// Last value passed to ColliderControl, kept so it can be applied to the loaded object once it
	/// arrives.
	/// </summary>
	private bool m_Collider;

	public CAsyncSprite(string ViewName, string AssetName, AssetPath.Type CGType,GameObject layer,Project.Anchor anchor, Vector2 pos, int SortingOrder, CGameObjectFactory GameObjectFactory, float ScreenScale = 1.0f, string CGName = "")
	{

		this.m_AssetName = AssetName;

		this.m_GameObjectFactory = GameObjectFactory;

		this.m_Sprite = CSprite.CreateEmpty (ViewName,layer,anchor,pos,SortingOrder,ScreenScale);
		// The placeholder only hosts the loading component, so it sits on Layer1 at zero position
		// and order 0 rather than on the view's layer.
		this.m_DummySpriteForLoading = CSprite.CreateEmpty ("dummy",Project.Unity.Scene.Canvas.Layer1,anchor,Vector2.zero,0,1.0f);

		// Unity calls Start on a new component later, not during AddComponent. The fields set
		// below are therefore in place before the loading coroutine reads them.
		this.m_DummySpriteForLoading.GetGameObject ().AddComponent<CAsyncSpriteComponent> ();

		CAsyncSpriteComponent _Component = this.m_DummySpriteForLoading.GetGameObject ().GetComponent<CAsyncSpriteComponent> ();
		_Component.AssetName = AssetName;
		_Component.CGName = CGName;
		_Component.AssetPathType = CGType;

		this.m_AsyncLoading = true;

		this.m_Collider=false;
	}

	public override void Dispose()
	{
		// The placeholder's object may still be running the loading coroutine. It is detached and
		// flagged EarlyCancel so the coroutine stops at its next check. The object then goes to
		// the factory's unfinished list instead of being destroyed under the running coroutine.
		if (this.m_AsyncLoading) {
			GameObject _WasteObject = this.m_DummySpriteForLoading.RemoveGameObject ();

			CAsyncSpriteComponent _Component = _WasteObject.GetComponent<CAsyncSpriteComponent> ();
			if (_Component != null) {
				_Component.EarlyCancel = true;
			}

			this.m_GameObjectFactory.AddUnfinishedAsyncLoadingObjectList (_WasteObject);

			this.m_AsyncLoading = false;
		}

		// The placeholder is only non-null here if loading had not yet completed; UpdateLoading
		// nulls it on success.
		if (this.m_DummySpriteForLoading != null) {
			GameObject _WasteObject = this.m_DummySpriteForLoading.RemoveGameObject ();

			if (_WasteObject != null) {
				CGameObjectFactory.DestroyImmediateTexture (_WasteObject);
			}

			this.m_DummySpriteForLoading.Dispose ();
			this.m_DummySpriteForLoading = null;
		}
		if (this.m_Sprite != null) {
			this.m_Sprite.DisposeImmediately ();
			this.m_Sprite = null;
		}
	}

	public void UpdateLoading()
	{
		if (!this.m_AsyncLoading) {
			return;
		}

		// The component leaves gotGameObject null until its coroutine finishes. Returning here
		// keeps m_AsyncLoading true, so the caller polls again next time.
		if (this.m_DummySpriteForLoading.GetGameObject ().GetComponent<CAsyncSpriteComponent> ().gotGameObject == null) {
			return;
		}

		GameObject _GameObject = this.m_DummySpriteForLoading.GetGameObject ().GetComponent<CAsyncSpriteComponent> ().gotGameObject;
		// Clearing the component's reference leaves the loaded object owned only by m_Sprite
		// before the placeholder is disposed.
		this.m_DummySpriteForLoading.GetGameObject ().GetComponent<CAsyncSpriteComponent> ().gotGameObject = null;
		this.m_Sprite.MoveGameObject (_GameObject);

		// Only a true request is replayed onto the new object; a false request made while loading
		// is just remembered.
		if (this.m_Collider == true) {
			this.m_Sprite.ColliderControl (this.m_Collider);
		}

		this.m_DummySpriteForLoading.Dispose ();
		this.m_DummySpriteForLoading = null;

		this.m_AsyncLoading = false;
	}

	/// <summary>
	/// Asking drives completion: each call polls once, so a caller looping on IsLoading also
	/// finishes the hand-over.
	/// </summary>
	public bool IsLoading () {
		this.UpdateLoading ();
		return this.m_AsyncLoading;
	}

	public string GetAssetName(){
		return this.m_AssetName;
	}

	public override void ActiveControl(bool Active)
	{
		this.m_Sprite.ActiveControl (Active);
	}

	public override void ColliderControl (bool Collider)
	{
		// While loading there is no loaded object to change yet, so the request is stored and
		// applied in UpdateLoading.
		if (this.m_AsyncLoading == false) {
			this.m_Sprite.ColliderControl (Collider);
		}
		this.m_Collider = Collider;
	}

	public void SetActive(bool Active)
	{
		this.m_Sprite.SetActive (Active);
	}
	public void SetShow (bool Show)
	{
		this.m_Sprite.SetShow (Show);
	}
	public bool IsShow() {
		return this.m_Sprite.IsShow ();
	}
	public void SetZ (int Z)
	{
		this.m_Sprite.SetZ (Z);
	}
	public void SetPivot(Vector2 pivot)
	{
		this.m_Sprite.SetPivot (pivot);
	}

	public void SetLocalScale(float Scale)
	{
		this.m_Sprite.SetLocalScale (Scale);
	}

	public void SetLocalScale(Vector2 LocalScale)
	{
		this.m_Sprite.SetLocalScale (LocalScale);
	}

	public void SetColor(Color color)
	{
		this.m_Sprite.SetColor (color);
	}
	
	public void SetAlpha (float Alpha)
	{
		this.m_Sprite.SetAlpha (Alpha);
	}
	
	public void SetParent(CSprite ParentSprite)
	{
		this.m_Sprite.SetParent (ParentSprite, false);
	}
	
	public void SetPos (Vector2 Pos)
	{
		this.m_Sprite.SetPos (Pos);
	}

	public Vector2 GetPos()
	{
		return this.m_Sprite.GetPos ();
	}
	
	public void SetEulerAngles(Vector3 Angles)
	{
		this.m_Sprite.SetEulerAngles (Angles);
	}

	public override void SetBase(CSpriteBasePos BasePos,CSpriteBaseZ BaseZ)
	{
		this.m_Sprite.SetBase (BasePos, BaseZ);
	}

	public override void UpdatePos()
	{
		this.m_Sprite.UpdatePos ();
	}

	public void UpdateZ()
	{
		this.m_Sprite.UpdateZ ();
	}
	
	public override void CheckInput(CInputState InputState,bool CheckInMask = false,CSprite MaskSprite = null)
	{
		this.m_Sprite.CheckInput (InputState, CheckInMask, MaskSprite);
	}

	public void ClearInput()
	{
		this.m_Sprite.ClearInput (); 
	}
	
	public bool IsTapDown()
	{
		return this.m_Sprite.IsTapDown ();
	}
	
	public bool IsTapped()
	{
		return this.m_Sprite.IsTapped ();
	}

	public bool IsLongTapped()
	{
		return this.m_Sprite.IsLongTapped ();
	}

	public void SetCanLongTap (bool CanLongTap)
	{
		this.m_Sprite.SetCanLongTap (CanLongTap);
	}
	
	public void SetSize(Vector2 Size)
	{
		this.m_Sprite.SetSize (Size);
	}
	
	public Vector2 GetSize()
	{
		// Reports zero until loaded, so GetWidth is 0 at first. For example, a 200x100 image reads
		// (0,0) until it arrives and (200,100) afterwards, assuming CSprite reports it so.
		// GetSizeDelta below does not wait.
		if (this.IsLoading ()) {
			return Vector2.zero;
		}
		return this.m_Sprite.GetSize ();
	}

	public float GetWidth ()
	{
		return this.GetSize ().x;
	}

	public Vector2 GetSizeDelta ()
	{
		return this.m_Sprite.GetSizeDelta ();
	}
	public void SetImageType (Image.Type type)
	{
		this.m_Sprite.SetImageType (type);
	}

	public void SetDownSemiTransparent (bool semiTransparent)
	{
		this.m_Sprite.SetDownSemiTransparent (semiTransparent);
	}

	public void SetUseMask(bool UseMask){
		this.m_Sprite.SetUseMask (UseMask);
	}

	public void SetShowMask(bool ShowMask){
		this.m_Sprite.SetShowMask (ShowMask);
	}

	public CSprite GetSprite()
	{
		return this.m_Sprite;
	}
}
