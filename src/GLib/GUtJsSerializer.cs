using LitJson;

namespace GLib
{
	/// <summary>
	/// Collects the fields of a request as a JSON object.
	/// </summary>
	public class GUtJsSerializer
	{
		public readonly JsonData Data = new JsonData();

		public GUtJsSerializer() {
			Data.SetJsonType(JsonType.Object);
		}

		public void Add(string key, string value) { Data[key] = value; }
		public void Add(string key, int value) { Data[key] = value; }
		public void Add(string key, bool value) { Data[key] = value; }
	}
}
