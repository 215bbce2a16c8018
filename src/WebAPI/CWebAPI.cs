using System;
using GLib;
using WebService;

namespace WebAPI
{
	/// <summary>Told the name of the request that starts or ends, so a loading box can count them.</summary>
	public delegate void ConnectionAction(string scriptCalled);

	/// <summary>
	/// Sends IWebMsg requests to the game server through CWebService.
	/// </summary>
	public class CWebAPI : IWebAPI
	{
		public string BaseURL {
			get { return CWebService.BaseURL; }
			set { CWebService.BaseURL = value; }
		}

		public bool Initialize(string baseURL) {
			BaseURL = baseURL;
			return IsInitialized;
		}

		public bool IsInitialized {
			get { return !string.IsNullOrEmpty(BaseURL); }
		}

		public bool Request(IWebMsg msg, Action<CWebServiceResult> callback, params object[] paramList) {
			GUtJsSerializer serial = new GUtJsSerializer();
			if (!IsInitialized || !msg.Serialize(serial)) return false;
			CWebService.Request(msg.ActionUrl, msg.GUID, serial.Data, callback);
			return true;
		}
	}
}
