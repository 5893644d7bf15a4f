/*
 * Lays out child element views in rows inside a padded box, where a null entry in the element list
 * marks a line break. CalcPosAndSize sizes the box from its fixed size or from its rows, grows the
 * optional background to fit, then places each child left to right. Rows holding a centering child
 * are moved to the middle, and children are aligned to the bottom of their row. SetPos stores the
 * position and runs the whole layout again, so children added with AddElement are placed only at
 * the next SetPos or CalcPosAndSize. Show, activation, loading and input calls are passed on to
 * non-null children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSimpleWebDivView : CSimpleWebElementView {

  private CSimpleWebImageView m_BackgroundImageView;
  private List<CSimpleWebElementView> m_ElementList;
  
  private Vector2 m_DivSize;

  private List<int> m_PaddingList;

  private Vector2 m_Pos;
  private Vector2 m_Size;

  public CSimpleWebDivView(
    bool Centering,
    CSimpleWebImageView BackgroundImageView,
    int DivWidth,
    int DivHeight,
    List<int> PaddingList ) : base( Centering ) {

    m_BackgroundImageView = BackgroundImageView;
    m_ElementList = new List<CSimpleWebElementView>();
    m_DivSize = new Vector2( DivWidth, DivHeight );
    m_PaddingList = PaddingList;

    // Missing padding entries become zero, so indices 0 to 3 can be read; the caller's list is
    // changed, e.g. [4] becomes [4, 0, 0, 0].
    while( m_PaddingList.Count < 4 ) {
      m_PaddingList.Add( 0 );
    }

    m_Pos = Vector2.zero;
    m_Size = Vector2.zero;
  }

  public override void Dispose() {
    if( m_BackgroundImageView != null ) {
      m_BackgroundImageView.Dispose();
      m_BackgroundImageView = null;
    }

    // Null entries are line breaks and have nothing to dispose; the list itself is not cleared.
    for( int i = m_ElementList.Count - 1; i >= 0; i-- ) {
      if( m_ElementList[i] == null ) continue;

      m_ElementList[i].Dispose();
    }
  }

  public override void ActiveControl( bool Active ) {
    if( m_BackgroundImageView != null ) {
      m_BackgroundImageView.ActiveControl( Active );
    }

    foreach( var Element in m_ElementList ) {
      if( Element != null ) {
        Element.ActiveControl( Active );
      }
    }
  }

  public override void ColliderControl( bool Collider ) {
    foreach( var Element in m_ElementList ) {
      if( Element != null ) {
        Element.ColliderControl( Collider );
      }
    }
  }

  public override void UpdateLoading() {
    if( m_BackgroundImageView != null ) {
      m_BackgroundImageView.UpdateLoading();
    }

    foreach( var Element in m_ElementList ) {
      if( Element != null ) {
        Element.UpdateLoading();
      }
    }
  }

  /// <summary>
  /// True while the background or any child is still loading.
  /// </summary>
  public override bool IsLoading() {
    if( m_BackgroundImageView != null &&
      m_BackgroundImageView.IsLoading() ) {
      return true;
    }

    foreach( var Element in m_ElementList ) {
      if( Element != null && Element.IsLoading() ) {
        return true;
      }
    }

    return false;
  }

  public override void SetPos( Vector2 Pos ) {
    m_Pos = Pos;

    if( m_BackgroundImageView != null ) {
      m_BackgroundImageView.SetPos( Pos );
    }

    CalcPosAndSize();
  }

  public override Vector2 GetPos() {
    return m_Pos;
  }

  public override Vector2 GetSize() {
    return m_Size;
  }


  public override void SetShow( bool Show ) {
    if( m_BackgroundImageView != null ) {
      m_BackgroundImageView.SetShow( Show );
    }

    foreach( var Element in m_ElementList ) {
      if( Element != null ) {
        Element.SetShow( Show );
      }
    }
  }

  public Vector2 GetDivSize() {
    return m_DivSize;
  }

  public Vector2 GetPaddingSize() {
    // Width sums entries 1 and 3 and height sums 0 and 2: [10, 5, 20, 15] gives (20, 30).
    return new Vector2( m_PaddingList[1] + m_PaddingList[3], m_PaddingList[0] + m_PaddingList[2] );
  }

  public void AddElement( CSimpleWebElementView Element ) {
    m_ElementList.Add( Element );
  }

  public void CalcPosAndSize() {
    var PaddingSize = GetPaddingSize();

    var DivSize = m_DivSize + PaddingSize;

    // A height above zero fixes the box at the div size plus padding, whatever the content.
    // Otherwise content plus padding is used, at least as large as div size plus padding: width
    // 100, height 0, no padding and content 80 by 40 gives (100, 40).
    if( m_DivSize.y > 0f ) {
      m_Size = DivSize;

    } else {
      m_Size = CalcElementsSize() + PaddingSize;
      m_Size.x = Mathf.Max( m_Size.x, DivSize.x );
      m_Size.y = Mathf.Max( m_Size.y, DivSize.y );
    }

    if( m_BackgroundImageView != null ) {
      // The background only grows to fit the box and is never made smaller.
      if( m_Size.x > m_BackgroundImageView.GetSize().x ||
        m_Size.y > m_BackgroundImageView.GetSize().y ) {
        m_BackgroundImageView.SetSize( m_Size );
      }
    }

    UpdateElementPos();
  }
  
  public override void CheckInput( CInputState InputState ) {
    foreach( var Element in m_ElementList ) {
      if( Element != null ) {
        Element.CheckInput( InputState );
      }
    }
  }

  public override void ClearInput() {
    foreach( var Element in m_ElementList ) {
      if( Element != null ) {
        Element.ClearInput();
      }
    }
  }

  public override bool IsTapped() {
    foreach( var Element in m_ElementList ) {
      if( Element != null && Element.IsTapped() ) {
        return true;
      }
    }
    
    return false;
  }

  /// <summary>
  /// Each child gets the same reference, so a later child can overwrite a URL set by an earlier
  /// one.
  /// </summary>
  public override void DoInput( ref string OpenURL ) {
    foreach( var Element in m_ElementList ) {
      if( Element != null ) {
        Element.DoInput( ref OpenURL );
      }
    }
  }

  private void UpdateElementPos() {

    if( m_BackgroundImageView != null ) {
      m_BackgroundImageView.SetImageType( UnityEngine.UI.Image.Type.Tiled );
    }
    
    // Rows start inside the left (index 3) and top (index 0) padding.
    var Pos = m_Pos + new Vector2( m_PaddingList[3], m_PaddingList[0] );

    float BreakWidth = 0f;
    float BreakHeight = 0f;

    int ElementIndex = 0;

    for( int i = 0; i < m_ElementList.Count; i++ ) {

      var Element = m_ElementList[i];

      // A null entry ends a row: later rows move down by the tallest height in this row. Only rows
      // ended by a null get centering and bottom alignment.
      if( Element == null ) {
        Pos.y += BreakHeight;
        Pos.x = m_Pos.x + m_PaddingList[3];

        bool BreakCentering = false;
        for( int j = ElementIndex; j <= i; j++ ) {
          var TempElement = m_ElementList[j];
          if( TempElement == null ) continue;

          if( TempElement.IsCentering() ) {
            BreakCentering = true;
            break;
          }
        }

        // Centering
        if( BreakCentering ) {
          // Moves the row by half the free width, e.g. box width 200 and row width 120 give 40.
          float OffsetX = ( m_Size.x - BreakWidth ) * 0.5f;

          for( int j = ElementIndex; j <= i; j++ ) {
            var TempElement = m_ElementList[j];
            if( TempElement == null ) continue;

            TempElement.SetPos( TempElement.GetPos() + new Vector2( OffsetX, 0f ) );
          }
        }

        // 下揃え
        for( int j = ElementIndex; j <= i; j++ ) {
          var TempElement = m_ElementList[j];
          if( TempElement == null ) continue;

          // A child 10 high in a row 30 high moves by 20.
          TempElement.SetPos( TempElement.GetPos() + new Vector2( 0f, BreakHeight - TempElement.GetSize().y ) );
        }

        ElementIndex = i + 1;

        BreakWidth = 0f;
        BreakHeight = 0f;
        continue;
      }


      Element.SetPos( Pos );
      Pos.x += Element.GetSize().x;

      BreakWidth += Element.GetSize().x;
      BreakHeight = Mathf.Max( BreakHeight, Element.GetSize().y );
    }
  }

  /// <summary>
  /// Width is the widest row and height the sum of row heights, e.g. rows (50 by 20, 30 by 10,
  /// null, 40 by 15, null) give 80 by 35.
  /// </summary>
  private Vector2 CalcElementsSize() {

    Vector2 ElementsSize = Vector2.zero;

    float BreakWidth = 0f;
    float BreakHeight = 0f;

    foreach( var Element in m_ElementList ) {
      if( Element == null ) {
        ElementsSize.x = Mathf.Max( ElementsSize.x, BreakWidth );
        ElementsSize.y += BreakHeight;

        BreakHeight = 0f;
        BreakWidth = 0f;

        continue;
      }

      BreakWidth += Element.GetSize().x;
      BreakHeight = Mathf.Max( BreakHeight, Element.GetSize().y );
    }

    ElementsSize.y += BreakHeight;

    return ElementsSize;
  }
  
}
