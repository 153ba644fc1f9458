// Stand-in for the MiniJSON library: Json.Deserialize hands on to System.Text.Json and gives
// objects as Dictionary<string, object>, arrays as List<object>, whole numbers as long and other
// numbers as double.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Value(doc.RootElement);
		}

		static object Value(JsonElement e)
		{
			long whole;
			switch (e.ValueKind) {
			case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
			case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.TryGetInt64(out whole) ? whole : (object)e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}
