/*
 * Holds one parsed markup element: its tag, attribute map and inner text. Typed readers return a
 * default (0, empty string or white) when the map is null or the key is missing. GetStyleList
 * splits the "style" attribute into key/value pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CSimpleWebElement {

  private string m_Tag;
  private Dictionary<string, string> m_ParameterList;
  private string m_Text;

  public CSimpleWebElement( string Tag, Dictionary<string, string> ParameterList, string Text = "" ) {
    m_Tag = Tag;
    m_Text = Text;
    m_ParameterList = ParameterList;
  }

  public string GetTag() {
    return m_Tag;
  }

  public Dictionary<string, string> GetParameterList() {
    return m_ParameterList;
  }

  public bool IsExistParam( string Key ) {
    if( m_ParameterList == null ) return false;

    return m_ParameterList.ContainsKey( Key );
  }

  public int GetIntParam( string Key ) {

    if( m_ParameterList == null ) return 0;

    if( m_ParameterList.ContainsKey( Key ) == false ) return 0;

    var ParamStr = m_ParameterList[Key];
    // Only digits are kept, so "12px" gives 12, "-5" gives 5 and "1.5" gives 15; no digits, or too
    // many, fail TryParse and give 0.
    var Temp = new string( ParamStr.Where( a => char.IsDigit( a ) ).ToArray() );

    var Ret = 0;
    int.TryParse( Temp, out Ret );

    return Ret;
  }

  public string GetStringParam( string Key ) {

    if( m_ParameterList == null ) return string.Empty;

    if( m_ParameterList.ContainsKey( Key ) == false ) return string.Empty;

    return m_ParameterList[Key];
  }

  public Color GetColorParam( string Key ) {

    if( m_ParameterList == null ) return Color.white;

    if( m_ParameterList.ContainsKey( Key ) == false ) return Color.white;

    var ParamColor = m_ParameterList[Key];
    // Only the #RRGGBB form is read, e.g. "#ff8000" gives (1, 128/255, 0); a non-hex character
    // after # makes Convert.ToInt32 throw.
    if( ParamColor.Length != 7 ) return Color.white;
    if( ParamColor[0] != '#' ) return Color.white;

    int r = System.Convert.ToInt32( ParamColor.Substring( 1, 2 ), 16 );
    int g = System.Convert.ToInt32( ParamColor.Substring( 3, 2 ), 16 );
    int b = System.Convert.ToInt32( ParamColor.Substring( 5, 2 ), 16 );

    var Ret = new Color( r / 255f, g / 255f, b / 255f );

    return Ret;
  }

  public Dictionary<string, string> GetStyleList() {

    var Styles = GetStringParam( "style" );

    var Ret = new Dictionary<string, string>();

    // "color:red; font-size: 12px" gives color=red and font-size=12px; the last pair needs no
    // semicolon, and text with no colon stops parsing.
    for( ;;) {
      if( Styles == string.Empty ) break;

      var ColonIndex = Styles.IndexOf(':');
      if( ColonIndex == -1 ) break;

      var StyleKey = Styles.Substring( 0, ColonIndex ).Trim();

      var SemicolonIndex = Styles.IndexOf( ';', ColonIndex + 1 );

      string Value = string.Empty;

      if( SemicolonIndex == -1 ) {
        Value = Styles.Substring( ColonIndex + 1 ).Trim();
        Styles = string.Empty;

      } else {
        Value = Styles.Substring( ColonIndex + 1, SemicolonIndex - ( ColonIndex + 1 ) ).Trim();
        Styles = Styles.Substring( SemicolonIndex + 1 );
      }

      // A key given twice keeps its last value.
      Ret[StyleKey] = Value;
    }

    return Ret;
  }

  
  public string GetText() {
    return m_Text;
  }
}
