// Stand-in for the UnityScript JSON parser plug-in (JSONParse): arrays as UnityScript.Lang.Array, objects as Hashtable.
using System.Collections;
using System.Text.Json;

public class JSONParser
{
	public static object JSONParse(object text)
	{
		if (text == null)
			return null;
		try {
			using (JsonDocument doc = JsonDocument.Parse(text.ToString()))
				return Convert(doc.RootElement);
		} catch (JsonException) {
			return null;
		}
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind) {
			case JsonValueKind.Array:
				UnityScript.Lang.Array array = new UnityScript.Lang.Array();
				foreach (JsonElement item in e.EnumerateArray())
					array.Add(Convert(item));
				return array;
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
					table[p.Name] = Convert(p.Value);
				return table;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				int i;
				long l;
				if (e.TryGetInt32(out i))
					return i;
				if (e.TryGetInt64(out l))
					return l;
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
