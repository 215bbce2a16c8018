using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace WebProtocol
{
	/// <summary>
	/// Starts an HTTP request through the given CHttpImp type; onDone gets the finished request.
	/// GET sends the params as the query string; POST sends body, or else the params as a form.
	/// </summary>
	public static class CHttp
	{
		public static CHttpImp Request(Type impType, string url, Dictionary<string, object> param, string method, string name,
		                               bool useCookies, Action<CHttpImp> onDone, Dictionary<string, string> headers, byte[] body) {
			CHttpImp imp = (CHttpImp)Activator.CreateInstance(impType);
			imp.name = name;
			imp.useCookies = useCookies;
			imp.headers = headers != null ? new Dictionary<string, string>(headers) : new Dictionary<string, string>();
			string query = param != null && param.Count > 0 ? CWebCommon.BuildQueryString(param) : null;
			if (method == "GET") {
				imp.url = query == null ? url : url + (url.Contains("?") ? "&" : "?") + query;
			} else {
				imp.url = url;
				imp.body = body;
				if (body == null) {
					imp.body = Encoding.UTF8.GetBytes(query ?? string.Empty);
					imp.headers["Content-Type"] = "application/x-www-form-urlencoded";
				}
			}
			imp.Start(onDone);
			return imp;
		}
	}

	public abstract class CHttpImp
	{
		public string url;
		public string name;
		public bool useCookies;
		public Dictionary<string, string> headers;
		public byte[] body;

		public string respText;
		public string error;

		public abstract void Start(Action<CHttpImp> onDone);
	}

	/// <summary>The request made by the engine's WWW, waited on in a coroutine.</summary>
	public class CHttpImp_WWW : CHttpImp
	{
		public override void Start(Action<CHttpImp> onDone) {
			CDaemon<CHttpDaemon>.Instance.StartCoroutine(Run(onDone));
		}

		IEnumerator Run(Action<CHttpImp> onDone) {
			if (useCookies && CWebCommon.CookieHeader != null) headers["Cookie"] = CWebCommon.CookieHeader;
			WWW www = new WWW(url, body, headers);
			yield return www;

			if (useCookies) CWebCommon.StoreCookies(www.responseHeaders);
			respText = www.text;
			error = www.error;
			if (!string.IsNullOrEmpty(error)) Debug.LogWarning(name + ": " + url + " failed: " + error);
			if (onDone != null) onDone(this);
		}
	}

	/// <summary>Runs the request coroutines on an object that lives across scenes.</summary>
	public class CHttpDaemon : MonoBehaviour
	{
	}
}
