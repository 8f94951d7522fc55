// Stand-in replacement for the third-party Unity JSONObject library, built on System.Text.Json.
using System.Text.Json;

public class JSONObject
{
	public float n;
	public string str;

	private JsonElement element;

	public JSONObject(string text) : this(ParseText(text))
	{
	}

	private JSONObject(JsonElement value)
	{
		element = value;
		if (value.ValueKind == JsonValueKind.Number)
		{
			n = value.GetSingle();
		}
		else if (value.ValueKind == JsonValueKind.String)
		{
			str = value.GetString();
		}
	}

	private static JsonElement ParseText(string text)
	{
		try
		{
			using (JsonDocument document = JsonDocument.Parse(text ?? "null"))
			{
				return document.RootElement.Clone();
			}
		}
		catch (JsonException)
		{
			// like the original library, text that is not JSON gives an empty object
			return default(JsonElement);
		}
	}

	public bool HasField(string name)
	{
		JsonElement field;
		return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out field);
	}

	public JSONObject GetField(string name)
	{
		JsonElement field;
		if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out field))
		{
			return new JSONObject(field);
		}
		return null;
	}
}
