/*
 * Base for views placed by a div: subclasses must supply disposal, activation, collider control,
 * position and size. Showing, loading and input default to doing nothing, with IsLoading and
 * IsTapped false.
 */
using UnityEngine;

public abstract class CSimpleWebElementView {

  private bool m_Centering;

  public CSimpleWebElementView( bool Centering ) {
    m_Centering = Centering;
  }

  public abstract void Dispose();
  public abstract void ActiveControl( bool Active );
  public abstract void ColliderControl( bool Collider );

  // Div等で配置決定
  public abstract void SetPos( Vector2 Pos );
  public abstract Vector2 GetPos();

  public abstract Vector2 GetSize();

  public virtual void SetShow( bool Show ) { }

  public virtual void UpdateLoading() { }

  public virtual bool IsLoading() {
    return false;
  }

  public virtual void CheckInput( CInputState InputState) { }

  public virtual void ClearInput() { }

  public virtual bool IsTapped() {
    return false;
  }

  public virtual void DoInput( ref string OpenURL ) { }


  /// <summary>
  /// If any child in a row is centering, the div centers that whole row.
  /// </summary>
  public bool IsCentering() {
    return m_Centering;
  }
}
