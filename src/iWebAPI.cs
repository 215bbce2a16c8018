/*
 * Web request contract: holds a base URL, initializes, reports readiness, and sends IWebMsg
 * requests with a result callback.
 */
using System;
using UnityEngine;

using WebService;

public interface IWebAPI
{
	string BaseURL { get; set; }
	bool Initialize(string baseURL);
	bool IsInitialized { get; }
	bool Request(IWebMsg msg, Action<CWebServiceResult> callback, params object[] paramList);
}
