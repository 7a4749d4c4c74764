// Small replacement of the SimpleJSON library (not its code), with the members that the scripts use.
// The parsing is handed on to System.Text.Json. A missing key or index gives a node whose ToString()
// is "", and whose string and number are "" and 0.
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON {
	public static class JSON {
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}

	public class JSONNode {
		readonly JsonElement? elemento;

		JSONNode(JsonElement? elemento) { this.elemento = elemento; }

		public static JSONNode Parse(string aJSON) {
			using (JsonDocument documento = JsonDocument.Parse(aJSON)) return new JSONNode(documento.RootElement.Clone());
		}

		JsonValueKind Tipo { get { return elemento?.ValueKind ?? JsonValueKind.Undefined; } }

		public JSONNode this[string aKey] {
			get { return new JSONNode(Tipo == JsonValueKind.Object && elemento.Value.TryGetProperty(aKey, out JsonElement hijo) ? hijo : null); }
		}

		// An object's values count in order, as an array's items do.
		public JSONNode this[int aIndex] {
			get {
				var hijos = Tipo == JsonValueKind.Array ? elemento.Value.EnumerateArray().ToList()
					: Tipo == JsonValueKind.Object ? elemento.Value.EnumerateObject().Select(p => p.Value).ToList() : null;
				return new JSONNode(hijos != null && aIndex >= 0 && aIndex < hijos.Count ? hijos[aIndex] : null);
			}
		}

		public int Count { get { return Tipo == JsonValueKind.Array ? elemento.Value.GetArrayLength() : Tipo == JsonValueKind.Object ? elemento.Value.EnumerateObject().Count() : 0; } }

		public int AsInt { get { return double.TryParse(this, NumberStyles.Float, CultureInfo.InvariantCulture, out double valor) ? (int)valor : 0; } }

		public static implicit operator string(JSONNode d) { return d.Tipo == JsonValueKind.String ? d.elemento.Value.GetString() : d.ToString(); }

		public override string ToString() { return elemento?.GetRawText() ?? ""; }
	}
}
