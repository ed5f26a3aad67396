// Stands in for MiniJSON, the small JSON reader and writer MiniJsonExtensions.cs calls. Objects
// read as Hashtable, arrays as ArrayList, numbers as double, and strings, true, false and null as
// themselves; text that is not JSON reads as null.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public class MiniJSON {
	string s;
	int i;

	public static object jsonDecode(string json) {
		if(json == null) return null;
		MiniJSON p = new MiniJSON();
		p.s = json;
		try {
			object v = p.value();
			p.white();
			return p.i == json.Length ? v : null;
		} catch(FormatException) {
			return null;
		} catch(IndexOutOfRangeException) {
			return null;
		} catch(ArgumentException) {
			return null;
		}
	}

	void white() {
		while(i < s.Length && char.IsWhiteSpace(s[i])) i++;
	}
	bool take(char c) {
		white();
		if(i >= s.Length || s[i] != c) return false;
		i++;
		return true;
	}
	void expect(char c) {
		if(!take(c)) throw new FormatException();
	}
	bool word(string w) {
		if(string.CompareOrdinal(s, i, w, 0, w.Length) != 0) return false;
		i += w.Length;
		return true;
	}

	object value() {
		if(take('{')) {
			Hashtable h = new Hashtable();
			if(take('}')) return h;
			do {
				string k = str();
				expect(':');
				h[k] = value();
			} while(take(','));
			expect('}');
			return h;
		}
		if(take('[')) {
			ArrayList a = new ArrayList();
			if(take(']')) return a;
			do a.Add(value()); while(take(','));
			expect(']');
			return a;
		}
		white();
		if(i < s.Length && s[i] == '"') return str();
		if(word("true")) return true;
		if(word("false")) return false;
		if(word("null")) return null;
		int st = i;
		while(i < s.Length && "+-.0123456789eE".IndexOf(s[i]) >= 0) i++;
		return double.Parse(s.Substring(st, i - st), NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	string str() {
		expect('"');
		StringBuilder b = new StringBuilder();
		for(;;) {
			char c = s[i++];
			if(c == '"') return b.ToString();
			if(c != '\\') {
				b.Append(c);
				continue;
			}
			c = s[i++];
			switch(c) {
			case 'b': b.Append('\b'); break;
			case 'f': b.Append('\f'); break;
			case 'n': b.Append('\n'); break;
			case 'r': b.Append('\r'); break;
			case 't': b.Append('\t'); break;
			case 'u':
				b.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
				i += 4;
				break;
			default: b.Append(c); break;
			}
		}
	}

	public static string jsonEncode(object json) {
		StringBuilder b = new StringBuilder();
		put(b, json);
		return b.ToString();
	}

	static void put(StringBuilder b, object o) {
		if(o == null) {
			b.Append("null");
		} else if(o is string || o is char) {
			quote(b, o.ToString());
		} else if(o is bool) {
			b.Append((bool)o ? "true" : "false");
		} else if(o is IDictionary) {
			string sep = "";
			b.Append('{');
			foreach(DictionaryEntry e in (IDictionary)o) {
				b.Append(sep);
				quote(b, e.Key.ToString());
				b.Append(':');
				put(b, e.Value);
				sep = ",";
			}
			b.Append('}');
		} else if(o is IList) {
			string sep = "";
			b.Append('[');
			foreach(object e in (IList)o) {
				b.Append(sep);
				put(b, e);
				sep = ",";
			}
			b.Append(']');
		} else if(o.GetType().IsPrimitive || o is decimal) {
			b.Append(Convert.ToString(o, CultureInfo.InvariantCulture));
		} else {
			quote(b, o.ToString());
		}
	}

	static void quote(StringBuilder b, string v) {
		b.Append('"');
		foreach(char c in v) {
			switch(c) {
			case '"': b.Append("\\\""); break;
			case '\\': b.Append("\\\\"); break;
			case '\n': b.Append("\\n"); break;
			case '\r': b.Append("\\r"); break;
			case '\t': b.Append("\\t"); break;
			default:
				if(c < ' ') b.Append("\\u").Append(((int)c).ToString("x4"));
				else b.Append(c);
				break;
			}
		}
		b.Append('"');
	}
}
