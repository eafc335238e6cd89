// Stands in for SimpleJSON, a JSON reader, handing on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON {
	// A node of a parsed document. A missing key or index gives the empty node (Value "", AsInt 0,
	// Count 0, string null), never null.
	public class JSONNode {
		protected JsonElement e;

		public JSONNode(JsonElement element) { e = element; }

		public static JSONNode Parse(string text) {
			try {
				using (JsonDocument doc = JsonDocument.Parse(text)) return new JSONNode(doc.RootElement.Clone());
			} catch (Exception) {
				return new JSONNode(default(JsonElement));
			}
		}

		bool empty { get { return e.ValueKind == JsonValueKind.Undefined || e.ValueKind == JsonValueKind.Null; } }

		public JSONNode this[string key] {
			get {
				JsonElement v;
				return new JSONNode(e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out v) ? v : default(JsonElement));
			}
		}

		public JSONNode this[int i] {
			get { return new JSONNode(e.ValueKind == JsonValueKind.Array && i >= 0 && i < e.GetArrayLength() ? e[i] : default(JsonElement)); }
		}

		// Strings give their text, numbers and booleans their JSON text, anything else "".
		public string Value {
			get {
				switch (e.ValueKind) {
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: case JsonValueKind.True: case JsonValueKind.False: return e.GetRawText();
				default: return string.Empty;
				}
			}
		}

		// A number or a numeric string, truncated; 0 otherwise.
		public int AsInt {
			get {
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		// This node as an array; an empty array when it is not one.
		public JSONArray AsArray {
			get { return new JSONArray(e.ValueKind == JsonValueKind.Array ? e : default(JsonElement)); }
		}

		public int Count {
			get { return e.ValueKind == JsonValueKind.Array ? e.GetArrayLength() : 0; }
		}

		// The elements of an array.
		public IEnumerable<JSONNode> Childs {
			get {
				if (e.ValueKind == JsonValueKind.Array) foreach (JsonElement c in e.EnumerateArray()) yield return new JSONNode(c);
			}
		}

		public static implicit operator string(JSONNode n) {
			return n == null || n.empty ? null : n.Value;
		}
	}

	public class JSONArray : JSONNode {
		public JSONArray(JsonElement element) : base(element) { }
	}

	public static class JSON {
		public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
	}
}
