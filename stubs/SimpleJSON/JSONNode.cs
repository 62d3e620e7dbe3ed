// Replacement for SimpleJSON's JSONNode: Parse only, handing the parsing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>A parsed JSON value.</summary>
	public class JSONNode
	{
		/// <summary>The parsed value.</summary>
		public JsonElement Value { get; private set; }

		/// <summary>Parses JSON text; malformed text throws a JsonException.</summary>
		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
			{
				return new JSONNode { Value = doc.RootElement.Clone() };
			}
		}

		/// <summary>The value as the JSON text it was parsed from.</summary>
		public override string ToString()
		{
			return Value.GetRawText();
		}
	}
}
