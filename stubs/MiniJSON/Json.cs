// Stand-in for the MiniJSON library (MiniJSON.Json), handing on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// A document nested deeper than 512 levels fails to parse, so Deserialize gives null for
		/// it; MiniJSON's own parser sets no depth limit.
		/// </summary>
		static readonly JsonDocumentOptions options = new JsonDocumentOptions { MaxDepth = 512 };

		/// <summary>
		/// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, integers long,
		/// other numbers double; null for null or invalid input.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null) {
				return null;
			}
			try {
				using (JsonDocument doc = JsonDocument.Parse(json, options)) {
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException) {
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) {
					dict[p.Name] = ToObject(p.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) {
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				string raw = e.GetRawText();
				long l;
				if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(raw, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l)) {
					return l;
				}
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object value)
		{
			if (value == null) {
				sb.Append("null");
			}
			else if (value is string s) {
				WriteString(sb, s);
			}
			else if (value is bool b) {
				sb.Append(b ? "true" : "false");
			}
			else if (value is IDictionary dict) {
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dict) {
					if (!first) {
						sb.Append(',');
					}
					first = false;
					WriteString(sb, entry.Key.ToString());
					sb.Append(':');
					Write(sb, entry.Value);
				}
				sb.Append('}');
			}
			else if (value is IList list) {
				sb.Append('[');
				for (int i = 0; i < list.Count; i++) {
					if (i > 0) {
						sb.Append(',');
					}
					Write(sb, list[i]);
				}
				sb.Append(']');
			}
			else if (value is float f) {
				sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is double || value is decimal) {
				sb.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is int || value is uint || value is long || value is ulong
				|| value is short || value is ushort || value is byte || value is sbyte) {
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else {
				WriteString(sb, value.ToString());
			}
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s) {
				switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					// Outside printable ASCII as \uXXXX, so the text stays ASCII.
					if (c < ' ' || c > '~') {
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					}
					else {
						sb.Append(c);
					}
					break;
				}
			}
			sb.Append('"');
		}
	}
}
