/*
 * Shows one help image, loaded from a local asset bundle with the file name as both bundle and
 * asset name, as a child of a mask sprite at double scale. The scene-object hooks pass straight to
 * the one sprite. ColliderControl does nothing, so the image never takes input.
 */
using UnityEngine;
using Project;

public class UiDescriptionView : CGameSceneObject {
	public UiDescriptionView( string fileName, Vector2 Pos, int ZOrder, CSprite MaskSprite ) {
		GameObject gameObject = AssetBundleLocalLoader.LoadAssetbundleSpritePrefab(fileName, fileName, AssetPath.Type.ImageHelp, true);
		// Created at zero and placed with SetPos only after it is parented to the mask.
		m_sprite = new CSprite( gameObject, "Description", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder, 1f );
		m_sprite.SetParent( MaskSprite, false );
		m_sprite.SetPos( Pos );
		// 2倍表示にする
		m_sprite.SetLocalScale( 2f );
	} // UiDescriptionView()

	public override void Dispose() {
		if( m_sprite != null ) {
			m_sprite.Dispose();
			m_sprite = null;
		}
	} // Dispose()

	public override void ActiveControl( bool Active ) {
		// These overrides have no null check, so they must not be called after Dispose.
		m_sprite.ActiveControl( Active );
	} // ActiveControl()

	public override void ColliderControl( bool Collider ) {
	} // ColliderControl()

	public override void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ ) {
		m_sprite.SetBase( BasePos, BaseZ );
	} // SetBase()

	public override void UpdatePos() {
		m_sprite.UpdatePos();
	} // UpdatePos()

	public Vector2 GetSize() {
		return m_sprite.GetSize();
	} // GetSize()

	public void SetPos( Vector2 pos ) {
		m_sprite.SetPos( pos );
	} // SetPos()

	/*============================================================================*/
	/*  Private                                                                   */
	/*============================================================================*/
	CSprite m_sprite;
} // class UiDescriptionView
