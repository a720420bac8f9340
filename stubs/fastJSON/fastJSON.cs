// Stand-in for the fastJSON library (no registry serves it): JSON.Parse into Dictionary<string, object>,
// List<object>, string, long, double, bool or null, handed on to System.Text.Json; and the Reflection
// delegate types that src/Plugins/fastJSON names.
using System.Collections.Generic;
using System.Text.Json;

namespace fastJSON
{
	public static class JSON
	{
		// Throws on malformed text.
		public static object Parse(string json)
		{
			using (JsonDocument document = JsonDocument.Parse(json))
				return ToObject(document.RootElement);
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dictionary[property.Name] = ToObject(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long value;
					if (element.TryGetInt64(out value))
						return value;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}

	public sealed class Reflection
	{
		public delegate object GenericSetter(object target, object value);
		public delegate object GenericGetter(object obj);
	}
}
