// Stand-in for the third-party JSONObject class: the members the game calls, parsing through
// System.Text.Json. An object keeps its fields in keys/list, an array its items in list, a string
// its text in str; text that does not parse gives a null object.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;

	JsonValueKind kind = JsonValueKind.Null;

	public bool IsNull
	{
		get { return kind == JsonValueKind.Null; }
	}

	public bool IsArray
	{
		get { return kind == JsonValueKind.Array; }
	}

	/// <summary>
	/// maxDepth, storeExcessLevels and strict are taken as given; the parse is strict JSON.
	/// </summary>
	public JSONObject(string text, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				Read(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			kind = JsonValueKind.Null;
		}
	}

	JSONObject(JsonElement e)
	{
		Read(e);
	}

	void Read(JsonElement e)
	{
		kind = e.ValueKind;
		if (kind == JsonValueKind.Object)
		{
			foreach (JsonProperty p in e.EnumerateObject())
			{
				keys.Add(p.Name);
				list.Add(new JSONObject(p.Value));
			}
		}
		else if (kind == JsonValueKind.Array)
		{
			foreach (JsonElement item in e.EnumerateArray())
			{
				list.Add(new JSONObject(item));
			}
		}
		else if (kind == JsonValueKind.String)
		{
			str = e.GetString();
		}
	}

	/// <summary>
	/// The field of that name, or null when there is none.
	/// </summary>
	public JSONObject this[string key]
	{
		get
		{
			int i = keys.IndexOf(key);
			return i < 0 ? null : list[i];
		}
	}
}
