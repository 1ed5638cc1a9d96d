// Stand-in for the JSONObject source package: a JSON value tree with a parser and printer, shaped by the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONException : Exception
{
	public JSONException(string message) : base(message) { }
}

public class JSONObject : IEnumerable
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public string str;
	public float n;
	public bool b;
	public List<JSONObject> list;
	public List<string> keys;

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY) list = new List<JSONObject>();
		if (t == Type.OBJECT) keys = new List<string>();
	}

	public JSONObject(Dictionary<string, string> dic) : this(Type.OBJECT)
	{
		foreach (KeyValuePair<string, string> kv in dic) AddField(kv.Key, kv.Value);
	}

	// Parses JSON text. A single token that is not JSON (no spaces, quotes, brackets, colons or
	// commas), such as a domain name, is taken as a string value; the game builds list items so.
	public JSONObject(string json)
	{
		if (json == null || json.Trim().Length == 0) return;
		JSONObject v;
		try
		{
			int i = 0;
			v = new Parser(json).Parse(ref i);
		}
		catch (JSONException)
		{
			if (json.IndexOfAny(new char[] { '{', '}', '[', ']', '"', ':', ',', ' ', '\t', '\r', '\n' }) >= 0) throw;
			v = Text(json);
		}
		CopyFrom(v);
	}

	static JSONObject Text(string s)
	{
		JSONObject o = new JSONObject(Type.STRING);
		o.str = s;
		return o;
	}

	void CopyFrom(JSONObject v)
	{
		type = v.type; str = v.str; n = v.n; b = v.b; list = v.list; keys = v.keys;
	}

	/// <summary>
	/// With no list this gives 0, while JSONObject's Count gives -1.
	/// </summary>
	public int Count
	{
		get { return list == null ? 0 : list.Count; }
	}

	public JSONObject this[string name]
	{
		get
		{
			if (type != Type.OBJECT) return null;
			int i = keys.IndexOf(name);
			return i < 0 ? null : list[i];
		}
	}

	public bool HasField(string name)
	{
		return type == Type.OBJECT && keys.Contains(name);
	}

	public JSONObject GetField(string name)
	{
		return this[name];
	}

	public bool GetField(out string field, string name, string fallback = null)
	{
		JSONObject o = this[name];
		bool ok = o != null && o.type == Type.STRING;
		field = ok ? o.str : fallback;
		return ok;
	}

	public bool GetField(out float field, string name, float fallback = 0f)
	{
		JSONObject o = this[name];
		bool ok = o != null && o.type == Type.NUMBER;
		field = ok ? o.n : fallback;
		return ok;
	}

	public bool GetField(out int field, string name, int fallback = 0)
	{
		JSONObject o = this[name];
		bool ok = o != null && o.type == Type.NUMBER;
		field = ok ? (int)o.n : fallback;
		return ok;
	}

	public bool GetField(out bool field, string name, bool fallback = false)
	{
		JSONObject o = this[name];
		bool ok = o != null && o.type == Type.BOOL;
		field = ok ? o.b : fallback;
		return ok;
	}

	// Sets a string field; an existing field of that name is replaced, so keys stay unique.
	public void AddField(string name, string value)
	{
		// JSONObject's AddField keeps an array's items as fields named by their index; this stub
		// drops any earlier array or value.
		if (type != Type.OBJECT)
		{
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		JSONObject v = value == null ? new JSONObject(Type.NULL) : Text(value);
		// JSONObject's AddField appends a second entry under a repeated name; this stub overwrites
		// the old value instead.
		int i = keys.IndexOf(name);
		if (i >= 0) list[i] = v;
		else { keys.Add(name); list.Add(v); }
	}

	public IEnumerator GetEnumerator()
	{
		return (list ?? new List<JSONObject>()).GetEnumerator();
	}

	public string print()
	{
		StringBuilder sb = new StringBuilder();
		Print(sb);
		return sb.ToString();
	}

	public override string ToString()
	{
		return print();
	}

	void Print(StringBuilder sb)
	{
		switch (type)
		{
		case Type.STRING: Quote(sb, str); break;
		case Type.NUMBER:
			if (float.IsNaN(n) || float.IsInfinity(n)) sb.Append("null");
			else if (n == Math.Floor(n) && Math.Abs(n) < 1e15) sb.Append(((long)n).ToString(CultureInfo.InvariantCulture));
			else sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
			break;
		case Type.BOOL: sb.Append(b ? "true" : "false"); break;
		case Type.ARRAY:
			sb.Append('[');
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0) sb.Append(',');
				list[i].Print(sb);
			}
			sb.Append(']');
			break;
		case Type.OBJECT:
			sb.Append('{');
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0) sb.Append(',');
				Quote(sb, keys[i]);
				sb.Append(':');
				list[i].Print(sb);
			}
			sb.Append('}');
			break;
		default: sb.Append("null"); break;
		}
	}

	static void Quote(StringBuilder sb, string s)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
			case '"': sb.Append("\\\""); break;
			case '\\': sb.Append("\\\\"); break;
			case '\b': sb.Append("\\b"); break;
			case '\f': sb.Append("\\f"); break;
			case '\n': sb.Append("\\n"); break;
			case '\r': sb.Append("\\r"); break;
			case '\t': sb.Append("\\t"); break;
			default:
				if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
				break;
			}
		}
		sb.Append('"');
	}

	// Value equality by type and value, so list.Contains(new JSONObject("all")) finds "all".
	public override bool Equals(object obj)
	{
		JSONObject o = obj as JSONObject;
		if (o == null || o.type != type) return false;
		switch (type)
		{
		case Type.STRING: return str == o.str;
		case Type.NUMBER: return n == o.n;
		case Type.BOOL: return b == o.b;
		case Type.ARRAY:
		case Type.OBJECT:
			if (list.Count != o.list.Count) return false;
			for (int i = 0; i < list.Count; i++)
			{
				if (type == Type.OBJECT && keys[i] != o.keys[i]) return false;
				if (!list[i].Equals(o.list[i])) return false;
			}
			return true;
		}
		return true;
	}

	public override int GetHashCode()
	{
		switch (type)
		{
		case Type.STRING: return str == null ? 1 : str.GetHashCode();
		case Type.NUMBER: return n.GetHashCode();
		case Type.BOOL: return b ? 3 : 2;
		case Type.ARRAY:
		case Type.OBJECT: return (int)type * 31 + list.Count;
		}
		return 0;
	}

	class Parser
	{
		readonly string s;

		public Parser(string text) { s = text; }

		JSONException Error(string what, int i)
		{
			return new JSONException("JSON: " + what + " at " + i);
		}

		void Space(ref int i)
		{
			while (i < s.Length && (s[i] == ' ' || s[i] == '\t' || s[i] == '\r' || s[i] == '\n')) i++;
		}

		// Parses the whole text as one value.
		public JSONObject Parse(ref int i)
		{
			JSONObject v = Value(ref i);
			Space(ref i);
			if (i < s.Length) throw Error("unexpected text", i);
			return v;
		}

		JSONObject Value(ref int i)
		{
			Space(ref i);
			if (i >= s.Length) throw Error("unexpected end", i);
			char c = s[i];
			if (c == '{') return Obj(ref i);
			if (c == '[') return Arr(ref i);
			if (c == '"') return Text(Str(ref i));
			if (c == '-' || (c >= '0' && c <= '9')) return Num(ref i);
			if (Word(ref i, "true")) { JSONObject o = new JSONObject(Type.BOOL); o.b = true; return o; }
			if (Word(ref i, "false")) return new JSONObject(Type.BOOL);
			if (Word(ref i, "null")) return new JSONObject(Type.NULL);
			throw Error("unexpected character '" + c + "'", i);
		}

		bool Word(ref int i, string w)
		{
			if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) return false;
			i += w.Length;
			return true;
		}

		JSONObject Obj(ref int i)
		{
			JSONObject o = new JSONObject(Type.OBJECT);
			i++;
			Space(ref i);
			if (i < s.Length && s[i] == '}') { i++; return o; }
			while (true)
			{
				Space(ref i);
				if (i >= s.Length || s[i] != '"') throw Error("expected key", i);
				string key = Str(ref i);
				Space(ref i);
				if (i >= s.Length || s[i] != ':') throw Error("expected ':'", i);
				i++;
				o.keys.Add(key);
				o.list.Add(Value(ref i));
				Space(ref i);
				if (i < s.Length && s[i] == ',') { i++; continue; }
				if (i < s.Length && s[i] == '}') { i++; return o; }
				throw Error("expected ',' or '}'", i);
			}
		}

		JSONObject Arr(ref int i)
		{
			JSONObject o = new JSONObject(Type.ARRAY);
			i++;
			Space(ref i);
			if (i < s.Length && s[i] == ']') { i++; return o; }
			while (true)
			{
				o.list.Add(Value(ref i));
				Space(ref i);
				if (i < s.Length && s[i] == ',') { i++; continue; }
				if (i < s.Length && s[i] == ']') { i++; return o; }
				throw Error("expected ',' or ']'", i);
			}
		}

		string Str(ref int i)
		{
			StringBuilder sb = new StringBuilder();
			i++;
			while (i < s.Length)
			{
				char c = s[i++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				if (i >= s.Length) break;
				char e = s[i++];
				switch (e)
				{
				case '"': sb.Append('"'); break;
				case '\\': sb.Append('\\'); break;
				case '/': sb.Append('/'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'u':
					int code;
					if (i + 4 > s.Length || !int.TryParse(s.Substring(i, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
						throw Error("bad \\u escape", i);
					sb.Append((char)code);
					i += 4;
					break;
				default: throw Error("bad escape", i - 1);
				}
			}
			throw Error("unterminated string", i);
		}

		static bool Digit(char c)
		{
			return c >= '0' && c <= '9';
		}

		JSONObject Num(ref int i)
		{
			int start = i;
			if (s[i] == '-') i++;
			int digits = i;
			while (i < s.Length && Digit(s[i])) i++;
			if (i == digits) throw Error("bad number", start);
			if (i < s.Length && s[i] == '.')
			{
				i++;
				int f = i;
				while (i < s.Length && Digit(s[i])) i++;
				if (i == f) throw Error("bad number", start);
			}
			if (i < s.Length && (s[i] == 'e' || s[i] == 'E'))
			{
				i++;
				if (i < s.Length && (s[i] == '+' || s[i] == '-')) i++;
				int x = i;
				while (i < s.Length && Digit(s[i])) i++;
				if (i == x) throw Error("bad number", start);
			}
			JSONObject o = new JSONObject(Type.NUMBER);
			o.n = float.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
			return o;
		}
	}
}
