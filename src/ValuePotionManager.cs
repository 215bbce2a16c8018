/*
 * Turns JSON event messages into static C# events and offers a static facade whose calls, as
 * written, only write log lines or return fixed values. HandleNativeEvent parses a JSON string,
 * picks the event named by its handlerKey and raises it with fields read from the payload. The
 * component locates itself through FindObjectOfType or a GameObject named ValuePotionManager, and
 * the static getters read its Inspector-set client ids and keys through that lookup. Unity
 * lifecycle hooks map onto the static calls: Awake runs Initialize then OnStart, pausing runs
 * OnStop, resuming runs OnStart and quitting runs Destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class ValuePotionManager : MonoBehaviour
{
    public static readonly string SDK_TYPE = "Unity";
    public static readonly string SDK_VERSION = "1.0.15";

    //////////////////////////////////////////////////////////////////////
    //	Event Handlers.
    //////////////////////////////////////////////////////////////////////
    public delegate void ValuePotionCommonHandler(string placement);
    /// <summary>
    /// These handler shapes match the extra fields HandleNativeEvent reads per handlerKey: error
    /// text, URL, purchase details, or the reward list.
    /// </summary>
    public delegate void ValuePotionErrorHandler(string placement, string errorMessage);
    public delegate void ValuePotionOpenUrlHandler(string placement, string url);
    public delegate void ValuePotionPurchaseHandler(string placement, string name, string productId, int quantity, string campaignId, string contentId);
    public delegate void ValuePotionRewardsHandler(string placement, Dictionary<string, object>[] rewards);

    /// <summary>
    /// Static events are independent of any instance; a handler stays attached until removed, and
    /// HandleNativeEvent raises only events that have a subscriber.
    /// </summary>
    public static event ValuePotionCommonHandler OnCacheInterstitial;
    public static event ValuePotionErrorHandler OnFailToCacheInterstitial;
    public static event ValuePotionCommonHandler OnOpenInterstitial;
    public static event ValuePotionErrorHandler OnFailToOpenInterstitial;
    public static event ValuePotionCommonHandler OnCloseInterstitial;

    public static event ValuePotionOpenUrlHandler OnRequestOpenUrl;
    /// <summary>
    /// Raised with the name, productId, quantity, campaignId and contentId read from the payload.
    /// </summary>
    public static event ValuePotionPurchaseHandler OnRequestPurchase;
    public static event ValuePotionRewardsHandler OnRequestRewards;

    /// <summary>
    /// Raised for handlerKey OnCompleteConversion with only the placement.
    /// </summary>
    public static event ValuePotionCommonHandler OnCompleteConversion;

    //////////////////////////////////////////////////////////////////////
    //	Unity Life-Cycles.
    //////////////////////////////////////////////////////////////////////

    private static ValuePotionManager _instance;

    /// <summary>
    /// Public fields are serialized by Unity, so these come from the Inspector; they default to
    /// empty strings.
    /// </summary>
    public string iOS_ClientId = string.Empty;
    public string iOS_SecretKey = string.Empty;
    public string Android_ClientId = string.Empty;
    public string Android_SecretKey = string.Empty;

    /// <summary>
    /// OnStart runs here for the first start, and OnApplicationPause runs it again on every resume.
    /// </summary>
    void Awake() 
    {
        Debug.Log ("VP - Awake");

        Initialize();
        OnStart();
    }

    /// <summary>
    /// Calls the static Destroy, not Object.Destroy, so the component and its GameObject are not
    /// removed.
    /// </summary>
    void OnApplicationQuit() 
    {
        Debug.Log ("VP - OnApplicationQuit");

        Destroy();
    }

    void Start()
    {
        Debug.Log ("VP - Start");
    }

    void Update()
    {
    }

    /// <summary>
    /// pause true means the app went to the background, so OnStop runs; false means it returned, so
    /// OnStart runs.
    /// </summary>
    void OnApplicationPause(bool pause) 
    {
        if (pause) 
        {
            Debug.Log ("VP - BACKGROUND");
            OnStop();
        } 
        else 
        {
            Debug.Log ("VP - FOREGROUND");
            OnStart();
        }
    }

    public static ValuePotionManager instance
    {
        get
        {
            // Unity's bool conversion treats a destroyed component as false, so a destroyed cached
            // instance triggers a new search.
            if (!_instance)
            {
                _instance = FindInstance();
            }

            return _instance;
        }
    }

    private static ValuePotionManager FindInstance()
    {
        // Searches by type first, then falls back to the object named ValuePotionManager.
        ValuePotionManager instance = FindObjectOfType(typeof(ValuePotionManager)) as ValuePotionManager;
        if (!instance)
        {
            GameObject valuePotionObject = GameObject.Find("ValuePotionManager");
            
            if (valuePotionObject != null)
            {
                // GetComponent gives null if the named object has no ValuePotionManager, so
                // instance can still be null.
                instance = valuePotionObject.GetComponent<ValuePotionManager>();
            }
        }

        return instance;
    }

    public static string Get_iOS_ClientId()
    {
        // These getters dereference instance, so they throw NullReferenceException when no
        // ValuePotionManager can be found.
        return instance.iOS_ClientId;
    }
    
    public static string Get_iOS_SecretKey()
    {
        return instance.iOS_SecretKey;
    }
    
    public static string Get_Android_ClientId()
    {
        return instance.Android_ClientId;
    }

	public static string Get_iAndroid_SecretKey()
    {
        return instance.Android_SecretKey;
    }

    //////////////////////////////////////////////////////////////////////
    //	Public Interfaces.
    //////////////////////////////////////////////////////////////////////
    public static void Initialize()
    {
        // Only writes a log line; Awake calls it before OnStart.
        Debug.Log ("VP - Initialize");
    }

    public static void Destroy()
    {
        Debug.Log ("VP - Destroy");
    }

    public static void OnStart()
    {
        Debug.Log ("VP - OnStart");
    }

    public static void OnStop()
    {
        Debug.Log ("VP - OnStop");
    }

    public static void SetTest(bool isTest)
    {
        // Only logs; the flag is concatenated as True or False.
        Debug.Log ("VP - SetTest " + isTest);
    }

    public static void SetUserInfo(Dictionary<string, string> userInfo)
    {
        // Concatenating a Dictionary logs its type name, not its entries; SerializeDictionary
        // turns one into key=value text.
        Debug.Log ("VP - SetUserInfo " + userInfo);
    }

    public static void SetUserLevel(double level)
    {
        // Unlike SerializeDictionary for doubles, this concatenation formats the number in the
        // current culture.
        Debug.Log ("VP - SetUserLevel " + level);
    }

    public static void SetUserFriends(double friends)
    {
        Debug.Log ("VP - SetUserFriends " + friends);
    }

    public static void SetUserId(string userId)
    {
        Debug.Log ("VP - SetUserId " + userId);
    }

    public static void SetUserServerId(string serverId)
    {
        Debug.Log ("VP - SetUserServerId " + serverId);
    }

    public static void SetUserGender(string gender)
    {
        Debug.Log ("VP - SetUserGender " + gender);
    }

    public static void SetUserBirth(string birth)
    {
        Debug.Log ("VP - SetUserBirth " + birth);
    }

    public static bool HasCachedInterstitial(string placement)
    {
        Debug.Log ("VP - HasCachedInterstitial " + placement);

        bool hasCachedInterstitial = false;

        // Always false for any placement, since the value is never changed.
        return hasCachedInterstitial;
    }

    public static void CacheInterstitial(string placement)
	{
		// Only logs the placement; no event is raised here, so OnCacheInterstitial fires only
		// through HandleNativeEvent.
		Debug.Log ("VP - CacheInterstitial " + placement);
    }

    public static void OpenInterstitial(string placement)
	{
		// Only logs; OnOpenInterstitial and OnCloseInterstitial fire only through
		// HandleNativeEvent.
		Debug.Log ("VP - OpenInterstitial " + placement);
    }

    public static void TrackEvent(string eventName, double eventValue)
	{
		Debug.Log ("VP - TrackEvent " + eventName + ", " + eventValue);
    }

    public static void TrackEvent(string eventName, Dictionary<string, double> eventValues)
	{
		// Logs the dictionary's type name, not its values.
		Debug.Log ("VP - TrackEvent " + eventName + ", values " + eventValues);
    }

    public static void TrackPurchaseEvent(string eventName, double revenueAmount, string currency)
	{
        // Only writes a log line.
        Debug.Log ("VP - TrackPurchaseEvent " + eventName + ", " + revenueAmount + ", " + currency);
    }

    public static void TrackPurchaseEvent(string eventName, double revenueAmount, string currency, string orderId, string productId, string campaignId, string contentId)
	{
		Debug.Log ("VP - TrackPurchaseEvent " + eventName + ", " + revenueAmount + ", " + currency + ", " + productId + ", " + campaignId + ", " + contentId);
    }

	public static void SetPushEnable(bool enable)
	{
		// Only logs; IsPushEnabled does not read this flag.
		Debug.Log ("VP - SetPushEnable " + enable);
	}

	public static bool IsPushEnabled()
	{
		// Always true, whatever SetPushEnable was given.
		bool pushEnabled = true;

		return pushEnabled;
	}

	public static void RegisterPushToken(byte[] token)
	{
	}

	public static void ForwardPushInfo()
	{
	}

    public static void ShowToast(string message)
	{
		// Only writes a log line with the message.
		Debug.Log ("VP - ShowToast " + message);
    }

    public static void ShowNotification(int id, string title, string message, bool isPopup, double afterSeconds)
	{
		Debug.Log ("VP - ShowNotification " + id + ", " + title + ", " + message + ", " + isPopup);
    }

    //////////////////////////////////////////////////////////////////////
    //	Native Event Handlers.
    //////////////////////////////////////////////////////////////////////
    public void HandleNativeEvent(string json)
    {
        // The whole payload is parsed first, and handlerKey and placement must be present as
        // strings in every message before any branch is chosen.
        JsonData jsonData = JsonMapper.ToObject(json);
        string handlerKey = (string)jsonData["handlerKey"];
        string placement = (string)jsonData["placement"];

		// Logged before dispatch, so every message leaves this line even when no event fires.
		Debug.Log ("VP - " + handlerKey + " " + placement);

        // Branches are tested in order and at most one fires; an unknown handlerKey, or a known
        // one whose event has no subscriber, does nothing beyond the log line.
        if (handlerKey == "OnCacheInterstitial" && OnCacheInterstitial != null)
        {
            OnCacheInterstitial(placement);
        }
        else if (handlerKey == "OnFailToCacheInterstitial" && OnFailToCacheInterstitial != null)
        {
            // error is read only inside the two failure branches, so other messages need no error
            // field.
            string error = (string)jsonData["error"];
            OnFailToCacheInterstitial(placement, error);
        }
        else if (handlerKey == "OnOpenInterstitial" && OnOpenInterstitial != null)
        {
            OnOpenInterstitial(placement);
        }
        else if (handlerKey == "OnFailToOpenInterstitial" && OnFailToOpenInterstitial != null)
        {
            string error = (string)jsonData["error"];
            OnFailToOpenInterstitial(placement, error);
        }
        else if (handlerKey == "OnCloseInterstitial" && OnCloseInterstitial != null)
        {
            OnCloseInterstitial(placement);
        }
        else if (handlerKey == "OnRequestOpenUrl" && OnRequestOpenUrl != null)
        {
            string url = (string)jsonData["url"];
            OnRequestOpenUrl(placement, url);
        }
        else if (handlerKey == "OnRequestPurchase" && OnRequestPurchase != null)
        {
            string name = (string)jsonData["name"];
            string productId = (string)jsonData["productId"];
            // The int cast expects quantity stored as a JSON integer, such as 3 rather than 3.0.
            int quantity = (int)jsonData["quantity"];
            string campaignId = (string)jsonData["campaignId"];
            string contentId = (string)jsonData["contentId"];

            OnRequestPurchase(placement, name, productId, quantity, campaignId, contentId);
        }
        else if (handlerKey == "OnRequestRewards" && OnRequestRewards != null)
        {
            // One dictionary per element of rewards, keeping only name and quantity; e.g. rewards
            // [{"name":"gem","quantity":2},{"name":"gold","quantity":10}] gives two dictionaries,
            // the second holding "gold" and a boxed int 10, and any other fields are dropped.
            Dictionary<string, object>[] rewards = new Dictionary<string, object>[jsonData["rewards"].Count];
            for (int i = 0; i < jsonData["rewards"].Count; i++)
            {
                Dictionary<string, object> reward = new Dictionary<string, object>();
                reward.Add("name", (string)jsonData["rewards"][i]["name"]);
                reward.Add("quantity", (int)jsonData["rewards"][i]["quantity"]);

                rewards[i] = reward;
            }
            OnRequestRewards(placement, rewards);
        }
        else if (handlerKey == "OnCompleteConversion" && OnCompleteConversion != null)
        {
            OnCompleteConversion(placement);
        }
    }

    //////////////////////////////////////////////////////////////////////
	//
	// Utilities
	//
    //////////////////////////////////////////////////////////////////////
    public static string SerializeDictionary(Dictionary<string, string> dictionary)
    {
        // Builds URL-encoded key=value pairs joined by '&', not JSON; null or empty input returns
        // an empty string. Example: {"lv":"3","sv":"a&b"} gives "lv=3&sv=a%26b", in the
        // dictionary's enumeration order.
        string jsonData = string.Empty;

        if (dictionary != null && dictionary.Count > 0)
        {
            foreach (KeyValuePair<string, string> pair in dictionary)
            {
                // The first pair gets no leading '&'; every later pair is prefixed with one.
                if (jsonData.Length == 0)
                {
                    jsonData += WWW.EscapeURL(pair.Key) + '=' + WWW.EscapeURL(pair.Value);
                }
                else
                {
                    // Both key and value are escaped, so '&' or '=' inside them cannot split a
                    // pair.
                    jsonData += '&' + WWW.EscapeURL(pair.Key) + '=' + WWW.EscapeURL(pair.Value);
                }
                
            }
        }

        return jsonData;
    }

    /// <summary>
    /// Values are appended in the invariant culture, so the decimal separator is always a point.
    /// </summary>
    public static string SerializeDictionary(Dictionary<string, double> dictionary)
    {
        string jsonData = string.Empty;

        if (dictionary != null && dictionary.Count > 0)
        {
            foreach (KeyValuePair<string, double> pair in dictionary)
            {
                if (jsonData.Length == 0)
                {
                    // Only the key is escaped; the value is written as formatted, e.g.
                    // {"score":2.5} gives "score=2.5".
                    jsonData += WWW.EscapeURL(pair.Key) + '=' + pair.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    jsonData += '&' + WWW.EscapeURL(pair.Key) + '=' + pair.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                
            }
        }

        return jsonData;
    }
}
