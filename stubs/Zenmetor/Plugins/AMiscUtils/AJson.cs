// Stands in for the maker's JSON utility (Zenmetor.Plugins.AMiscUtils.Json); parsing is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace Zenmetor.Plugins.AMiscUtils.Json
{
	public static class AJson
	{
		public static JsonResult ParseString(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return new JsonResult(doc.RootElement.Clone());
			}
		}
	}

	/// <summary>A JSON value: enumerates an array's items; the indexer gives an object's member as string, long, double, bool, null or JsonResult.</summary>
	public class JsonResult
	{
		JsonElement element;

		public JsonResult(JsonElement element)
		{
			this.element = element;
		}

		public object this[string key]
		{
			get
			{
				JsonElement value;
				if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty(key, out value))
				{
					return null;
				}
				switch (value.ValueKind)
				{
					case JsonValueKind.String: return value.GetString();
					case JsonValueKind.Number: long l; return value.TryGetInt64(out l) ? (object)l : value.GetDouble();
					case JsonValueKind.True: return true;
					case JsonValueKind.False: return false;
					case JsonValueKind.Null: return null;
					default: return new JsonResult(value);
				}
			}
		}

		public IEnumerator<JsonResult> GetEnumerator()
		{
			if (element.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement item in element.EnumerateArray())
				{
					yield return new JsonResult(item);
				}
			}
		}
	}
}
