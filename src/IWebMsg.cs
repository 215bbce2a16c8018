/*
 * Web message contract: name, action URL, GUID, and serialization through GUtJsSerializer.
 */
using UnityEngine;

using GLib;

public interface IWebMsg 
{
	string MsgName { get; }
	string ActionUrl { get; }

	string GUID { get; set; }
	
	bool Serialize(GUtJsSerializer serial);
}
