/*
 * Adds extension methods over MiniJSON: Hashtables and string dictionaries encode to JSON, and
 * strings decode to ArrayList or Hashtable, giving null when the decoded root has another type.
 */
using System.Collections;
using System.Collections.Generic;

/// MiniJSON Extension Methods
public static class MiniJsonExtensions {	
	public static string toJson( this Hashtable obj ) {
		return MiniJSON.jsonEncode( obj );
	}
	
	public static string toJson( this Dictionary<string,string> obj ) {
		return MiniJSON.jsonEncode( obj );
	}
	
	public static ArrayList arrayListFromJson( this string json ) {
		return MiniJSON.jsonDecode( json ) as ArrayList;
	}
	
	public static Hashtable hashtableFromJson( this string json ) {
		return MiniJSON.jsonDecode( json ) as Hashtable;
	}
}
