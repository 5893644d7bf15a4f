/*
 * Pairs a label image with a right-aligned black number text for one parameter row, placing the
 * number at a fixed offset from the label.
 */
using UnityEngine;

public class CMemoryStrengthenParamView
{
	public CMemoryStrengthenParamView( string LabelCGName, Vector2 Pos, int ZOrder, CGameObjectFactory GameObjectFactory, float NumberOffsetY = 0f, float NumberOffsetX = 0f )
	{
		m_Label = GameObjectFactory.CreateUISprite( LabelCGName, LabelCGName, Pos, ZOrder );

		Vector2	ofsPos = new Vector2(1682,516);
		Vector2	ofsSize = new Vector2(1850,514);
		// The two vectors differ by (168, -2), so the number sits at Pos + (168, -2) plus the
		// optional offsets; for Pos (1682, 516) it lands at (1850, 514).
		m_Number = GameObjectFactory.CreateTextSprite( "Number", Pos - ofsPos + ofsSize + new Vector2(NumberOffsetX,NumberOffsetY), ZOrder+1, 24, new Vector2(200,40) );
		m_Number.SetTextAlignment( TextAnchor.MiddleRight, true );
		m_Number.SetColor( Color.black );
	}
	
	public void SetNumberText( string NumberText )				{ m_Number.SetText( NumberText, 0, true );			}

	public void Dispose()
	{
		// The fields are nulled after disposal, so a repeated Dispose does nothing.
		if( m_Number != null ){			m_Number.Dispose();						m_Number = null;		}
		if( m_Label != null ){			m_Label.Dispose();						m_Label = null;			}
	}

	public void ActiveControl( bool Active )					{ m_Label.ActiveControl( Active );		m_Number.ActiveControl( Active );			}
	public void SetShow( bool Show )							{ m_Label.SetShow( Show );				m_Number.SetShow( Show );					}
	/// <summary>
	/// Both sprites are registered with the observer, label first, so it tracks the pair together.
	/// </summary>
	public void SetSpriteObserver( CSpriteObserver SpriteObserver ) 	{ SpriteObserver.Add( m_Label );		SpriteObserver.Add( m_Number );				}

	private	CSprite							m_Label;
	private	CTextSprite						m_Number;
}
