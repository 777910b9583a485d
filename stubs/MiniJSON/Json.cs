// Stand-in for the MiniJSON library (Json.Deserialize): a small JSON reader.
// Objects read as Dictionary<string, object>, arrays as List<object>, integers as long, other numbers as double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	public static class Json
	{
		// null when the text is not JSON
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try {
				var r = new Reader(json);
				var v = r.Value();
				r.Ws();
				// Text left over after the first value gives null in this stub, whereas MiniJSON
				// returns that first value and ignores the rest.
				return r.i == json.Length ? v : null;
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { return null; }
		}

		class Reader
		{
			readonly string s; public int i;
			public Reader(string s) { this.s = s; }
			public void Ws() { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
			void Expect(char c) { Ws(); if (s[i++] != c) throw new FormatException(); }
			bool Word(string w) { if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) return false; i += w.Length; return true; }

			public object Value()
			{
				Ws();
				char c = s[i];
				if (c == '{') {
					i++;
					var d = new Dictionary<string, object>();
					Ws();
					if (s[i] == '}') { i++; return d; }
					do { Ws(); var k = Str(); Expect(':'); d[k] = Value(); Ws(); } while (s[i++] == ',');
					if (s[i - 1] != '}') throw new FormatException();
					return d;
				}
				if (c == '[') {
					i++;
					var l = new List<object>();
					Ws();
					if (s[i] == ']') { i++; return l; }
					do { l.Add(Value()); Ws(); } while (s[i++] == ',');
					if (s[i - 1] != ']') throw new FormatException();
					return l;
				}
				if (c == '"') return Str();
				if (Word("true")) return true;
				if (Word("false")) return false;
				if (Word("null")) return null;
				int st = i;
				while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
				var n = s.Substring(st, i - st);
				if (long.TryParse(n, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var lv)) return lv;
				if (double.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out var dv)) return dv;
				throw new FormatException();
			}

			string Str()
			{
				if (s[i++] != '"') throw new FormatException();
				var b = new StringBuilder();
				for (char c; (c = s[i++]) != '"';) {
					if (c != '\\') { b.Append(c); continue; }
					c = s[i++];
					switch (c) {
						case 'b': b.Append('\b'); break;
						case 'f': b.Append('\f'); break;
						case 'n': b.Append('\n'); break;
						case 'r': b.Append('\r'); break;
						case 't': b.Append('\t'); break;
						case 'u': b.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
						default: b.Append(c); break;
					}
				}
				return b.ToString();
			}
		}
	}
}
