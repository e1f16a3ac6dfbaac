// Stand-in for SimpleJSON's reading side, handing on to System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;

		JSONNode(JsonElement element)
		{
			this.element = element;
		}

		public static JSONNode Parse(string text)
		{
			return new JSONNode(JsonDocument.Parse(text).RootElement);
		}

		public JSONNode this[string key]
		{
			// A missing key gives null here, where SimpleJSON gives a placeholder node that only
			// compares equal to null.
			get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement value) ? new JSONNode(value) : null; }
		}

		public JSONNode this[int index]
		{
			get { return new JSONNode(element[index]); }
		}

		public int Count
		{
			get
			{
				if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength();
				return element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count() : 0;
			}
		}

		public static implicit operator string(JSONNode node)
		{
			if (node == null) return null;
			return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
		}
	}
}
