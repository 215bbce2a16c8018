/*
 * Builds and runs a top frame page. Its header shows the player's level, name, coins, a stamina
 * bar with a recovery countdown, an experience bar and three PvP bars that track vitality, and a
 * bottom row of buttons each opens a page by name. Show creates the panel prefab once and lays out
 * the buttons; SetupLogicData then fills the bars and starts ViewGoods, which calls Refresh and
 * schedules itself again every stamina recovery period. Refresh works out the seconds left until
 * recovery from server time and restarts the two per-second countdown coroutines. Hide and
 * OnDestroy call CleanUp, which stops that scheduled work and clears the panel reference so the
 * next Show builds it again. Loading-box requests are counted by caller name, so the box stays up
 * until every caller has removed its entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TopFrame : UIPageManager.UIPage {
    /// <summary>
    /// Each member's numeric value is used as an index into widgetCollector.collects, so this order
    /// must match the collector on the panel prefab. Inserting or reordering a member shifts every
    /// widget after it.
    /// </summary>
    private enum Widget {
        GoodsTime,
        Gold,
        GoodsStatus,
        ExpBar,
        Coin,
        GoodsBar,
        LV,
        Name,
        BottomButtons,
        GoodsTitle,
        EXPTitle,
        GoodsTimeTitle,
        TopInfoBar,
        TopBarBG,

        VitalityTimeTitle,
        PvpBar1,
        PvpBar2,
        PvpBar3,

        VitLabel,


    };
    
    [SerializeField]
    private GameObject pageButtonPrefab;
    /// <summary>
    /// One button per entry in pageBtnSpriteNames, created in SetupUIWidgets and cleared to null by
    /// CleanUp.
    /// </summary>
    private GameObject[] pageBtns;
    private GameObject panel;
    private WidgetsCollector widgetCollector;

    /// <summary>
    /// Local layout of the bottom row: the y of every button, the total span from the first
    /// button's centre to the last, and a horizontal offset added to each x.
    /// </summary>
    private float pageButtonY = -271;
    private float pageButtonWidth = 837;
    private float pageButtonX = -1;
    
    /// <summary>
    /// Parallel to pageNames: index i gives the sprite for the button that opens pageNames[i].
    /// Appending "a" gives the highlighted variant, so both sprites must exist.
    /// </summary>
    private string[] pageBtnSpriteNames = {
        "01_p09_1",
        "01_p10_1",
        "01_p19_1",
        "01_p11_1",
        "01_p12_1",
        "01_p13_1",
        "01_p14_1",
        "01_p15_1",
        "01_p16_1",
        "01_p17_1",
    };
    
    /// <summary>
    /// Page names passed to the manager and looked up by PageIndex. Their count must be at least
    /// that of pageBtnSpriteNames, or SetupUIWidgets indexes past the end.
    /// </summary>
    private string[] pageNames = {
        "BattlePage",
        "ActivityPage",
        "ArenaPage",
        "UIEditGroup",
        "UICardMenu",
        "StorePage",
        "GachaPage",
        "MailListPage",
        "FriendPage",
        "SystemPage",
    };
    
    /// <summary>
    /// -1 means no page button has been chosen yet, so no button is drawn as selected.
    /// </summary>
    private int selectedIndex = -1;
    private UIPageManager manager;
    /// <summary>
    /// -1 means the matching countdown coroutine was never started, or has run down to -1 after its
    /// last tick, so Refresh skips StopCoroutine for it.
    /// </summary>
    private int goodsTimeRemain = -1;
    private int vitalityTimeRemain = -1;

    public override string Name{
        get{
            return "TopFrame";
        }
    }
    
    /// <summary>
    /// The early return keeps repeated Show calls from adding a second panel. A new panel is built
    /// only after CleanUp has set panel back to null.
    /// </summary>
    public override void Show(UIPageManager.UIPage p) {
        if (panel != null){
            return;
        }

        SetupUIWidgets(p.PagePanel.gameObject);
        SetupLogicData();
    }
    
    /// <summary>
    /// Destroys the panel right away rather than at the end of the frame, then stops the timers
    /// that would otherwise keep touching its widgets.
    /// </summary>
    public override void Hide() {
        DestroyImmediate(panel);
        CleanUp();
    }
    
    public override UIPanel PagePanel{
        get { return panel.GetComponent<UIPanel>(); }
    }
    
    public override void Initialize(UIPageManager manager) {
        this.manager = manager;
    }
    
    /// <summary>
    /// Matches the clicked object against the created buttons by reference. A click from any other
    /// object changes nothing.
    /// </summary>
    public void OnBtnClicked(GameObject src) {
        for (int i = 0; i < pageBtns.Length; i++){
            if (pageBtns[i] == src){
                selectedPage = i;
                break;
            }
        }
    }

    public void HideTopInfoBar(bool hide){
        topInfoBar.SetActive(!hide);
        topBar.SetActive(!hide);
    }

    public void HidePageButton(bool hide){
        bottomBtns.SetActive(!hide);
        if(!hide){
            UpdatePageBtnSelection();
        }
    }

    /// <summary>
    /// Turns every UIButtonMessage under the bottom bar on or off. This includes the ones
    /// SetupUIWidgets adds that name OnBtnClicked.
    /// </summary>
    public void deactiveUnderlineButtons(bool disable){
        UIButtonMessage[] btns = bottomBtns.GetComponentsInChildren<UIButtonMessage>();
        foreach(UIButtonMessage btn in btns){
            btn.enabled = !disable;
        }
    }

    public Vector3 bottomBtnPosition {
        get{
            return bottomBtns.transform.position;
        }
    }

    private int selectedPage {
        get {
            return selectedIndex;
        }
        set {
            // Parsed as (same index && that page already on top) || empty name. Reselecting the
            // current page does nothing, but reselecting the same index after another page was
            // pushed over it runs again.
            if (selectedIndex == value && pageNames[value] == manager.Peek().Name || string.IsNullOrEmpty(pageNames[value]))
                return;
            selectedIndex = value;
            // Pops the stack down to its first page before the delegate runs. The course step and
            // push then happen only after the pop finishes, and the highlight follows the push.
            StartCoroutine(manager.PopPagesTo(0, delegate() {
                CourseManager.Instance.NextStep(pageBtns[selectedIndex].GetComponent<CourseButton>());
                manager.PushPage(pageNames[selectedIndex]);
                UpdatePageBtnSelection();
            }));
        }
    }
    
    private void UpdatePageBtnSelection() {
        // Pairs the i-th UIImageButton under the bottom bar with the i-th sprite name and with
        // selectedIndex. The buttons must therefore be the bar's only UIImageButtons and appear in
        // creation order.
        UIImageButton[] btns = bottomBtns.GetComponentsInChildren<UIImageButton>();
        for (int i = 0; i < btns.Length; i++){
            if (i == selectedIndex){
                // The selected button shows the highlighted sprite in all four states. Other
                // buttons show it only on hover and press.
                string spriteName = pageBtnSpriteNames[i] + "a";
                btns[i].normalSprite =  btns[i].hoverSprite = btns[i].pressedSprite = btns[i].disabledSprite = spriteName;
                btns[i].gameObject.SendMessage("UpdateImage");
            }else{
                string spriteName = pageBtnSpriteNames[i] + "a";
                btns[i].normalSprite = btns[i].disabledSprite = pageBtnSpriteNames[i];
                btns[i].hoverSprite = btns[i].pressedSprite = spriteName;
                btns[i].gameObject.SendMessage("UpdateImage");
            }
        }
    }
    
    /// <summary>
    /// The cast yields null if the collected entry is not a GameObject. Every property below then
    /// calls GetComponent on that result.
    /// </summary>
    private GameObject GetWidget(Widget widget) {
        return widgetCollector.collects[(int)widget] as GameObject;
    }
    
    private UISlider expBar {
        get { return GetWidget(Widget.ExpBar).GetComponent<UISlider>(); }
    }
    private UISlider goodsBar {
        get { return GetWidget(Widget.GoodsBar).GetComponent<UISlider>(); }
    }
    private UILabel goodsStatus {
        get { return GetWidget(Widget.GoodsStatus).GetComponent<UILabel>(); }
    }
    private UILabel goodsTime {
        get { return GetWidget(Widget.GoodsTime).GetComponent<UILabel>(); }
    }
    private UILabel coin {
        get { return GetWidget(Widget.Coin).GetComponent<UILabel>(); }
    }
    private UILabel gold {
        get { return GetWidget(Widget.Gold).GetComponent<UILabel>(); }
    }
    private UILabel lv {
        get { return GetWidget(Widget.LV).GetComponent<UILabel>(); }
    }
    private UILabel nameLabel {
        get { return GetWidget(Widget.Name).GetComponent<UILabel>(); }
    }
    
    private UILabel goodsTitle {
        get { return GetWidget(Widget.GoodsTitle).GetComponent<UILabel>(); }
    }
    private UILabel expTitle {
        get { return GetWidget(Widget.EXPTitle).GetComponent<UILabel>(); }
    }
    private UILabel goodsTimeTitle {
        get { return GetWidget(Widget.GoodsTimeTitle).GetComponent<UILabel>(); }
    }
    
    private GameObject bottomBtns {
        get { return GetWidget(Widget.BottomButtons); }
    }
    
    private GameObject topInfoBar {
        get { return GetWidget(Widget.TopInfoBar); }
    }
    
    private GameObject topBar {
        get { return GetWidget(Widget.TopBarBG); }
    }

    /// <summary>
    /// Both stamina recovery values are read from the level table row for the player's current
    /// level, so they change when the player levels up.
    /// </summary>
    private int goodsRecoverAmount {
        get {
            return CommonData.Instance.PlayerLevelDataTable.Get(Game.GameApp.Instance.SelfData.Level).m_StaminaRecovery;
        }
    }

    private int goodsRecoverTime {
        get {
            return (int)CommonData.Instance.PlayerLevelDataTable.Get(Game.GameApp.Instance.SelfData.Level).m_StaminaRecoveryTime;
        }
    }

    /// <summary>
    /// Only indexes 0 to 2 map to bars; any other index returns null.
    /// </summary>
    private UISlider GetPvpBar(int index){
        UISlider ret = null;
        switch(index){
        case 0:
            ret = GetWidget(Widget.PvpBar1).GetComponent<UISlider>();
            break;
        case 1:
            ret = GetWidget(Widget.PvpBar2).GetComponent<UISlider>();
            break;
        case 2:
            ret = GetWidget(Widget.PvpBar3).GetComponent<UISlider>();
            break;
        }
        return ret;
    }
    
    private UILabel vitalityTimeTitle {
        get { return GetWidget(Widget.VitalityTimeTitle).GetComponent<UILabel>(); }
    }


    private UILabel vitalityTitle {
        get { return GetWidget(Widget.VitLabel).GetComponent<UILabel>(); }
    }

    private int vitalityRecoverAmount {
        get {
            return CommonData.Instance.PlayerLevelDataTable.Get(Game.GameApp.Instance.SelfData.Level).m_VitalityRecovery;
        }
    }

    private int vitalityRecoverTime {
        get {
            return (int)CommonData.Instance.PlayerLevelDataTable.Get(Game.GameApp.Instance.SelfData.Level).m_VitalityRecoveryTime;
        }
    }

    /// <summary>
    /// Same as Show but waits ten seconds between building the widgets and filling them with data,
    /// and has no guard against an existing panel.
    /// </summary>
    private IEnumerator ShowCoroutine(UIPageManager.UIPage p) {
        SetupUIWidgets(p.PagePanel.gameObject);
        yield return new WaitForSeconds(10);
        SetupLogicData();
    }
    
    private void SetupUIWidgets(GameObject parent) {
        GameObject prefab = Resources.Load("UILocal/Prefabs/TopFramePanel") as GameObject;
        panel = NGUITools.AddChild(parent, prefab);
        widgetCollector = panel.GetComponent<WidgetsCollector>();
        
        // Spreads the buttons evenly across pageButtonWidth. With 10 sprites the interval is 837 /
        // 9 = 93, so button 0 sits at -93 * 4.5 - 1 = -419.5 and button 9 at 417.5.
        float intervel = (pageBtnSpriteNames.Length <= 1)? 0f: pageButtonWidth / (pageBtnSpriteNames.Length - 1);
        pageBtns = new GameObject[pageBtnSpriteNames.Length];
        for (int i = 0; i < pageBtnSpriteNames.Length; i++) {
            pageBtns[i] = NGUITools.AddChild(bottomBtns, pageButtonPrefab);
            pageBtns[i].name = pageBtnSpriteNames[i];
            pageBtns[i].transform.localPosition = new Vector3(
                -intervel* ((pageBtnSpriteNames.Length - 1)/2f - i) + pageButtonX, 
                pageButtonY, 
                0);
            UIImageButton btn = pageBtns[i].GetComponent<UIImageButton>();
            btn.normalSprite = pageBtnSpriteNames[i];
            btn.disabledSprite = btn.normalSprite + "a";
            btn.hoverSprite = btn.pressedSprite = btn.normalSprite + "a";
            UISprite icon = pageBtns[i].transform.GetChild(0).GetComponent<UISprite>();
            icon.spriteName = pageBtnSpriteNames[i];
            icon.MakePixelPerfect();
            MainUIGeneral.AddUIButtonMessage(pageBtns[i], this.gameObject, "OnBtnClicked", UIButtonMessage.Trigger.OnClick);
            MainUIGeneral.AddCourseButton(pageBtns[i], "main", pageNames[i]);
            MainUIGeneral.AddUIButtonSoundPlayer(pageBtns[i], MainUIGeneral.SoundAgree);
            
        }
        
        // Adds a KeyBindButton to this page object, set up with the Escape key.
        KeyBindButton UIKBinder = gameObject.AddComponent<KeyBindButton>();
        UIKBinder.Initialize(gameObject,KeyCode.Escape);

        // add mail flickering here
        UIBottomStater mailStater = UIBottomStater.Show(pageBtns[PageIndex("MailListPage")], new Vector3(31, 35, 0), StaterManager.Type.Mail);
        // Makes the mail stater label pulse, fading between full alpha and 0.4 every half second.
        TweenAlpha ta = mailStater.label.gameObject.AddComponent<TweenAlpha>();
        ta.to = 0.4f; ta.duration = 0.5f; ta.style = UITweener.Style.PingPong; ta.Reset(); ta.Play(true);

        // add friend point here
        UIBottomStater FriendStater = UIBottomStater.Show(pageBtns[PageIndex("FriendPage")], new Vector3(40, 35, 0), StaterManager.Type.Friend);
        UILogoStater stater = UILogoStater.Show(pageBtns[PageIndex("BattlePage")], new Vector3(40, 35, 0), StaterManager.Type.Battle, "LogoStater");
        UILogoStater stater2 = UILogoStater.Show(pageBtns[PageIndex("ActivityPage")], new Vector3(40, 35, 0), StaterManager.Type.ActBattle, "LogoStater");
        UILogoStater stater3 = UILogoStater.Show(pageBtns[PageIndex("StorePage")], new Vector3(0, 0, 0), StaterManager.Type.StoreActivity, "StoreStater");
        UIBottomStater FriendGachaStarter = UIBottomStater.Show(pageBtns[PageIndex("GachaPage")], new Vector3(40, 35, 0), StaterManager.Type.FriendGacha);

        GameObject arena = Resources.Load("UILocal/SFX/01_p19_fire") as GameObject;
        // Index 2 is the "ArenaPage" entry; the effect prefab is parented to that button.
        NGUITools.AddChild(pageBtns[2], arena);
        
        goodsTitle.text = CommonData.Instance.TranslatedString(5000010);
        expTitle.text = CommonData.Instance.TranslatedString(5003011);
        goodsTimeTitle.pivot = UIWidget.Pivot.Left;
        goodsTimeTitle.text = CommonData.Instance.TranslatedString(5003012);
        vitalityTitle.text = MainUIGeneral.FormatString(5001555);

        // The goods time label is hidden; the countdown text is written to goodsTimeTitle instead.
        goodsTime.enabled = false;
    }

    private int PageIndex(string pageName) {
        int ret = -1;
        for (int i = 0; i < pageNames.Length; i++){
            if (pageNames[i] == pageName){
                ret = i;
                break;
            }
        }
        return ret;
    }
    
    //after selectPlayer, data initialization will enter here and update the bar
    private int lastVitality;
    /// <summary>
    /// Sets the bars directly, without tweening, from the player data loaded after player
    /// selection. The thumb is hidden when a bar is exactly empty or exactly full.
    /// </summary>
    private void InitBar() {
        Game.PlayerData d = Game.GameApp.Instance.SelfData;
        
        float value;
        // Above the table's maximum level, the experience bar is shown empty rather than as a
        // ratio.
        if (d.Level <= CommonData.Instance.PlayerLevelDataTable.GetMaxLevel()){
            value = (float)d.Exp / (float)d.NextLvExp;
        }else{
            value = 0;
        }
        expBar.sliderValue = value;
        expBar.thumb.gameObject.SetActive((value != 1 && value != 0));

        value = (float)d.Stamina / (float)d.MaxStamina;
        goodsBar.sliderValue = value;
        goodsBar.thumb.gameObject.SetActive((value != 1 && value != 0));

        // Fills the first Vitality bars and empties the rest up to three. This expects Vitality
        // between 0 and 3, since GetPvpBar returns null outside that range.
        lastVitality = Game.GameApp.Instance.SelfData.Vitality;
        for(int i = 0; i < lastVitality; ++i){
            GetPvpBar(i).sliderValue = 1.0f;
        }
        for(int i = lastVitality; i < 3; ++i){
            GetPvpBar(i).sliderValue = 0;
        }
    }

    private void SetupLogicData() {
        InitBar();
        
        ViewGoods();
    }
    
    /// <summary>
    /// Refreshes now and schedules itself one recovery period later, plus 0.01 seconds. The chain
    /// ends when the panel is gone or CleanUp cancels the invoke.
    /// </summary>
    private void ViewGoods() {
        if (panel == null){
            return;
        }
        
        Refresh();
        Invoke("ViewGoods", goodsRecoverTime + 0.01f);
    }
    /// <summary>
    /// Only bars whose target value differs from the current one are tweened, so repeated refreshes
    /// with unchanged data start no tweens.
    /// </summary>
    public void Refresh(){
        if (panel == null)
            return;
        Game.PlayerData d = Game.GameApp.Instance.SelfData;
        lv.text = CommonData.Instance.TranslatedString(5000071) + d.Level;
        nameLabel.text = d.Name;
        coin.text = d.SilverCoin.ToString();
        gold.text = d.GoldCoin.ToString();

        goodsStatus.text = d.Stamina.ToString() + "/" + d.MaxStamina.ToString();


        float value = (float)d.Stamina / (float)d.MaxStamina;
        if (value != goodsBar.sliderValue){
            StartCoroutine(TweenSlider(goodsBar, goodsBar.sliderValue, value, 0.5f));
        }
        if (d.Level <= CommonData.Instance.PlayerLevelDataTable.GetMaxLevel()){
            value = (float)d.Exp / (float)d.NextLvExp;
        }else{
            value = 0;
        }

        if (value != expBar.sliderValue){
            StartCoroutine(TweenSlider(expBar, expBar.sliderValue, value, 0.5f));
        }

        if (goodsTimeRemain != -1){
            // StopCoroutine by name stops only coroutines started by name, which is how the
            // countdown is started below.
            StopCoroutine("GoodsTimeCountDown");
        }
        // Seconds until stamina is full: the number of recovery ticks still needed, rounded up,
        // times the tick length, minus the time since the last server update. For example, max
        // 100, raw 95, amount 2 and time 300 give ceil(5 / 2) = 3 ticks, so 900 seconds, and after
        // 120 elapsed seconds 780 are left. This expects a nonzero recovery amount.
        goodsTimeRemain = (d.MaxStamina - d.RawStamina) / goodsRecoverAmount + (((d.MaxStamina - d.RawStamina) % goodsRecoverAmount == 0)? 0: 1);
        goodsTimeRemain *= goodsRecoverTime;
        goodsTimeRemain -= (int)(ServerTime.TimeStamp - d.StaminaUpdateTime);
        goodsTimeRemain = Mathf.Max (0, goodsTimeRemain);
        StartCoroutine("GoodsTimeCountDown");

        //show the changes in the pvp bar
        UpdatePvpBar();
        
        if (vitalityTimeRemain != -1) {
            StopCoroutine("VitalityTimeCountDown");
        }
        // Same calculation as for stamina, using the vitality recovery amount and time and the
        // vitality update timestamp.
        int remain = (d.MaxVitality - d.RawVitality);
        vitalityTimeRemain = remain / vitalityRecoverAmount + (((remain) % vitalityRecoverAmount == 0) ? 0 : 1);
        vitalityTimeRemain *= vitalityRecoverTime;
        vitalityTimeRemain -= (int)(ServerTime.TimeStamp - d.VitalityUpdateTime);
        vitalityTimeRemain = Mathf.Max(0, vitalityTimeRemain);
        StartCoroutine("VitalityTimeCountDown");
    }

    /// <summary>
    /// Locks UpdatePvpBar while a single bar's half-second tween is running; continuePvpBar
    /// releases the lock.
    /// </summary>
    private bool canUpdateBar = true;
    /// <summary>
    /// Runs 0.5 seconds after a step, which is the tween length, then tries the next step. A drop
    /// of two vitality therefore drains two bars one after the other.
    /// </summary>
    void continuePvpBar(){
        canUpdateBar = true;
        UpdatePvpBar();
    }

    void UpdatePvpBar(){
        if (!canUpdateBar){
            return;
        }

        Game.PlayerData d = Game.GameApp.Instance.SelfData;
        // Moves lastVitality one step toward the current vitality per call. For example, going
        // from 3 to 1 drains bar 2 first, and bar 1 on the next call.
        if (lastVitality != d.Vitality){
            if (lastVitality > d.Vitality){
                UISlider slider = GetPvpBar(lastVitality - 1);
                StartCoroutine(TweenSlider(slider, slider.sliderValue, 0, 0.5f));
                lastVitality--;
            }
            else{
                UISlider slider = GetPvpBar(lastVitality);
                StartCoroutine(TweenSlider(slider, slider.sliderValue, 1.0f, 0.5f));
                lastVitality++;
            }
            canUpdateBar = false;
            Invoke("continuePvpBar", 0.5f);
        }
    }
    /// <summary>
    /// On resume the countdowns are recomputed from server time, because the per-second coroutines
    /// do not advance while paused.
    /// </summary>
    void OnApplicationPause(bool pauseStatus){
        if (!pauseStatus){
            Refresh();
        }
    }
    
    /// <summary>
    /// Animates a slider over timeInSec using frame time, then snaps to the exact target. An
    /// exception while setting the value ends the tween at once, without snapping or hiding the
    /// thumb.
    /// </summary>
    private IEnumerator TweenSlider(UISlider slider, float fromValue, float toValue, float timeInSec) {
        float timePassed = 0;
        slider.thumb.gameObject.SetActive(true);
        toValue = Mathf.Clamp(toValue, 0, 100);
        do {
            try {
                slider.sliderValue = Mathf.Lerp(fromValue, toValue, Mathf.Clamp01(timePassed / timeInSec));
            } catch {
                yield break;
            }
            yield return null;
            timePassed += Time.deltaTime;
        } while (timePassed < timeInSec);
        // The thumb stays visible only when the bar ends partly filled.
        if (toValue >= 1 || toValue <= 0) {
            slider.thumb.gameObject.SetActive(false);
        }
        slider.sliderValue = toValue;
    }

    private IEnumerator VitalityTimeCountDown() {
        do {
            
            // Shows the time left within the current recovery tick. For example, 780 remaining
            // with 300-second ticks shows 780 % 300 = 180, which displays as 03:00.
            int timeLeft = vitalityTimeRemain % vitalityRecoverTime;
            int minutes = timeLeft / 60;
            int seconds = timeLeft % 60;
            try {
                vitalityTimeTitle.text =  CommonData.Instance.TranslatedString(5003012) + " " + 
                                    string.Format("{0:00}:{1:00}", minutes, seconds);
                // At each tick boundary, UpdatePvpBar gets a chance to animate the vitality
                // change.
                if (timeLeft == 0){
                    UpdatePvpBar();
                }
            } catch {
                yield break;
            }
            yield return new WaitForSeconds(1);
            
        } while (vitalityTimeRemain-- > 0);
    }

    private IEnumerator GoodsTimeCountDown() {
        do {
            
            int timeLeft = goodsTimeRemain % goodsRecoverTime;
            int minutes = timeLeft / 60;
            int seconds = timeLeft % 60;
            try {
                goodsTimeTitle.text =  CommonData.Instance.TranslatedString(5003012) + " " + 
                                    string.Format("{0:00}:{1:00}", minutes, seconds);
                // At each stamina tick boundary, only the numeric label is rewritten; the bar
                // waits for the next Refresh.
                if (timeLeft == 0){
                    Game.PlayerData d = Game.GameApp.Instance.SelfData;
                    goodsStatus.text = string.Format("{0}/{1}", d.Stamina, d.MaxStamina);
                }
            } catch {
                yield break;
            }
            yield return new WaitForSeconds(1);
        } while (goodsTimeRemain-- > 0);
    }
    
    private UILoadingBox uiLoadingBox;
    /// <summary>
    /// Holds one entry per outstanding request, duplicates included, so each Show needs a matching
    /// Remove with the same string.
    /// </summary>
    private List<string> scriptCallStack;
    /// <summary>
    /// Only the first request while no box exists creates one, using a 0.5 second delay. Later
    /// requests only add their name.
    /// </summary>
    public void ShowUILoadingBox(string scriptCalled) {
        if (scriptCallStack == null){
            scriptCallStack = new List<string>();
        }
        
        if (uiLoadingBox == null) {
            // The box is placed at the "BottomZShift" child's local position, moved -10 on z. That
            // child must exist under the panel.
            Vector3 pos = panel.transform.FindChild("BottomZShift").localPosition;
            pos.z += -10;
            uiLoadingBox = UILoadingBox.Show(panel, pos, 0.5f);
        }
        scriptCallStack.Add(scriptCalled);
    }

    /// <summary>
    /// Same counting as the single-argument overload, but with a caller-chosen delay and background
    /// state. These apply only when this call creates the box.
    /// </summary>
    public void ShowUILoadingBox(string scriptCalled, float delay, bool backgroundState){
        if (scriptCallStack == null)
        {
            scriptCallStack = new List<string>();
        }

        if (uiLoadingBox == null) {
            Vector3 pos = panel.transform.FindChild("BottomZShift").localPosition;
            pos.z += -10;
            uiLoadingBox = UILoadingBox.Show(panel, pos, delay);
            uiLoadingBox.BackgroundState = backgroundState;
        }
        scriptCallStack.Add(scriptCalled);
    }

    /// <summary>
    /// Remove drops one matching entry and does nothing for an unknown name. The box is asked to
    /// leave only once no entries remain.
    /// </summary>
    public void RemoveUILoadingBox(string scriptCalled) {
        if (scriptCallStack != null) {
            scriptCallStack.Remove(scriptCalled);
            if (scriptCallStack.Count == 0 && uiLoadingBox != null) {
                uiLoadingBox.LeaveFunction(null);
            }
        }
    }
    
    /// <summary>
    /// onFinish is called right away when other requests are still open or no box exists. Otherwise
    /// it goes to the box's LeaveFunction. If no request was ever made, it is never called.
    /// </summary>
    public void RemoveUILoadingBox(string scriptCalled, UIPageEventHandler onFinish) {
        if (scriptCallStack != null) {
            scriptCallStack.Remove(scriptCalled);
            if (scriptCallStack.Count == 0) {
                if (uiLoadingBox != null){
                    uiLoadingBox.LeaveFunction(onFinish);
                }else if (onFinish != null){
                    onFinish(null);
                }
            } else if (onFinish != null)
            {
                onFinish(null);
            }
            
        }
    }
    
    private void Start() {

    }
    
    /// <summary>
    /// Stops the timers first, then passes this object to MRelease.ClearAllObjectPoint.
    /// </summary>
    private void OnDestroy() {
        CleanUp();
        MRelease.ClearAllObjectPoint(this);
    }
    
    /// <summary>
    /// Resetting canUpdateBar keeps a cancelled continuePvpBar from leaving the PvP bars locked.
    /// Setting panel to null also stops ViewGoods and Refresh, and lets Show build again.
    /// </summary>
    private void CleanUp() {
        CancelInvoke("ViewGoods");
        StopCoroutine("GoodsTimeCountDown");
        StopCoroutine("VitalityTimeCountDown");
        CancelInvoke("continuePvpBar");
        canUpdateBar = true;
        panel = null;
        widgetCollector = null;
        pageBtns = null;
        uiLoadingBox = null;
    }
    
    private void OnClick(){
        // Opens the logout dialog through Main when this page object receives OnClick.
        Main.Instance.ShowLogoutGameDialog();
    }
}
