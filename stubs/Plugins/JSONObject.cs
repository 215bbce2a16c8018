// Stand-in for the JSONObject library: builds a JSON object field by field; LitJson writes it.
using LitJson;

public class JSONObject
{
	readonly JsonData data = new JsonData();

	public JSONObject() {
		data.SetJsonType(JsonType.Object);
	}

	public void AddField(string name, string value) {
		data[name] = value;
	}

	public void AddField(string name, int value) {
		data[name] = value;
	}

	public override string ToString() {
		return data.ToJson();
	}

	public string print() {
		return ToString();
	}
}
