using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;
using WebProtocol;

namespace WebService
{
	/// <summary>
	/// Posts a request to the game server: the dto as a JSON object, with the request's guid and the
	/// client version, to BaseURL + actionUrl. The session cookie goes along.
	/// </summary>
	public static class CWebService
	{
		public static string BaseURL = string.Empty;
		public static string Version = string.Empty;

		public static void Request(string actionUrl, string guid, object dto, Action<CWebServiceResult> callback) {
			JsonData body = dto as JsonData;
			if (body == null) body = JsonMapper.ToObject(JsonMapper.ToJson(dto));
			body.SetJsonType(JsonType.Object);
			body["guid"] = guid;
			body["version"] = Version;

			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers["Content-Type"] = "application/json";
			CHttp.Request(typeof(CHttpImp_WWW), BaseURL + actionUrl, null, "POST", actionUrl, true,
				(resp) => {
					if (callback != null) callback(new CWebServiceResult(resp.respText, resp.error, dto));
				}, headers, Encoding.UTF8.GetBytes(body.ToJson()));
		}
	}

	/// <summary>
	/// An answer: IsError when the request failed or the answer is not a JSON object.
	/// </summary>
	public class CWebServiceResult
	{
		public readonly string Error;
		public readonly CJsonValue jsonValue;
		public readonly object request;

		public CWebServiceResult(string respText, string error, object request) {
			this.request = request;
			Error = error;
			if (!string.IsNullOrEmpty(error)) return;
			try {
				JsonData data = JsonMapper.ToObject(respText);
				if (data.IsObject) jsonValue = new CJsonValue(data);
				else Error = "not a JSON object: " + respText;
			} catch (JsonException) {
				Error = "not JSON: " + respText;
			}
		}

		public bool IsError {
			get { return !string.IsNullOrEmpty(Error); }
		}
	}

	/// <summary>
	/// Typed reads of a JSON object: a missing or null entry gives the default.
	/// </summary>
	public class CJsonValue
	{
		public readonly JsonData Data;

		public CJsonValue(JsonData data) {
			Data = data;
		}

		public T Get<T>(string key) {
			return Get<T>(key, default(T));
		}

		public T Get<T>(string key, T defaultValue) {
			if (!Data.IsObject || !Data.ContainsKey(key) || Data[key] == null) return defaultValue;
			return (T)Convert(Data[key], typeof(T));
		}

		/// <summary>The entries as plain values (string, int, long, double, bool; objects and arrays as JsonData).</summary>
		public Dictionary<string, object> GetMap() {
			Dictionary<string, object> map = new Dictionary<string, object>();
			foreach (string key in Data.Keys) map[key] = Plain(Data[key]);
			return map;
		}

		static object Plain(JsonData d) {
			if (d == null) return null;
			if (d.IsString) return (string)d;
			if (d.IsInt) return (int)d;
			if (d.IsLong) return (long)d;
			if (d.IsDouble) return (double)d;
			if (d.IsBoolean) return (bool)d;
			return d;
		}

		public static object Convert(JsonData d, Type type) {
			if (type == typeof(JsonData)) return d;
			if (type == typeof(CJsonValue)) return new CJsonValue(d);
			object plain = Plain(d);
			if (type == typeof(string)) return d.IsString ? (string)d : d.ToJson();
			if (type.IsEnum) return Enum.ToObject(type, System.Convert.ToInt32(plain));
			return System.Convert.ChangeType(plain, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
