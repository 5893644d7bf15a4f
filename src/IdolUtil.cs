/*
 * Turns server JSON into simple column tables and provides helpers for inspecting JSON.
 * IdolJsonDataUtil takes a game-config response and picks the single object inside its "data"
 * array. It then hands one named array of row objects to JsonUtil.GetJsonCsvData, which fills a
 * JsonCsvType cell by cell through SetKey. Callers read a column by key as strings, ints or uints.
 * JsonUtil also re-serialises JsonData, prints an indented debug tree, and compares a class's
 * fields against a JSON object's members by reflection, reporting mismatches as text.
 */
using UnityEngine;
using System.Collections;

public class IdolJsonDataUtil
{	
	/// <summary>
	/// Expects the shape {"data":[{...}]}. A missing "data" member, a non-array, or an array
	/// without exactly one element gives null.
	/// </summary>
	static LitJson.JsonData GetGameConfig_Data( LitJson.JsonData GameConfig )
	{

		LitJson.JsonData data = GameConfig["data"];
		if( data == null ) return null;
		if( !data.IsArray ) return null;
		if( data.Count != 1 ) return null;
		
		return data[0];
	}

	static JsonCsvType GetGameConfig_rootname( LitJson.JsonData GameConfig , string name )
	{
		LitJson.JsonData data = GetGameConfig_Data( GameConfig );
		
		// The named member must be an array of objects, or GetJsonCsvData returns null.
		LitJson.JsonData rootdata = data[ name ];
		return JsonUtil.GetJsonCsvData( rootdata );
	}
	
	/// <summary>
	/// Each getter below reads one named table from the config object through
	/// GetGameConfig_rootname.
	/// </summary>
	static public JsonCsvType GetGameConfig_TeamName( LitJson.JsonData GameConfig )
	{
		return GetGameConfig_rootname( GameConfig , "team_name" );
	}

	static public JsonCsvType GetGameConfig_IdolData( LitJson.JsonData GameConfig )
	{
		return GetGameConfig_rootname( GameConfig , "idol_data" );

	}

	static public JsonCsvType GetGameConfig_CardRarity( LitJson.JsonData GameConfig )
	{
		return GetGameConfig_rootname( GameConfig , "card_rarity" );
		
	}

	static public JsonCsvType GetGameConfig_CardAttr( LitJson.JsonData GameConfig )
	{
		return GetGameConfig_rootname( GameConfig , "card_attr" );
		
	}

	static public JsonCsvType GetGameConfig_CardGrow( LitJson.JsonData GameConfig )
	{
		return GetGameConfig_rootname( GameConfig , "card_grow" );
		
	}

	static public JsonCsvType GetGameConfig_CardSkill( LitJson.JsonData GameConfig )
	{
		return GetGameConfig_rootname( GameConfig , "card_skill" );		
	}

	static public JsonCsvType GetGameConfig_CardInfo( LitJson.JsonData GameConfig )
	{
		return GetGameConfig_rootname( GameConfig , "card_info" );
		
	}

	static public JsonCsvType GetGameConfig_StoryList( LitJson.JsonData GameConfig )
	{
		return GetGameConfig_rootname( GameConfig , "story_list" );		
	}

	static public JsonCsvType GetGameConfig_TextData( LitJson.JsonData GameConfig )
	{
		return GetGameConfig_rootname( GameConfig , "text_data" );		
	}

}

/// <summary>
/// Stores rows by column: each key owns a list of string cells indexed by row number. A row that
/// lacks a key leaves a gap in that column.
/// </summary>
public class JsonCsvType
{
	public class JsonKeyList
	{
		public string key;
		public System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();
	};

	public System.Collections.Generic.List<JsonKeyList> keys = new System.Collections.Generic.List<JsonKeyList>();

	/// <summary>
	/// Key lookup here is exact, while the readers below compare in lower case. The column is
	/// padded with empty strings up to row y, so setting row 2 on a new key gives ["", "", val].
	/// </summary>
	public void SetKey( string key , int y , string val )
	{
		JsonKeyList keylist = null;
		for( int i = 0 ; i < keys.Count ; i++ )
		{
			if( keys[i].key == key )
			{
				keylist = keys[i];
				break;
			}
		}

		if( keylist == null )
		{
			keylist = new JsonKeyList();
			keylist.key = key;
			keys.Add( keylist );
		}

		while( keylist.items.Count <= y )
		{
			keylist.items.Add(string.Empty);
		}

		keylist.items[y] = val;
	}

	public void SetKey( string key , int y , LitJson.JsonData obj )
	{
		// Null, arrays and objects are stored as empty strings. Scalars are turned into text by
		// string concatenation, so a boolean becomes "True" or "False".
		if( obj == null ) { SetKey(key,y,""); return; }
		switch( obj.GetJsonType() )
		{
		case LitJson.JsonType.Boolean: 	SetKey(key,y,""+((bool)obj))	   ; break;
		case LitJson.JsonType.Double:   SetKey(key,y,""+((double)obj))	   ; break;
		case LitJson.JsonType.Int:  	SetKey(key,y,""+((int)obj))		   ; break;
		case LitJson.JsonType.Long: 	SetKey(key,y,""+((long)obj))	   ; break;
		case LitJson.JsonType.String:   SetKey(key,y,""+((string)obj))	   ; break;
		default: 
			SetKey(key,y,"");
			break;
		}
	}


	public string[] GetKeyElements( string key )
	{
		key = key.ToLower(); //大文字小文字の区別はとりあえず大丈夫だろう
		

			string[] rv= null;
		
		foreach( JsonKeyList keylist in keys )
		{
			if( keylist.key.ToLower() != key ) continue;
		
			// The result length is the longest column in the whole table, so a shorter column is
			// padded with empty strings, and "<br>" in a cell becomes a newline. The loop does not
			// stop on a match, so if several keys differ only in case the last one wins; no match
			// gives null.
			rv = new string[ GetElementsNums() ];
			
			for( int y = 0 ; y < rv.Length ; y ++ )
			{
				if( y < keylist.items.Count )
				{
					rv[y] = keylist.items[y];
					if( rv[y] != null )
					{
						rv[y] = rv[y].Replace("<br>","\n");
					}
				}
				
				if( rv[y] == null ) rv[y] = string.Empty;
			}
		}
		return rv;
	}
	public int[] GetKeyElements_int( string key )
	{
		key = key.ToLower(); //大文字小文字の区別はとりあえず大丈夫だろう
		
		foreach( JsonKeyList keylist in keys )
		{
			if( keylist.key.ToLower() != key ) continue;

			// Unlike GetKeyElements, the length is this column's own count. A cell that fails to
			// parse becomes 0, because TryParse writes 0 on failure. The first matching key is
			// used.
			int[] rv = new int[ keylist.items.Count ];

			for( int y = 0 ; y < rv.Length ; y ++ )
			{
				int.TryParse( keylist.items[y] , out rv[y] );			
			}
			return rv;
		}
		
		return null;
	}
	public uint[] GetKeyElements_uint( string key )
	{
		key = key.ToLower(); //大文字小文字の区別はとりあえず大丈夫だろう
		
		foreach( JsonKeyList keylist in keys )
		{
			if( keylist.key.ToLower() != key ) continue;
			
			uint[] rv = new uint[ keylist.items.Count ];
			
			for( int y = 0 ; y < rv.Length ; y ++ )
			{
				// Negative or non-numeric cells become 0 here as well.
				uint.TryParse( keylist.items[y] , out rv[y] );			
			}
			return rv;
		}
		
		return null;
	}
	/// <summary>
	/// Returns 0 for an empty table.
	/// </summary>
	public int GetElementsNums()
	{
		int num = 0;
		
		foreach( JsonKeyList keylist in keys )
		{
			num = Mathf.Max( num , keylist.items.Count );
		}
		return num;
	}
	
	/// <summary>
	/// Builds a comma-separated header line of keys, then one line per row, with the row count
	/// taken from the first column.
	/// </summary>
	public void DebugDisp()
	{
		string str = string.Empty;
		
		foreach( JsonKeyList keylist in keys )
		{
			str = str + keylist.key + " , ";
		}
		str+="\n";
		
		for( int i = 0 ; i < keys[0].items.Count ; i++ )
		{
			foreach( JsonKeyList keylist in keys )
			{
				str = str + keylist.items[i] + " , ";
				
			}
			
			str+="\n";
		}
		
		
	}
};

public class JsonUtil
{
	public struct JSonObjectSet
	{
		public string key;
		public LitJson.JsonData data;
	};

	public class FieldInfo
	{
		public System.Type type;
		public string name;
	};
	/// <summary>
	/// Carries the JSON value so that a member matched to a class field can be checked recursively.
	/// </summary>
	public class JsonFieldInfo : FieldInfo
	{
		public LitJson.JsonData jsonvalue;
	};

	// JSon object からkeyとJSonObjectのセットを抜き出す
	public static JSonObjectSet[] getJsonObjects( LitJson.JsonData data )
	{	
		System.Collections.Generic.List<JSonObjectSet> list = new System.Collections.Generic.List<JSonObjectSet>();

		// Non-object JSON gives null. The pairs follow the dictionary's key order.
		System.Collections.IDictionary dictionary = data as System.Collections.IDictionary;
		if( dictionary == null )
			return null;

		foreach (string key in dictionary.Keys) {
			JSonObjectSet set;
			set = new JSonObjectSet ();
			set.key = key;
			set.data = data [key];
			list.Add (set);
		}

		return list.ToArray ();
	}

	public static JsonCsvType GetJsonCsvData( LitJson.JsonData obj )
	{
		JsonCsvType rv = new JsonCsvType();

		// The whole table becomes null if the input is not an array or any row is null or not an
		// object. For example, [{"id":1,"n":"a"},{"id":2}] fills column id with ["1","2"] and
		// column n with ["a"]; GetKeyElements("n") then returns ["a",""].
		if( !obj.IsArray ) return null;
		
		for( int y = 0 ; y < obj.Count ; y ++ )
		{				
			LitJson.JsonData json = obj[y];
			if( json == null ) return null;

			JSonObjectSet[] items = getJsonObjects( json );
			if( items == null ) return null;

			for( int i = 0 ; i < items.Length ; i ++ )
			{
				rv.SetKey( items[i].key , y , items[i].data );
			}
		}
		return rv;
	}

	static string getspc( int n )
	{
		string str = string.Empty;
		for( int i = 0 ; i < n ; i ++ ) str += " ";

		return str;
	}

	public static string toJson( LitJson.JsonData data )
	{
		string jsonstr = string.Empty;
		// A C# null becomes the literal "null". JSON values of type None return null, so callers
		// can leave them out.
		if( data == null ) return "null";
		
		
		switch( data.GetJsonType() )
		{
		case LitJson.JsonType.Array: { 
			jsonstr += "[";
			for( int i = 0 ; i < data.Count ; i ++ )
			{
				if( i != 0 ) jsonstr += ",";

				string s = toJson( data[i] );
				// Elements whose conversion returns null are skipped.
				if( s == null ) continue;

				jsonstr += s;
			}
			jsonstr += "]";
			}break;
			
		case LitJson.JsonType.Boolean: jsonstr += data.ToJson(); break;
		case LitJson.JsonType.Double: jsonstr += data.ToJson(); break;
		case LitJson.JsonType.Int: jsonstr += data.ToJson(); break;
		case LitJson.JsonType.Long: jsonstr += data.ToJson(); break;			
		case LitJson.JsonType.None: return null; 
			
		case LitJson.JsonType.Object: {
				JSonObjectSet[] jsonobj = getJsonObjects( data );
				
				jsonstr += "{";
				
				bool isfirst = true;
				for( int j = 0 ; j < jsonobj.Length ; j ++ )
				{
					string str = toJson( jsonobj[j].data );
					if( str == null ) continue;
					
					// Object members that return null are dropped together with their comma. Keys
					// are written between quotes exactly as stored.
					if( isfirst == false ) jsonstr += ",";
					jsonstr += "\"" + jsonobj[j].key +"\":"+ str;
					
					isfirst = false;
					
				}
				jsonstr += "}";
				
			}break;

		case LitJson.JsonType.String:   jsonstr += data.ToJson(); break                 ;

		}

		return jsonstr;
	}

	public static string GetJsonDataDebug( LitJson.JsonData data , int depth = 0 )
	{
		string str = string.Empty;

		if( data == null ) return string.Empty;
		
		switch( data.GetJsonType() )
		{
		// Each nested line is indented by the current depth plus the length of its own prefix. For
		// element 0 holding an Int at depth 0, the prefix "0:[ Int  " is 9 characters, so its
		// children start 9 spaces in.
		case LitJson.JsonType.Array: { 
			str+= "array";
			for( int i = 0 ; i < data.Count ; i ++ )
			{
				str += "\n";
				string t = i + ":[ "+ data[i].GetJsonType()+"  " ;
				str += getspc(depth) + t + GetJsonDataDebug( data[i] , depth + t.Length );
				str+="   ]";

			}}break;
			
		case LitJson.JsonType.Boolean: str += (bool)data;break;
		case LitJson.JsonType.Double: str += (double)data;break;
		case LitJson.JsonType.Int: str += (int)data;break;
		case LitJson.JsonType.Long: str += (long)data;break;
			
		case LitJson.JsonType.None: break; 
			
		case LitJson.JsonType.Object: {
			JSonObjectSet[] objects = getJsonObjects( data );
			
			str+= "object";
			for( int i = 0 ; i < objects.Length ; i ++ )
			{
				str += "\n";
				// A member with null data shows as None and prints nothing after its key.
				LitJson.JsonType jt = LitJson.JsonType.None;
				if( objects[i].data != null ) jt = objects[i].data.GetJsonType();
				string t = i +":{"+jt +"  "+ objects[i].key + " : ";
				str += getspc(depth) + t + GetJsonDataDebug( objects[i].data , depth + t.Length );
				str+="  }";
			}
			
			}break;

		case LitJson.JsonType.String:   str += (string)data; break;

		default:
			break;
		}

		return str;
	}


	static private object getFieldValue( object obj , string name )
	{
		if(obj==null) return null;
		System.Type type = obj.GetType();

		// DeclaredOnly limits the lookup to fields declared on the runtime type itself, so
		// inherited fields give null. A found field's type is also logged.
		System.Reflection.FieldInfo info = type.GetField(name , 
			System.Reflection.BindingFlags.Public | 
			System.Reflection.BindingFlags.NonPublic | 
			System.Reflection.BindingFlags.Instance| 
			System.Reflection.BindingFlags.Static | 
			System.Reflection.BindingFlags.DeclaredOnly
			);
		if(info != null) Debug.Log("Field type = "+info.FieldType.Name);

		if(info != null)
		{
			return info.GetValue(obj);
		}
		return null;
	}

	static private System.Type getFieldType( System.Type type , string name )
	{
		if(type==null) return null;
		System.Reflection.FieldInfo info = type.GetField(name , 
		                                                 System.Reflection.BindingFlags.Public | 
		                                                 System.Reflection.BindingFlags.NonPublic | 
		                                                 System.Reflection.BindingFlags.Instance| 
		                                                 System.Reflection.BindingFlags.Static | 
		                                                 System.Reflection.BindingFlags.DeclaredOnly
		                                                 );
		// GetFieldList passes names taken from this same type's own members, so the lookup uses
		// identical flags.
		return info.FieldType;
	}


	static private FieldInfo[] GetFieldList( System.Type orgtype )
	{
		System.Collections.Generic.List<FieldInfo> fieldlist = new System.Collections.Generic.List<FieldInfo>();

		// Walks from the given type up through its base types, stopping before object or
		// UnityEngine.Object. DeclaredOnly keeps each level's fields separate, so each field is
		// listed once, with the derived class first. Static and non-public fields are included.
		for (System.Type type = orgtype; type != null; type = type.BaseType) {

			if( type == typeof(object)) break; //end
			if( type == typeof(System.Object)) break; //end
			if( type == typeof(UnityEngine.Object)) break; //end
			
			System.Reflection.MemberInfo[] info = type.GetMembers(
				System.Reflection.BindingFlags.Public | 
				System.Reflection.BindingFlags.NonPublic | 
				System.Reflection.BindingFlags.Instance| 
				System.Reflection.BindingFlags.Static | 
				System.Reflection.BindingFlags.DeclaredOnly
				);

			foreach( System.Reflection.MemberInfo i in info )
			{
				if( i.MemberType != System.Reflection.MemberTypes.Field ) continue;
				FieldInfo finfo = new FieldInfo();
				finfo.name = i.Name;	//名前
				finfo.type = getFieldType( type , i.Name ); //タイプ

				fieldlist.Add( finfo );
			}
		}

		return fieldlist.ToArray();
	}



	static private JsonFieldInfo[] GetJsonObjectFieldList( LitJson.JsonData json)
	{
		System.Collections.Generic.List<JsonFieldInfo> fieldlist = new System.Collections.Generic.List<JsonFieldInfo>();

		// Throws for anything other than a JSON object. Each member's JSON type is mapped to a CLR
		// type: arrays to System.Array, nested objects to JsonData, None to null.
		if( json.GetJsonType() != LitJson.JsonType.Object ) throw new System.Exception("json type is not object");

		JSonObjectSet[] objects = getJsonObjects(json);

		foreach( JSonObjectSet item in objects )
		{
			JsonFieldInfo finfo = new JsonFieldInfo();
			finfo.name = item.key;	//名前
			finfo.jsonvalue = item.data;

			switch( item.data.GetJsonType() )
			{
			case LitJson.JsonType.Array:  finfo.type = typeof(System.Array); break;
				
			case LitJson.JsonType.Boolean: finfo.type = typeof(bool) ; break;
			case LitJson.JsonType.Double:  finfo.type = typeof(double); break;
			case LitJson.JsonType.Int: 	   finfo.type = typeof(int); break;
			case LitJson.JsonType.Long: 	finfo.type = typeof(long); break;
				
			case LitJson.JsonType.None: 	finfo.type = null; break;
				
			case LitJson.JsonType.Object:   finfo.type = typeof(LitJson.JsonData); break;

			case LitJson.JsonType.String:     finfo.type = typeof(string); break;
			}

			fieldlist.Add(finfo);
		}

		return fieldlist.ToArray();
	}

	//
	static private string checkArrayType( System.Type arraytype , LitJson.JsonData json_array , string lastkey )
	{
		string failed = string.Empty;

		// A non-array JSON value throws, whereas a non-array target type is reported as a message.
		if(!json_array.IsArray)
		{
			throw new System.Exception ("json配列ではない type です");
		}

		if(!arraytype.IsArray)
		{
			failed += lastkey +" : 出力先のオブジェクトは、配列ではありません。\n";
			return failed;
		}

		// Elements are checked against the element type, and the loop stops after the first
		// element that yields a message. At most one element's problems are reported.
		for(int i = 0 ; i < json_array.Count ; i ++ )
		{
			string ret = checkJsondataAll( arraytype.GetElementType() , json_array[i] , lastkey+"[]" );
			if( string.IsNullOrEmpty( ret ) ) continue;
			
			failed += ret;
			break; //1つだけ判定してる。
		}

		return failed;
	}
	
	//
	static private string checkObjectType( System.Type type , LitJson.JsonData json , string lastkey )
	{
		string failed = string.Empty;
		
		// Both lists are compared by name in checkObjectFields.
		FieldInfo[]     field = GetFieldList( type );
		JsonFieldInfo[] jfield = GetJsonObjectFieldList( json );

		failed += checkObjectFields( field , jfield , lastkey );
		
		return failed;
	}

	static private string checkObjectFields( FieldInfo[] field , JsonFieldInfo[] jfield , string lastkey )
	{
		string failed = string.Empty;

		//要素のチェック
		
		foreach( FieldInfo info in field )
		{
			//k系
			JsonFieldInfo find = null;
			
			// Reports each class field that has no JSON member of the same name; the comparison is
			// case-sensitive.
			foreach( JsonFieldInfo info2 in jfield )
			{
				if( info.name == info2.name ) 
				{
					find = info2;
					break; //みつかった
				}
			}
			
			if( find == null )
			{
				failed += lastkey +" : json データ側に、["+info.name+"] がありません。\n";
				continue; //json側にはない。
			}		
		}

		// Reports JSON members that have no class field and recurses into the matching ones. The
		// recursion uses the member name alone as the new prefix, so messages show only the
		// nearest name, not the full path.
		foreach( JsonFieldInfo info in jfield )
		{
			//k系
			FieldInfo find = null;
			
			foreach( FieldInfo info2 in field )
			{
				if( info.name == info2.name ) 
				{
					find = info2;
					break; //みつかった
				}
			}
			
			if( find == null )
			{
				failed += lastkey +" : class データ側に、["+info.name+"] がありません。\n";
			}
			else
			{
				failed += checkJsondataAll( find.type , info.jsonvalue , info.name );
			}
		}

		
		return failed;
	}

	static private string checkJsondataAll( System.Type type , LitJson.JsonData json , string lastkey )
	{
		string failed = string.Empty;
		
		// Only arrays and objects are examined further. Scalar values pass whatever the field's
		// declared type.
		switch( json.GetJsonType() )
		{
		case LitJson.JsonType.Array:  failed += checkArrayType(type , json , lastkey)	; break;
			
		case LitJson.JsonType.Boolean: break;
		case LitJson.JsonType.Double:  break;
		case LitJson.JsonType.Int: 	   break;
		case LitJson.JsonType.Long: 	 break;
			
		case LitJson.JsonType.None: break;
			
		case LitJson.JsonType.Object:  failed += checkObjectType(type , json , lastkey)	; break;
		case LitJson.JsonType.String:   break;
		}

		return failed;
	}

	/// <summary>
	/// Deserialisation is delegated entirely to LitJson's JsonMapper.ToObject&lt;T&gt;.
	/// </summary>
	static public T ToObject<T>( string json , bool isWarningDebug = true ) where T : new()
	{
		return LitJson.JsonMapper.ToObject<T>( json );
	}

};
