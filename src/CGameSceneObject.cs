/// <summary>
/// Abstract base for scene objects: disposal, active and collider toggles, base placement and
/// position updates.
/// </summary>
public abstract class CGameSceneObject
{
	public abstract void Dispose();
	public abstract void ActiveControl(bool Active);
	public abstract void ColliderControl(bool Collider);
	public abstract void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ);
	public abstract void UpdatePos();
};
