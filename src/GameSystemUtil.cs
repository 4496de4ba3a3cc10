/*
 * Static helpers for setting a sprite name with a lookup check, splitting delimited text and
 * turning strings into enum values.
 */
using UnityEngine;
using System.Collections.Generic;
//Zip 사용을 위해 필요한 것들.
using System;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;


public class GameSystemUtil {

	//아틀라스 이름 변경.
	public static void AtlasChange(UISprite uiSpriteObj, string spriteName , bool bSclae)
	{
		if(uiSpriteObj) {
			uiSpriteObj.spriteName = spriteName;
			if(bSclae) {
				UISpriteData spriteInfo  =  uiSpriteObj.GetAtlasSprite();
				if(spriteInfo == null)
				{
					Util.LogError("스프라이트 이름 : " + spriteName);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Spaces are dropped everywhere and a trailing separator adds no empty entry: "a, b,,c," gives
	/// a, b, an empty string and c; empty input gives an empty list.
	/// </summary>
	public static List<string> TokenParse( string data, char token = ',' )
	{
		List<string> list = new List<string>();
		string temp = string.Empty;
		foreach( char ch in data ){
			if( ch.Equals( token ) ){
				list.Add( temp );
				temp = string.Empty;
			}
			else if( !ch.Equals( ' ' ) ){
				temp += ch;
			}
		}
		
		if( !temp.Equals(string.Empty) ) {
			list.Add(temp);
		}
		return list;
	}

	/// <summary>
	/// Returns default(T) and logs when the value is null or empty, T is not an enum, or Enum.Parse
	/// fails.
	/// </summary>
	public static T ParseAsEnum<T> (string value) {
		var t = typeof(T);
		
		if (!string.IsNullOrEmpty(value) && t.IsEnum)
		{
			try {
				return (T)Enum.Parse(t, value);
			}catch{
				Util.Log("Error : Found not " + t+ "(" + value +")");
				return default(T);
			}
		} 
		Util.Log("Error : " + t+ "(" + value +")");
		return default(T);
	}
}
