/*
 * Extension wrappers over MiniJSON encode and decode. The decode helpers cast with as, so JSON
 * whose top level decodes to another type yields null.
 */
using System.Collections.Generic;
using System.Collections;

public static class MiniJsonExtensions {
	public static string toJson(this Hashtable obj){
		return MiniJSON.jsonEncode(obj);
	}
	public static string toJson(this Dictionary<string, string> obj){
		return MiniJSON.jsonEncode(obj);
	}
	public static ArrayList arrayListFromJson(this string json){
		return MiniJSON.jsonDecode (json) as ArrayList;
	}	
	
	public static Hashtable hashtableFromJson(this string json){
		return MiniJSON.jsonDecode (json) as Hashtable;
	}
}
