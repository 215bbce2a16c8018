/*
 * Runs the game's login flow as a UIPageManager page. Show builds a panel, picks a login route
 * from UpdatePage.Instance.SpecificLogin, the saved login kind or the app's build flags, and
 * starts it through ProceedLogin, which first rebuilds taskMap and starts the animated loading
 * text. Each route posts to "login/login", through AuthByGame or pelvoNoAuthByCode, sets the
 * server time on success, and then QueryPlayerData routes the player response to OnPlayerEnter.
 * For an existing player, WorkAllTasks starts every request in taskMap, and OnTaskDone marks each
 * result; once none is Undefined, it either resets everything and offers a retry, or drops the map
 * and enters the main scene. Failures go through LoginErrorDialog, whose second button returns to
 * the start page through BackToStartPage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Game;

public class LoginPage : UIPageManager.UIPage
{
    UIPageManager manager;

    /// <summary>
    /// Created lazily by Show under the top page's panel and destroyed by Hide. PagePanel reads its
    /// UIPanel, so PagePanel throws a NullReferenceException before the first Show and after Hide.
    /// </summary>
    GameObject panel;
    /// <summary>
    /// Child of panel that holds this page's widgets. Show returns early while it still exists, so
    /// calling Show twice without Hide or FakeHiding builds nothing new and starts no second login.
    /// </summary>
    GameObject contents;
    UILabel loadingLabel;

    /// <summary>
    /// The 960x640 default is replaced by the screen size only in Android and iPhone builds, where
    /// CalculateWebViewRect is compiled in. In other builds webViewRect keeps its default value.
    /// </summary>
    Vector2 webViewSize = new Vector2(960, 640);
    /// <summary>
    /// The size equals the screen, so both offsets are (W - W) / 2 = 0. For example, on a 1280x720
    /// screen this is (0, 0, 1280, 720).
    /// </summary>
    Rect webViewRect;
    /// <summary>
    /// Destroyed together with the web view in DestroyWebView and set to null in CleanUp.
    /// </summary>
    GameObject webViewBG;
    WebViewObject webView;
    /// <summary>
    /// pelvoNoAuthByCode checks Application.platform against this list to choose between opening
    /// the auth URL in a web view with state "mobile" and tagging it "editor".
    /// </summary>
    ArrayList mobilePlatforms = new ArrayList()
    {
        RuntimePlatform.IPhonePlayer, RuntimePlatform.Android
    };

    #region static variables
    /// <summary>
    /// Fallback base for the web login when the login response has no "authURL".
    /// pelvoNo.Redirect_Uri is appended right after the trailing "redirect_uri=".
    /// </summary>
    string urlLogin = "https://oauth.login.example/login_webpage.html?client_id=YOUR_OAUTH_CLIENT_ID&response_type=code&redirect_uri=";
    /// <summary>
    /// Relogin endpoint used when the "login/pelvoNoUrl" response has no "url" entry.
    /// </summary>
    string urlRelogin = "https://oauth.login.example/login_relogin_json.html";
    #endregion

    /// <summary>
    /// Maps each response's ActionUrl to its Task. It is rebuilt by every ProceedLogin and set to
    /// null once all tasks succeed.
    /// </summary>
    Dictionary<string, Task> taskMap;

    public override string Name
    {
        get
        {
            return "LoginPage";
        }
    }

    public override UIPanel PagePanel
    {
        get
        {
            return panel.GetComponent<UIPanel>();
        }
    }

    /// <summary>
    /// Persisted in PlayerPrefs under "OnNetLoginKind" as the enum name, with "Undefined" as the
    /// default when nothing is stored. Enum.Parse throws ArgumentException if the stored text is
    /// not a LoginKind name.
    /// </summary>
    LoginKind UserLoginKind
    {
        get
        {
            LoginKind kind = (LoginKind)Enum.Parse(typeof(LoginKind), PlayerPrefs.GetString("OnNetLoginKind", LoginKind.Undefined.ToString()));
            return kind;
        }
        set
        {
            // Stores the member name, so LoginKind.Guest is saved as "Guest" and parsed back by
            // the getter.
            PlayerPrefs.SetString("OnNetLoginKind", value.ToString());
        }
    }

    void Awake()
    {
        // Awake runs before the page is shown, so webViewRect is ready before OpenUrl_WebView can
        // use it.
        CalculateWebViewRect();
    }

    /// <summary>
    /// Because of the Conditional attributes, calls to this method are compiled only when
    /// UNITY_ANDROID or UNITY_IPHONE is defined. In any other build the call in Awake is removed.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_ANDROID")]
    [System.Diagnostics.Conditional("UNITY_IPHONE")]
    void CalculateWebViewRect()
    {
        webViewSize = new Vector2(Screen.width, Screen.height);
        webViewRect = new Rect((Screen.width - webViewSize.x) / 2f, (Screen.height - webViewSize.y) / 2f, webViewSize.x, webViewSize.y);
    }

    // Use this for initialization
    void Start()
    {
        // While this is true, message errors reach callbacks such as OnPlayerEnter and OnTaskDone.
        // It is set back to false after every task succeeds and in OnDestroy.
        Game.GameApp.Instance.MsgHandler.HandleErrorByCallback = true;

        // Credentials are chosen by global or local build, then by platform. On any platform other
        // than iPhone or Android both stay String.Empty and are still passed to Initialize.
        String appID = String.Empty, secretKey = String.Empty;
        if (Game.GameApp.Instance.IsGlobal == true)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                appID = "TAPJOY_APP_ID_GLOBAL_IOS";
                secretKey = "TAPJOY_SECRET_KEY_GLOBAL_IOS";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                appID = "TAPJOY_APP_ID_GLOBAL_ANDROID";
                secretKey = "TAPJOY_SECRET_KEY_GLOBAL_ANDROID";
            }
        }
        else
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                appID = "TAPJOY_APP_ID_LOCAL_IOS";
                secretKey = "TAPJOY_SECRET_KEY_LOCAL_IOS";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                appID = "TAPJOY_APP_ID_LOCAL_ANDROID";
                secretKey = "TAPJOY_SECRET_KEY_LOCAL_ANDROID";
            }
        }

        ITapjoyAD.Initialize(appID, secretKey);
    }

    void OnDestroy()
    {
        // Both GameApp.Instance and its MsgHandler are checked before the flag is reset, because
        // either may be null when this object is destroyed.
        if (Game.GameApp.Instance != null && Game.GameApp.Instance.MsgHandler != null)
        {
            Game.GameApp.Instance.MsgHandler.HandleErrorByCallback = false;
        }

        MRelease.ClearAllObjectPoint(this);
    }

    public override void Show(UIPageManager.UIPage topPage)
    {
        // A non-null contents means the page is already built and a login is already under way.
        if (contents != null)
        {
            return;
        }

        // The panel is kept by FakeHiding, which destroys only contents, so a later Show reuses
        // it. Only Hide destroys it.
        if (panel == null)
        {
            panel = NGUITools.AddChild(topPage.PagePanel.gameObject);
            panel.name = "LoginPagePanel";
            panel.AddComponent<UIPanel>();
        }

        contents = NGUITools.AddChild(panel);
        contents.name = "LoginPagePanelContents";
        contents.transform.localPosition = Vector3.zero;

        // This must run before any ProceedLogin, because ShowLoadingText reads loadingLabel.
        SetupUIWidget();

        // An explicit SpecificLogin wins. Otherwise, on IsOnNet builds the saved kind chooses
        // Guest or FB or opens the choice dialog, and then the UC and Baidu flags are checked
        // before falling back to pelvoNoLogin. For example, with SpecificLogin Undefined, IsOnNet
        // true and "OnNetLoginKind" set to "FB", FBLogin runs without the dialog.
        switch (UpdatePage.Instance.SpecificLogin)
        {
            case LoginKind.Inner:
                ProceedLogin(InnerLogin);
                break;
            case LoginKind.Guest:
                ProceedLogin(GuestLogin);
                break;
            case LoginKind.FB:
                ProceedLogin(FBLogin);
                break;
            default:
                if (Game.GameApp.Instance.IsOnNet)
                {
                    switch (UserLoginKind)
                    {
                        case LoginKind.Guest:
                            ProceedLogin(GuestLogin);
                            break;
                        case LoginKind.FB:
                            ProceedLogin(FBLogin);
                            break;
                        default:
                            // Any other saved kind, including Undefined, opens the choice dialog.
                            // The choice is only saved after a successful Guest or FB
                            // authentication.
                            AskLoginKind();
                            break;
                    }
                }
                else if (Game.GameApp.Instance.IsUC)
                {
                    ProceedLogin(UCLogin);
                }
                else if (Game.GameApp.Instance.IsBaidu)
                {
                    ProceedLogin(BaiduLogin);
                }
                else
                {
                    ProceedLogin(pelvoNoLogin);
                }
                break;
        }
    }

    public override void Hide()
    {
        // DestroyImmediate removes the panel and its contents child at once, and CleanUp then
        // clears the references so the next Show rebuilds everything.
        DestroyWebView();

        if (panel != null)
        {
            GameObject.DestroyImmediate(panel);
        }
        CleanUp();
    }

    public override void Initialize(UIPageManager manager)
    {
        this.manager = manager;
    }

    void CleanUp()
    {
        panel = null;
        contents = null;
        webViewBG = null;
    }

    /// <summary>
    /// Removes the web view and the page contents but keeps panel. Unity's null check treats the
    /// destroyed contents as null, so a later Show builds fresh contents under the same panel.
    /// </summary>
    void FakeHiding()
    {
        DestroyWebView();
        GameObject.Destroy(contents);
    }

    void SetupUIWidget()
    {
        // Loading Label
        GameObject bottomLeft = NGUITools.AddChild(contents);
        bottomLeft.name = "BottomLeft";
        UIAnchor anchor = bottomLeft.AddComponent<UIAnchor>();
        // Anchored bottom-left, offset inward by 8% of the width and 5% of the height.
        anchor.side = UIAnchor.Side.BottomLeft;
        anchor.relativeOffset = new Vector2(0.08f, 0.05f);

        loadingLabel = NGUITools.AddChild(bottomLeft, Resources.Load("UILocal/Prefabs/SimpleLabel") as GameObject).GetComponent<UILabel>();
        loadingLabel.transform.localScale = new Vector3(26f, 26f, 1f);
        loadingLabel.pivot = UIWidget.Pivot.Left;
        loadingLabel.transform.localPosition = new Vector3(0f, 0f, -1f);
        // The label starts inactive, and only ShowLoadingText turns it on or off.
        NGUITools.SetActive(loadingLabel.gameObject, false);
    }

    /// <summary>
    /// The activeSelf checks make repeated calls harmless: the coroutine starts once when shown and
    /// stops once when hidden. It is started by name because StopCoroutine with a string stops only
    /// coroutines that were started with the string overload.
    /// </summary>
    void ShowLoadingText(bool show)
    {
        if (show)
        {
            if (!loadingLabel.gameObject.activeSelf)
            {
                NGUITools.SetActive(loadingLabel.gameObject, true);
                StartCoroutine("StartLoadingLabel");
            }
        }
        else
        {
            if (loadingLabel.gameObject.activeSelf)
            {
                NGUITools.SetActive(loadingLabel.gameObject, false);
                StopCoroutine("StartLoadingLabel");
            }
        }
    }

    /// <summary>
    /// Appends count % 4 dots every 0.3 s, so the cycle of 0, 1, 2 and 3 dots takes 1.2 s. For
    /// example, count 6 gives 6 % 4 = 2, which shows the text followed by "..".
    /// </summary>
    IEnumerator StartLoadingLabel()
    {
        string text = CommonData.Instance.TranslatedLocalString(13);
        string dots = "....";

        int count = 0;
        // Loops until StopCoroutine is called or the object is disabled or destroyed.
        while (true)
        {
            loadingLabel.text = text;

            if (count % 4 > 0)
            {
                loadingLabel.text += dots.Substring(0, count % 4);
            }

            count++;
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Every attempt, including retries from error dialogs, gets a fresh taskMap with all statuses
    /// Undefined before the login function runs.
    /// </summary>
    void ProceedLogin(Action loginFunction)
    {
        // to check comment tasks' status after query player data complete 
        SetupTasks();
        ShowLoadingText(true);
        loginFunction();
    }

    void pelvoNoLogin()
    {
        // Cookies are cleared before each pelvoNo attempt so the web calls start without an
        // earlier session.
        CWebCommon.ClearCookies();

        // With a saved key, the server is first asked for a relogin code. Its result is passed to
        // pelvoNoAuthByCode whether or not the key was valid, and an empty code there leads to
        // the web login.
        if (!string.IsNullOrEmpty(pelvoNo.Key))
        {
            pelvoNoAuthByKey(pelvoNo.Key, (ok, code, msg) =>
                {
                    Debug.Log(string.Format("pelvoNoRelogin:{0}, {1}", ok, msg));
                    pelvoNoAuthByCode(code);
                });
        }
        else
        {
            pelvoNoAuthByCode(string.Empty);
        }
    }

    /// <summary>
    /// Works in two steps: "login/pelvoNoUrl" returns a URL and parameters, then a GET to that URL,
    /// sent with those parameters plus the key, returns valid, code and msg. If the first step
    /// errors, callback gets (false, empty, "failed to get url"). If the version check fails,
    /// callback is not called and the update dialog is shown instead.
    /// </summary>
    void pelvoNoAuthByKey(string key, Action<bool, string, string> callback)
    {
        UpdatePage.Instance.ShowLoadingBox("login/pelvoNoUrl");

        var dto = new { };
        WebService.CWebService.Request("login/pelvoNoUrl", Guid.NewGuid().ToString(), dto, (result) =>
            {
                UpdatePage.Instance.RemoveLoadingBox("login/pelvoNoUrl");

                if (!result.IsError)
                {
                    if (CheckVersion(result))
                    {
                        var map = result.jsonValue.GetMap();
                        // The "url" entry is taken out of the map so that the remaining entries
                        // plus "key" become the GET parameters.
                        string url = map.ContainsKey("url") ? (map["url"] as string) : urlRelogin;
                        map.Remove("url");
                        map.Add("key", key);

                        UpdatePage.Instance.ShowLoadingBox("login/relogin");

                        WebProtocol.CHttp.Request(typeof(WebProtocol.CHttpImp_WWW), url, map, "GET", "isbr", true,
                            (WebProtocol.CHttpImp resp) =>
                            {
                                UpdatePage.Instance.RemoveLoadingBox("login/relogin");

                                // Wrapping the raw response in CWebServiceResult gives the same
                                // IsError and JSON access used for service calls.
                                var rslt = new WebService.CWebServiceResult(resp.respText, resp.error, null);

                                // These defaults are what callback receives on a transport error:
                                // valid false, and code and msg empty. pelvoNoAuthByCode then goes
                                // to the web login.
                                var valid = false;
                                var code = string.Empty;
                                var msg = string.Empty;
                                if (!rslt.IsError)
                                {
                                    valid = rslt.jsonValue.Get<bool>("valid");
                                    code = rslt.jsonValue.Get<string>("code", string.Empty);
                                    msg = rslt.jsonValue.Get<string>("msg", string.Empty);
                                }

                                callback(valid, code, msg);
                            }, null, null);
                    }
                    else
                    {
                        HandleVersionUpdate();
                    }
                }
                else
                {
                    callback(false, string.Empty, "failed to get url");
                }
            });
    }

    /// <summary>
    /// A true "result" stores the uid and key, sets server time and queries the player. A false one
    /// builds the auth URL, and on mobile opens it in a web view, whose completion passes a new
    /// code back into this method.
    /// </summary>
    void pelvoNoAuthByCode(string code)
    {
        // resetting Password in Login
        if (string.IsNullOrEmpty(pelvoNo.Password))
        {
            // Generated once as 32 hex characters (Guid format "N") when none is stored, then
            // reused on later attempts.
            pelvoNo.Password = Guid.NewGuid().ToString("N");
        }

        UpdatePage.Instance.ShowLoadingBox("login/login");

        // The login kind is passed as the literal 2 here, where AuthByGame casts a LoginKind.
        var dto = new AuthReqData(2, pelvoNo.Username, pelvoNo.Password, code);
        WebService.CWebService.Request("login/login", Guid.NewGuid().ToString(), dto, (result) =>
        {
            UpdatePage.Instance.RemoveLoadingBox("login/login");

            // Checks run in this order: transport error, version, frozen account, and only then
            // the "result" field.
            if (result.IsError)
            {
                // network error, back to login page
                LoginErrorDialog(ErrorKind.Network, pelvoNoLogin, BackToStartPage);
            }
            else if (!CheckVersion(result))
            {
                HandleVersionUpdate();
            }
            else if (IsFreezed(result))
            {
                HandleFreezedUser();
            }
            else
            {
                if ((result.jsonValue.Get<bool>("result")))
                {
                    string uid = result.jsonValue.Get<string>("pelvono_uid");
                    string key = result.jsonValue.Get<string>("pelvono_key");

                    // UID and Key are saved so the next pelvoNoLogin first tries a relogin with
                    // this key.
                    pelvoNo.Username = uid + "@login.example";
                    pelvoNo.UID = uid;
                    pelvoNo.Key = key;
                    pelvoNo.BindType = result.jsonValue.Get<bool>("isbind") ? pelvoNo.BindState.BOUND : pelvoNo.BindState.NOT_BOUND;

                    var now = result.jsonValue.Get<string>("now");
                    var utcOffset = result.jsonValue.Get<int>("utcOffset");
                    SetupServerTime(now, utcOffset);

                    QueryPlayerData();
                }
                else
                {
                    // Uses "authURL" from the response if present, otherwise urlLogin plus
                    // pelvoNo.Redirect_Uri.
                    string url = result.jsonValue.Get<string>("authURL", urlLogin + pelvoNo.Redirect_Uri);

                    var map = new Dictionary<string, object>();
                    map["username"] = pelvoNo.Username;
                    map["password"] = pelvoNo.Password;

                    if (mobilePlatforms.Contains(Application.platform))
                    {
                        map["state"] = "mobile";

                        // Username, password and state are appended after "&", so the base URL
                        // must already contain a query string, as urlLogin does.
                        url = url + "&" + CWebCommon.BuildQueryString(map);

                        OpenUrl_WebView(url);
                    }
                    else
                    {
                        map["state"] = "editor";

                        url = url + "&" + CWebCommon.BuildQueryString(map);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Compiled only when UNITY_EDITOR is defined. It opens the URL in the system browser and shows
    /// a dialog whose button pastes the clipboard through TextEditor.Paste and sends that text as
    /// the code.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    void OpenUrl_Browser(string authURL)
    {
        string infoMsg = "請在瀏覽器中進行n登入iSGame，\n\n將會取得一段Code複製起來，\n\n並於下方點擊\"登入\"進行遊戲。";

        UpdatePage.Instance.ShowDialog("警告", infoMsg, "登入", () =>
            {
                TextEditor te = new TextEditor();
                te.Paste();
                pelvoNoAuthByCode(te.content.text);
            }, UIWidget.Pivot.TopLeft);

        // The dialog is shown before the browser opens, so it is already waiting when the user
        // comes back.
        Application.OpenURL(authURL);
    }

    [System.Diagnostics.Conditional("UNITY_IPHONE")]
    [System.Diagnostics.Conditional("UNITY_ANDROID")]
    void OpenUrl_WebView(string authURL)
    {
        // Any earlier web view is removed first, so only one exists at a time.
        DestroyWebView();

        // When offline, the retry button calls this method again with the same URL.
        if (!CWebCommon.IsConnectedToInternet)
        {
            LoginErrorDialog(ErrorKind.Network, () =>
            {
                OpenUrl_WebView(authURL);
            }, BackToStartPage);
        }
        else
        {
            // The completion callback sends the received code to pelvoNoAuthByCode and then
            // destroys the web view.
            webView = WebViewObject.OpenWebView(webViewRect, authURL, (code) =>
            {
                pelvoNoAuthByCode(code);
                DestroyWebView();
            });

            // The view starts hidden, and the FinishLoading handler decides when to show it.
            webView.SetVisibility(false);
            webView.EnableCloseButton(false);

            webView.eventHandler += (e, s) =>
            {
                if (e == WebViewObject.webEvent.StartLoading)
                {
                    if ((new System.Uri(s)).Host == "www.login.example")
                    {
                        webView.LoadURL(authURL);
                    }
                }
                else if (e == WebViewObject.webEvent.FinishLoading)
                {
                    Uri callbackOrigin = new System.Uri(s);
                    Uri redirectionOrigin = new System.Uri(CWebCommon.GetUrlQueryValue(authURL, "redirect_uri"));

                    // The view is visible only while the loaded page's host differs from
                    // redirect_uri's host. For example, with a redirect host A, a page on host B
                    // is shown and a page on host A is hidden.
                    bool isInAuthProgress = callbackOrigin.Host != redirectionOrigin.Host;

                    webView.SetVisibility(isInAuthProgress);
                    webView.EnableCloseButton(false);
                }
                else if (e == WebViewObject.webEvent.ConntectionError)
                {
                    // The retry restarts the whole route chosen by SpecificLogin, with
                    // pelvoNoLogin for any kind other than Inner or Guest, and destroys this view
                    // first.
                    LoginErrorDialog(ErrorKind.Network, () =>
                    {
                        DestroyWebView();

                        if (UpdatePage.Instance.SpecificLogin == LoginKind.Inner)
                        {
                            ProceedLogin(InnerLogin);
                        }
                        else if (UpdatePage.Instance.SpecificLogin == LoginKind.Guest)
                        {
                            ProceedLogin(GuestLogin);
                        }
                        else
                        {
                            ProceedLogin(pelvoNoLogin);
                        }
                    }, BackToStartPage);
                }
                else if (e == WebViewObject.webEvent.CloseWebView)
                {
                    BackToStartPage();
                }
            };
        }
    }

    /// <summary>
    /// Compiled only when UNITY_ANDROID is defined. It adds a UIKeyListener for Escape to the web
    /// view object and calls callback on the "click" event; the listener goes away when that object
    /// is destroyed.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_ANDROID")]
    void EscapeWebViewTo(Action callback)
    {
        // Press Android Back-Btn to escape
        UIKeyListener esc = webView.gameObject.AddComponent<UIKeyListener>();
        esc.keyCode = KeyCode.Escape;
        esc.callback = (ev) =>
        {
            if (ev == "click")
            {
                callback();
            }
        };
    }

    /// <summary>
    /// The null checks and resets make repeated calls no-ops. Destroy takes effect at the end of
    /// the frame, but the fields are cleared immediately.
    /// </summary>
    void DestroyWebView()
    {
        if (webView != null)
        {
            GameObject.Destroy(webView.gameObject);
            webView = null;
        }

        if (webViewBG != null)
        {
            GameObject.Destroy(webViewBG);
            webViewBG = null;
        }
    }

    /// <summary>
    /// Starts 0.3 s alpha tweens on both webView and webViewBG, so both must be non-null. Fade-in
    /// tweens remove themselves when done, and fade-out tweens also call DestroyWebView.
    /// </summary>
    void TweenWebView(bool fadeIn)
    {
        if (fadeIn)
        {
            UITweener.OnFinished onFinishedFadeIn = (tween) =>
            {
                UnityEngine.Object.Destroy(tween);
            };

            TweenAlpha ta = TweenAlpha.Begin(webView.gameObject, 0.3f, 1);
            ta.from = 0;
            ta.onFinished = onFinishedFadeIn;

            ta = TweenAlpha.Begin(webViewBG, 0.3f, 1);
            ta.from = 0;
            ta.onFinished = onFinishedFadeIn;
        }
        else
        {
            UITweener.OnFinished onFinishedFadeOut = (tween) =>
            {
                UnityEngine.Object.Destroy(tween);
                DestroyWebView();
            };

            TweenAlpha ta = TweenAlpha.Begin(webView.gameObject, 0.3f, 0);
            ta.from = 1;
            ta.onFinished = onFinishedFadeOut;

            ta = TweenAlpha.Begin(webViewBG, 0.3f, 0);
            ta.from = 1;
            ta.onFinished = onFinishedFadeOut;
        }
    }

    /// <summary>
    /// Reads the "Username_Dev" and "Password_Dev" credentials, which are empty if unset. A refusal
    /// shows a one-button dialog back to the start page, and a connection failure offers a retry.
    /// </summary>
    void InnerLogin()
    {
        CWebCommon.ClearCookies();

        var username = PlayerPrefs.GetString("Username_Dev");
        var password = PlayerPrefs.GetString("Password_Dev");
        AuthByGame(username, password, string.Empty, LoginKind.Inner,
            (result, msg) =>
            {
                if (result == AuthKind.Authed)
                {
                    QueryPlayerData();
                }
                else if (result == AuthKind.Refused)
                {
                    LoginErrorDialog(ErrorKind.InnerAuth, BackToStartPage);
                }
                else // AuthKind.ConnFailed
                {
                    LoginErrorDialog(ErrorKind.Network, InnerLogin, BackToStartPage);
                }
            });
    }

    /// <summary>
    /// Creates the guest username once as 32 hex characters and stores it, so the same device
    /// reuses the same guest account. The password comes from "Password_Guest", defaults to empty
    /// and is not written here.
    /// </summary>
    void GuestLogin()
    {
        CWebCommon.ClearCookies();

        var username = PlayerPrefs.GetString("Username_Guest");
        if (string.IsNullOrEmpty(username))
        {
            username = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString("Username_Guest", username);
        }

        var password = PlayerPrefs.GetString("Password_Guest", string.Empty);
        AuthByGame(username, password, string.Empty, LoginKind.Guest,
            (result, msg) =>
            {
                if (result == AuthKind.Authed)
                {
                    // The kind is saved only while it is Undefined, so an earlier saved choice is
                    // kept.
                    if (Game.GameApp.Instance.IsOnNet && UserLoginKind == LoginKind.Undefined)
                    {
                        UserLoginKind = LoginKind.Guest;
                    }

                    QueryPlayerData();
                }
                else if (result == AuthKind.ConnFailed)
                {
                    LoginErrorDialog(ErrorKind.Network, GuestLogin, BackToStartPage);
                }
                else // AuthKind.Refused
                {
                    LoginErrorDialog(ErrorKind.Common, GuestLogin, BackToStartPage);
                }
            });
    }

    /// <summary>
    /// callback is called on a transport error (ConnFailed) or after the version and frozen checks
    /// pass (Authed or Refused). If either check fails, its dialog is shown and callback is not
    /// called. On success, the server time is set before callback runs, so QueryPlayerData runs
    /// after it.
    /// </summary>
    void AuthByGame(string username, string password, string userData, LoginKind kind, Action<AuthKind, string> callback)
    {
        UpdatePage.Instance.ShowLoadingBox("login/login");

        var dto = new AuthReqData((int)kind, username, password, userData);
        WebService.CWebService.Request("login/login", Guid.NewGuid().ToString(), dto, (result) =>
            {
                UpdatePage.Instance.RemoveLoadingBox("login/login");

                if (result.IsError)
                {
                    Debug.LogError("AuthByGame Error: " + result.Error);
                    callback(AuthKind.ConnFailed, result.Error);
                }
                else if (!CheckVersion(result))
                {
                    HandleVersionUpdate();
                }
                else if (IsFreezed(result))
                {
                    HandleFreezedUser();
                }
                else
                {
                    // A missing "result" field counts as false, so it is reported as Refused.
                    var ok = result.jsonValue.Get<bool>("result", false);
                    var msg = result.jsonValue.Get<string>("msg", string.Empty);
                    if (ok)
                    {
                        var now = result.jsonValue.Get<string>("now");
                        var utcOffset = result.jsonValue.Get<int>("utcOffset");
                        SetupServerTime(now, utcOffset);
                    }
                    else
                    {
                        Debug.LogError("AuthByGame Error: " + msg);
                    }

                    callback(ok ? AuthKind.Authed : AuthKind.Refused, msg);
                }
            });
    }

    /// <summary>
    /// The offset is in whole hours, so utcOffset 8 becomes a TimeSpan of 08:00. If parsing fails,
    /// the error is logged and Initialize still receives the default value that TryParse leaves in
    /// time.
    /// </summary>
    void SetupServerTime(string time_string, int offset)
    {
        DateTimeOffset time;
        if (!DateTimeOffset.TryParse(time_string, out time))
        {
            Debug.LogError("Failed to parse server time!!!! " + time_string);
        }

        var timeOffset = TimeSpan.FromHours(offset);

        ServerTime.Initialize(time, timeOffset);
        Debug.Log("Server Now : " + ServerTime.Now);
        Debug.Log("Client Now : " + ClientTime.Now);
    }

    /// <summary>
    /// The first dialog offers FB and guest login. Choosing guest opens a second dialog whose left
    /// button proceeds as guest and whose right button switches to FB.
    /// </summary>
    void AskLoginKind()
    {
        string titleString = CommonData.Instance.TranslatedString(5002201); //選擇登錄方式
        string fbLoginString = CommonData.Instance.TranslatedString(5002202); //Facebook登入
        string guestLoginString = CommonData.Instance.TranslatedString(5002203); //經典登入

        SelectLoginDialog.Show(contents, titleString, fbLoginString, () =>
            {
                ProceedLogin(FBLogin);
            }, guestLoginString, () =>
            {
                string messageBoxTitle = CommonData.Instance.TranslatedString(5000031); //續航變更
                string messageBoxMessage = CommonData.Instance.TranslatedString(5002205); //first infomation of change!!! (should say classisc login can't keep with account data

                string buttonLeftMessage = CommonData.Instance.TranslatedString(5002203); //經典登入  first btn string
                string buttonRightMessage = CommonData.Instance.TranslatedString(5002204); //Facebook登入  second btn string

                var dialog = UpdatePage.Instance.ShowDialog(messageBoxTitle, messageBoxMessage, buttonLeftMessage, () =>
                    {
                        ProceedLogin(GuestLogin);
                    }, buttonRightMessage, () =>
                    {
                        ProceedLogin(FBLogin);
                    }, UIWidget.Pivot.TopLeft);

                //forced :S   need#NGUI offset change#1
                Vector3 localPosVec = dialog.infomationLabel.transform.localPosition;
                localPosVec.y = 71f;
                dialog.infomationLabel.transform.localPosition = localPosVec;
            });
    }

    /// <summary>
    /// When FB.IsLoggedIn is false, FB.Login is called with a scope built from the email and
    /// publish_actions flags. The callback checks FB.IsLoggedIn again instead of the result, and
    /// offers a retry through FBLogin if it is still false.
    /// </summary>
    void FBLogin()
    {
        Debug.Log("LoginPage_FBLogin FB.IsLoggedIn : " + FB.IsLoggedIn);
        if (!FB.IsLoggedIn)
        {
            string scope = FBEx.GetScope(FBEx.Permissions.email | FBEx.Permissions.publish_actions);
            Debug.Log("FB scope : " + scope);

            FB.Login(scope, (result) =>
                {
                    if (FB.IsLoggedIn)
                    {
                        _FBLogin(FB.UserId, FB.AccessToken);
                    }
                    else
                    {
                        Debug.LogError("FBLogin Error: " + result.Error);
                        LoginErrorDialog(ErrorKind.Common, FBLogin, BackToStartPage);
                    }
                });
        }
        else
        {
            _FBLogin(FB.UserId, FB.AccessToken);
        }
    }

    /// <summary>
    /// Continues only when both userId and accessToken are non-empty, otherwise it returns with no
    /// request and no dialog. The token is sent as userData with an empty password.
    /// </summary>
    void _FBLogin(string userId, string accessToken)
    {
        if (!string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(accessToken))
        {
            CWebCommon.ClearCookies();

            AuthByGame(userId, string.Empty, accessToken, LoginKind.FB, (result, msg) =>
            {
                if (result == AuthKind.Authed)
                {
                    if (Game.GameApp.Instance.IsOnNet && UserLoginKind == LoginKind.Undefined)
                    {
                        UserLoginKind = LoginKind.FB;
                    }

                    QueryPlayerData();
                }
                else if (result == AuthKind.ConnFailed)
                {
                    LoginErrorDialog(ErrorKind.Network, FBLogin, BackToStartPage);
                }
                else // AuthKind.Refused
                {
                    LoginErrorDialog(ErrorKind.Common, FBLogin, BackToStartPage);
                }
            });
        }
    }

    /// <summary>
    /// url to UC SDK site to Login
    /// </summary>
    void UCLogin()
    {
        // The handlers are assigned with "=", not "+=", so each retry replaces them instead of
        // adding more.
        CDaemon<UCMediator>.Instance.Login();
        CDaemon<UCMediator>.Instance.OnUCLoginSucceed = _UCLogin;
        CDaemon<UCMediator>.Instance.OnUCLoginFail = _UCLoginFail;
    }

    /// <summary>
    /// The mediator's mode is sent as the username and the session id as userData. An empty sid
    /// starts UCLogin again.
    /// </summary>
    void _UCLogin(string sSid)
    {
        if (!string.IsNullOrEmpty(sSid))
        {
            Debug.Log("UC Sid received");

            CWebCommon.ClearCookies();
            AuthByGame(CDaemon<UCMediator>.Instance.mode, string.Empty, sSid, LoginKind.UC, (result, msg) =>
            {
                if (result == AuthKind.Authed)
                {
                    QueryPlayerData();
                }
                else if (result == AuthKind.ConnFailed)
                {
                    LoginErrorDialog(ErrorKind.Network, UCLogin, BackToStartPage);
                }
                else // AuthKind.Refused
                {
                    LoginErrorDialog(ErrorKind.Common, UCLogin, BackToStartPage);
                }
            });
        }
        else
        {
            UCLogin();
        }
    }

    void _UCLoginFail(string msg)
    {
        // An empty message returns straight to the start page. Otherwise the message is shown in a
        // one-button dialog that also returns there.
        if (string.IsNullOrEmpty(msg))
        {
            BackToStartPage();
        }
        else
        {
            string msgTitle = CommonData.Instance.TranslatedString(5000031);
            string msgOk = CommonData.Instance.TranslatedString(5002113);
            UpdatePage.Instance.ShowDialog(msgTitle, msg, msgOk, BackToStartPage, UIWidget.Pivot.TopLeft);
        }
    }

    /// <summary>
    /// Each attempt initializes the mediator, calls Login and reassigns the handlers. A login
    /// change goes to GameApp.BackToLogin.
    /// </summary>
    void BaiduLogin()
    {
        CDaemon<BDMediator>.Instance.Initialize();
        CDaemon<BDMediator>.Instance.Login();
        CDaemon<BDMediator>.Instance.OnBDLoginSucceed = _OnBDLogin;
        CDaemon<BDMediator>.Instance.OnBDLoginFail = _OnBDLoginFail;
        CDaemon<BDMediator>.Instance.OnBDLoginChange = Game.GameApp.Instance.BackToLogin;
        Debug.Log("BaiduLogin Initialize");
    }

    void _OnBDLogin(string sSid)
    {
        Debug.Log("Login Page._OnBDLogin");
        // Same flow as _UCLogin: the mode is sent as the username and the sid as userData, and an
        // empty sid restarts BaiduLogin.
        if (!string.IsNullOrEmpty(sSid))
        {
            Debug.Log("Login Page._OnBDLogin : BD login msg received");
            CWebCommon.ClearCookies();
            AuthByGame(CDaemon<BDMediator>.Instance.mode, string.Empty, sSid, LoginKind.Baidu, (result, msg) =>
            {
                Debug.Log("Login Page._OnBDLogin : BD login result = " + result.ToString());
                if (result == AuthKind.Authed)
                {
                    QueryPlayerData();
                }
                else if (result == AuthKind.ConnFailed)
                {
                    LoginErrorDialog(ErrorKind.Network, BaiduLogin, BackToStartPage);
                }
                else // AuthKind.Refused
                {
                    LoginErrorDialog(ErrorKind.Common, BaiduLogin, BackToStartPage);
                }
            });
        }
        else
        {
            BaiduLogin();
        }
    }

    void _OnBDLoginFail(string msg)
    {
        Debug.Log("Login Page._OnBDLoginFail");

        // An empty message returns to the start page, and any other message offers a retry of
        // BaiduLogin.
        if (string.IsNullOrEmpty(msg))
        {
            Debug.Log("Login Page._OnBDLoginFail : cancel");
            BackToStartPage();
        }
        else
        {
            Debug.Log("Login Page._OnBDLoginFail : someerror");
            LoginErrorDialog(ErrorKind.Common, BaiduLogin, BackToStartPage);
        }
    }

    void OnPlayerEnter(WebMsg _msg)
    {
        Debug.Log("Player Enter");

        // The "as" cast yields null for any other message type, and the ErrorCode read below would
        // then throw.
        Game.GetPlayerMsg msg = _msg as Game.GetPlayerMsg;
        if (msg.ErrorCode != ErrorCode.OK)
        {
            switch (msg.ErrorCode)
            {
                case ErrorCode.Network:
                    LoginErrorDialog(ErrorKind.Network, QueryPlayerData, BackToStartPage);
                    break;
                case ErrorCode.Version:
                    HandleVersionUpdate();
                    break;
                case ErrorCode.Session:
                    // Session and other errors pass a translated string, so they use the object
                    // path of LoginErrorDialog.
                    LoginErrorDialog(CommonData.Instance.TranslatedString(5000073), BackToStartPage);
                    break;
                default:
                    LoginErrorDialog(CommonData.Instance.TranslatedString(5000075), BackToStartPage);
                    break;
            }
        }
        else if (!msg.m_Exists)
        {
            // For a new player, the training start step is recorded unless the "SkipTraining" flag
            // is set, and then the name input page is pushed.
            if (!Game.GameApp.Instance.CheckFlag("SkipTraining"))
            {
                UpdatePage.Instance.StepRecord = CourseManager.StartStep;
            }

            UpdatePage.Instance.PageManager.PushPage("UIPlayerNameInput");
        }
        else
        {
            ITapjoyAD.SetUserID(Game.GameApp.Instance.SelfData.AccountID);

            // UC login role element
            if (Game.GameApp.Instance.IsUC)
            {
                JSONObject data = new JSONObject();
                data.AddField("roldId", Game.GameApp.Instance.SelfData.AccountID);
                data.AddField("roleName", Game.GameApp.Instance.SelfData.Name);
                data.AddField("roleLevel", Game.GameApp.Instance.SelfData.Level.ToString());
                // The zone is fixed to 1 with an empty name.
                data.AddField("zoneId", 1);
                data.AddField("zoneName", string.Empty);
                CDaemon<UCMediator>.Instance.SubmitExtendData("loginGameRole", data.ToString());

                Debug.Log("UC Extend data : " + data.print());
            }

            // Igaworks Add
            Igaworks.setUserId(Game.GameApp.Instance.SelfData.AccountID);

            // The tasks run only for an existing player. A new player goes to name input without
            // them.
            WorkAllTasks();
        }
    }

    void BackToStartPage()
    {
        UpdatePage.Instance.PageManager.PopPagesTo(2);
    }

    /// <summary>
    /// Builds 17 tasks, each pairing a MessageHandler request with OnTaskDone. Keys must match each
    /// response's ActionUrl exactly, spelling included, because OnTaskDone indexes taskMap with it,
    /// and a missing key throws KeyNotFoundException.
    /// </summary>
    void SetupTasks()
    {
        MessageHandler handler = Game.GameApp.Instance.MsgHandler;
        taskMap = new Dictionary<string, Task>()
        {
            {"player/getCardAlbum",        new Task(handler.GetCardAlbum,              OnTaskDone)},
            {"player/getCardGroup",        new Task(handler.GetCardGroup,              OnTaskDone)},
            {"activity/get",               new Task(handler.GetAvaliableActivities,    OnTaskDone)},
            {"contact/contactList",        new Task(handler.GetContactList,            OnTaskDone)},
            {"player/getlevelRecords",     new Task(handler.GetLevelRecord,            OnTaskDone)},
            {"player/getInstance",         new Task(handler.GetInstance,               OnTaskDone)},
            {"card/newbieGachaRecord",     new Task(handler.GetNewbieGachaRecord,      OnTaskDone)},
            {"mail/inbox",                 new Task(handler.GetPersonalInbox,          OnTaskDone)},
            {"promo/getActivityReward",    new Task(handler.GetActivityReward,         OnTaskDone)},
            {"bulletin/getBulletins",      new Task(handler.GetBulletins,              OnTaskDone)},
            {"activity/getactivityRecords",new Task(handler.GetActivityRecord,         OnTaskDone)},
            {"store/getEvents",            new Task(handler.GetStoreEvents,            OnTaskDone)},
            {"store/gatPrepaidEvent",      new Task(handler.GetPrepaidEvents,          OnTaskDone)},
            {"store/getPrepaidRecord",     new Task(handler.GetPrepaidEventRecords,    OnTaskDone)},
            {"player/getSettings",         new Task(handler.GetSettings,               OnTaskDone)},
            {"pvp/getTodayPVPEvent",       new Task(handler.GetPVPEvents,              OnTaskDone)},
            {"pvp/getEventRecord",         new Task(handler.GetPVPEventRecords,        OnTaskDone)}
        };
    }

    /// <summary>
    /// Starts every request without waiting, and completions arrive through OnTaskDone in any
    /// order.
    /// </summary>
    void WorkAllTasks()
    {
        foreach (Task task in taskMap.Values)
        {
            task.Work();
        }
    }

    /// <summary>
    /// Puts every status back to Undefined so a retry, going from QueryPlayerData to OnPlayerEnter
    /// to WorkAllTasks, checks every task again.
    /// </summary>
    void ResetAllTasks()
    {
        foreach (Task task in taskMap.Values)
        {
            task.Status = Task.StatusKind.Undefined;
        }
    }

    /// <summary>
    /// Returns false at the first Undefined task, so error may then be incomplete. OnTaskDone reads
    /// error only when the result is true, after every task has been visited. For example, 16
    /// Succeeded and 1 Failed returns true with error true.
    /// </summary>
    bool CheckAllTasks(ref bool error)
    {
        error = false;

        // check done
        bool done = true;
        foreach (Task task in taskMap.Values)
        {
            if (task.Status == Task.StatusKind.Undefined)
            {
                done = false;
                break;
            }
            else if (task.Status == Task.StatusKind.Failed)
            {
                error = true;
            }
        }

        return done;
    }

    void OnTaskDone(WebMsg msg)
    {
        taskMap[msg.ActionUrl].Status = ((msg.ErrorCode == ErrorCode.OK) ? Task.StatusKind.Succeeded : Task.StatusKind.Failed);

        bool error = false;
        if (!CheckAllTasks(ref error))
        {
            return;
        }

        // Any failed task resets all statuses and the game data, then offers a retry that fetches
        // the player again before rerunning every task.
        if (error)
        {
            ResetAllTasks();
            Game.GameApp.Instance.ResetData();
            LoginErrorDialog(ErrorKind.Common, QueryPlayerData, BackToStartPage);
        }
        else
        {
            // Once all tasks succeed the map is dropped, and the next ProceedLogin builds a new
            // one.
            taskMap.Clear();
            taskMap = null;

            Game.GameApp.Instance.MsgHandler.HandleErrorByCallback = false;
            DayPassPage.ResetCurrentDay();

            // This is a hack to pre-load Bulletin so that
            // the DailWheelPage can call Bulletin.IsEventActive().
            Game.GameApp.Instance.ActivityData.BulletinsDirty = true;

            UpdatePage.Instance.EnterMainScene();
        }
    }

    void QueryPlayerData()
    {
        // The listener must be set before GetPlayer so the response reaches OnPlayerEnter.
        Game.GameApp.Instance.MsgHandler.Listener.OnPlayerEnter = OnPlayerEnter;
        Game.GameApp.Instance.MsgHandler.GetPlayer(0);
    }

    /// <summary>
    /// An errorcode of 2 is the only value that fails. A missing errorcode reads as 0 and passes.
    /// </summary>
    bool CheckVersion(WebService.CWebServiceResult rslt)
    {
        var code = rslt.jsonValue.Get<int>("errorcode", 0);
        return (code != 2);
    }

    void HandleVersionUpdate()
    {
        UIMessageBoxInfo info = new UIMessageBoxInfo();
        info.title = CommonData.Instance.TranslatedLocalString(14);
        info.infomation = CommonData.Instance.TranslatedLocalString(15);
        info.okString = CommonData.Instance.TranslatedLocalString(16);

        // The button opens the app page through ShowAppPage and then returns to the start page.
        UpdatePage.Instance.ShowDialog(14, 15, 16, () =>
            {
                Game.GameApp.Instance.ShowAppPage();
                BackToStartPage();
            }, UIWidget.Pivot.Top);
    }

    bool IsFreezed(WebService.CWebServiceResult rslt)
    {
        var msg = rslt.jsonValue.Get<string>("msg", string.Empty);
        // Only the exact msg text "freezed" marks an account as frozen.
        return (msg == "freezed");
    }

    void HandleFreezedUser()
    {
        // The dialog's only button quits the application.
        UpdatePage.Instance.ShowDialog(14, 30, 204, () =>
            {
                Application.Quit();
            }, UIWidget.Pivot.Top);
    }

    /// <summary>
    /// An ErrorKind is cast to int and used as the message's text id, while any other object, such
    /// as a translated string, is passed as it is. This overload shows a single button with id 204.
    /// </summary>
    void LoginErrorDialog(object kind, Action fnYes)
    {
        if (kind is ErrorKind)
        {
            UpdatePage.Instance.ShowDialog(6, (int)kind, 204, fnYes, UIWidget.Pivot.Top);
        }
        else
        {
            UpdatePage.Instance.ShowDialog(6, kind, 204, fnYes, UIWidget.Pivot.Top);
        }
    }

    /// <summary>
    /// Same as the one-button overload, but with button ids 8 and 9, which call fnYes and fnNo.
    /// </summary>
    void LoginErrorDialog(object kind, Action fnYes, Action fnNo)
    {
        if (kind is ErrorKind)
        {
            UpdatePage.Instance.ShowDialog(6, (int)kind, 8, fnYes, 9, fnNo, UIWidget.Pivot.Top);
        }
        else
        {
            UpdatePage.Instance.ShowDialog(6, kind, 8, fnYes, 9, fnNo, UIWidget.Pivot.Top);
        }
    }

    /// <summary>
    /// The three outcomes AuthByGame reports through its callback.
    /// </summary>
    enum AuthKind
    {
        Authed,
        Refused,
        ConnFailed,
    };

    /// <summary>
    /// Values are dialog text ids. Every member from GusetAuth down shares Common's value of 32, so
    /// for example ErrorKind.FBAuth == ErrorKind.Common is true.
    /// </summary>
    enum ErrorKind
    {
        Network = 7,
        Common = 32,
        InnerAuth = 31,
        GusetAuth = 32,
        FBAuth = 32,
        UCAuth = 32,
        pelvoNoAuth = 32,
        BaiduAuth = 32
    };

    /// <summary>
    /// Wraps a request that takes a completion callback. The page sets and reads Status, and Work
    /// starts the request.
    /// </summary>
    internal class Task
    {
        public enum StatusKind
        {
            Undefined,
            Succeeded,
            Failed
        };

        public StatusKind Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        StatusKind status;

        Action<Action<WebMsg>> request;
        Action<WebMsg> onResponse;

        public Task(Action<Action<WebMsg>> s, Action<WebMsg> cb)
        {
            request = s;
            onResponse = cb;
        }

        public void Work()
        {
            // Each call sends request again with the same onResponse.
            request(onResponse);
        }
    };
}
