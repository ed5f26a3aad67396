/*
 * Round-trips a nested ad-request map through MessagePack's BoxingPacker, and JSON text through
 * the Hashtable and string JSON extensions, comparing each against values written by hand. The
 * static plain helper reshapes what the packer gives back into strings, longs, lists and
 * string-keyed maps so that plain equality checks work.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MsgPack;
using Xunit;

public class OutsideTests {
	// strings come back as raw bytes, as the ad client's Connector reads them; whole numbers as the
	// signed or unsigned type their size took
	static object plain(object o) {
		// Packed strings unpack as UTF-8 bytes, so they are turned back into text before
		// comparing.
		if(o is byte[]) return Encoding.UTF8.GetString((byte[])o);
		// Both int and uint widen to long, so 640 is expected as 640L whichever type it unpacked
		// as.
		if(o is int || o is uint) return System.Convert.ToInt64(o);
		if(o is object[]) {
			List<object> l = new List<object>();
			foreach(object e in (object[])o) l.Add(plain(e));
			return l;
		}
		if(o is Dictionary<object, object>) {
			Dictionary<string, object> d = new Dictionary<string, object>();
			// Each key is cast to string after unpacking, so a map with a key that is not text
			// would throw here.
			foreach(KeyValuePair<object, object> kv in (Dictionary<object, object>)o) d.Add((string)plain(kv.Key), plain(kv.Value));
			return d;
		}
		return o;
	}

	[Fact]
	public void boxingPackerRoundTripsAnAdRequest() {
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic["app_code"] = "zensatra";
		dic["os_code"] = 1;
		dic["screen_width"] = 640;
		dic["user_id"] = 123456789;
		dic["adnetwork"] = new object[] {
			new Dictionary<string, object> { { "id", "3" }, { "priority", -2 } },
			new Dictionary<string, object> { { "id", "日本" }, { "parameter", new object[] { "a", 70000 } } },
		};
		BoxingPacker bp = new BoxingPacker();
		// The unpacked root must be a map, or this cast fails before any check runs.
		Dictionary<string, object> got = (Dictionary<string, object>)plain(bp.Unpack(bp.Pack(dic)));

		Assert.Equal("zensatra", got["app_code"]);
		Assert.Equal(1L, got["os_code"]);
		Assert.Equal(640L, got["screen_width"]);
		Assert.Equal(123456789L, got["user_id"]);
		List<object> ads = (List<object>)got["adnetwork"];
		Assert.Equal(2, ads.Count);
		Assert.Equal(new Dictionary<string, object> { { "id", "3" }, { "priority", -2L } }, ads[0]);
		Dictionary<string, object> second = (Dictionary<string, object>)ads[1];
		Assert.Equal("日本", second["id"]);
		Assert.Equal(new List<object> { "a", 70000L }, second["parameter"]);
		// A value of a type it does not pack is refused, not left out of the map.
		Assert.Throws<System.NotSupportedException>(() => bp.Pack(new Dictionary<string, object> { { "ids", new List<int> { 1 } } }));
	}

	[Fact]
	public void miniJsonReadsAndWritesBack() {
		Hashtable h = "{ \"name\": \"a\\\"b\\u3042\", \"n\": -1.5e2, \"ok\": true, \"list\": [1, null, {\"k\": \"v\"}] }".hashtableFromJson();

		Assert.Equal("a\"bあ", h["name"]);
		// Numbers read as double, so -1.5e2 gives -150.0 and the list's 1 gives 1.0.
		Assert.Equal(-150.0, h["n"]);
		Assert.Equal(true, h["ok"]);
		ArrayList list = (ArrayList)h["list"];
		Assert.Equal(1.0, list[0]);
		Assert.Null(list[1]);
		Assert.Equal("v", ((Hashtable)list[2])["k"]);

		string json = h.toJson();
		// Written back with no spaces, the quote escaped again and あ kept as it is.
		Assert.Contains("\"name\":\"a\\\"bあ\"", json);
		Assert.Contains("\"list\":[1,null,{\"k\":\"v\"}]", json);
		Hashtable back = json.hashtableFromJson();
		Assert.Equal(-150.0, back["n"]);
		Assert.Equal(true, back["ok"]);
		// Cut-off JSON reads as null rather than throwing.
		Assert.Null("{\"a\":".hashtableFromJson());
	}
}
