/*
 * Shows the details of one Card on a UI page. The caller sets InfoCard, through ShowCardInfoPage
 * or the property, before Start runs. Awake caches the UILabel and sprite components of the
 * serialized objects and the full width of the EXP bar. Start fills the labels, the body texture,
 * the skill bars, the rank stars, the usage text, the rank-up preview, the action buttons and the
 * surpass points from that card. Back, feed and rank-up actions all start the page-out clip
 * through LeaveFunction. Feed and rank-up deliver InfoCard to their handler 0.1 s after the
 * animation duration, while back passes OnBackFunction to the base class. The full-screen back
 * collider and the rank-up preview's click are wired later through Invoke delays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Game;

public class CardInfoPage : UIPageControl
{
    /// <summary>
    /// Receives the card an action refers to: OnFeedClick and OnRankUpClick get InfoCard, while
    /// OnRankUpBtnClick gets a newly generated card of the next rank.
    /// </summary>
    public delegate void CardInfoPageHandler(Card card);

    /// <summary>
    /// Holds the loader only while the body texture is loading; OnBodyTextureLoadFinish sets it
    /// back to null.
    /// </summary>
    private ABAssetModel assetModel = null;

    //引入卡牌資訊
    private Card _InfoCard = null;

    [SerializeField]
    public GameObject cardBtnPref = null;
    [SerializeField]
    public GameObject cardBtnContainer = null;
    [SerializeField]
    public GameObject cardSprite = null;
    [SerializeField]
    public GameObject titleLabel = null;
    [SerializeField]
    public GameObject rankLabel = null;
    [SerializeField]
    public GameObject noLabel = null;
    [SerializeField]
    public GameObject lvLabel = null;
    [SerializeField]
    public GameObject lvValue = null;
    [SerializeField]
    public GameObject leadingLabel = null;
    [SerializeField]
    public GameObject leadingValue = null;
    [SerializeField]
    public GameObject hpLabel = null;
    [SerializeField]
    public GameObject powLabel = null;
    [SerializeField]
    public GameObject strLabel = null;
    [SerializeField]
    public GameObject intLabel = null;
    [SerializeField]
    public GameObject expBar = null;
    [SerializeField]
    public GameObject skill1 = null;
    [SerializeField]
    public GameObject skill2 = null;
    [SerializeField]
    public UILabel skillExpLabel = null;
    [SerializeField]
    public GameObject skillExpBar = null;
    [SerializeField]
    public UILabel skillLastExpLabel = null;
    [SerializeField]
    public UILabel skillLastExpValue = null;
    [SerializeField]
    public GameObject backBtn = null;
    /// <summary>
    /// Slots that SetupCardActiveButtonState fills in order, feed first and then rank-up when each
    /// applies, hiding the rest; indices 0 and 1 are read directly, so two entries are needed when
    /// both actions apply.
    /// </summary>
    [SerializeField]
    public List<GameObject> activeBtn = null;
    /// <summary>
    /// Passed to LeaveFunction by OnBackClick, so it runs through the base page-leave logic after
    /// the page-out clip starts.
    /// </summary>
    [SerializeField]
    public UIPageEventHandler OnBackFunction = null;
    [SerializeField]
    public GameObject rankupInfoLabel = null;
    /// <summary>
    /// Called from the rank-up preview button with a generated next-rank card whose Normal skill is
    /// set to its maximum level.
    /// </summary>
    [SerializeField]
    public CardInfoPageHandler OnRankUpBtnClick = null;
    [SerializeField]
    public GameObject differenceEXP = null;
    [SerializeField]
    public GameObject differenceEXPTitle = null;
    [SerializeField]
    public GameObject usage = null;
    [SerializeField]
    public CardInfoPageHandler OnFeedClick = null;
    [SerializeField]
    public CardInfoPageHandler OnRankUpClick = null;

    //退場動畫
    [SerializeField]
    public AnimationClip pageIn = null;
    [SerializeField]
    public AnimationClip pageOut = null;

    //控制都件
    private UILabel backUILabel = null;
    private UILabel noUILabel = null;
    private UILabel lvUILabel = null;
    private UILabel leadingUILabel = null;
    private UILabel hpUILabel = null;
    private UILabel powUILabel = null;
    private UILabel strUILabel = null;
    private UILabel intUILabel = null;
    private UILabel differenceEXPUILabel = null;
    private UILabel differenceEXPTitleUILabel = null;
    private UILabel usageLabel = null;

    private BoxCollider screenBtn = null;

    private UISprite spEXPBar = null;      //經驗值表現條

    /// <summary>
    /// Category for every course button this page registers; names[0] tags the back button and
    /// names[1] the full-screen collider.
    /// </summary>
    private string catagory = "CardInfo";
    private string[] names = { "Back", "Screen" };

    /// <summary>
    /// Created only when SetupRankupInfo finds valid rank-up data; AddRankupInfoButtonMsg reads it
    /// and is only scheduled after this is assigned.
    /// </summary>
    private CardButton rankUpCB = null;

    //是否可以顯示精化介面
    private bool _isEnableRankUpInfo = true;
    /// <summary>
    /// When false, SetupCardActiveButtonState hides every entry of activeBtn.
    /// </summary>
    private bool _isEnableCardEvent = true;

    //是否提供底部按鈕可顯示
    public bool bottomBtnState = true;

    // 設定物件名
    private string pageInName  = "PageIn";
    /// <summary>
    /// Clip keys registered by AddPageAnimation and played by StartFunction and LeaveFunction; all
    /// three must use the same names.
    /// </summary>
    private string pageOutName = "PageOut";

    /// <summary>
    /// Used as the page in/out time and as the base of the feed and rank-up callback delay: 0.25 +
    /// 0.1 gives a 0.35 s wait.
    /// </summary>
    private float animationDuration = 0.25f;

    //經驗值溢出位置調整
    private float m_fEXPWidthMax = 240f;

    public Card InfoCard
    {
        get { return _InfoCard;}
        set { _InfoCard = value; }
    }

    public bool IsEnableRankUpInfo
    {
        set { _isEnableRankUpInfo = value; }
        get { return _isEnableRankUpInfo; }
    }

    public bool IsEnableCardEvent
    {
        set { _isEnableCardEvent = value; }
        get { return _isEnableCardEvent; }
    }

    /// <summary>
    /// Always false, so Start always hides noLabel, even though ShowCardValueInfo may already have
    /// filled its text.
    /// </summary>
    public bool isActiveNo
    {
        get { return false; }
    }

    #region Button Action
    /// <summary>
    /// Removes the full-screen collider added by SetupScreenButton so it stops sending clicks here,
    /// advances the course step for the back button, then leaves with OnBackFunction.
    /// </summary>
    private void OnBackClick()
    {
        if (screenBtn != null)
            Destroy(screenBtn);

        // Requires backBtn to be assigned, because its CourseButton is read without a check.
        CourseManager.Instance.NextStep(backBtn.GetComponent<CourseButton>());
        CancelDestroy();
        LeaveFunction(OnBackFunction, animationDuration);
    }

    /// <summary>
    /// Looks up the first rank-up entry for InfoCard and builds a default card for m_NextRankInfoID
    /// to preview. This is only wired up after SetupRankupInfo has confirmed that the entry exists.
    /// </summary>
    private void OnRankUpInfoBtnClick()
    {
        RankupData rankupData = CommonData.Instance.RankupDataTable.GetFirstRankupData(InfoCard.InfoID);
        Card card = MainUIGeneral.GenerateDefaultCard(rankupData.m_NextRankInfoID, true);

        // Sets the preview card's Normal skill to its maximum level before the card is handed on.
        card.SkillLevelList[(int)CardInfo.SkillType.Normal] = card.GetMaxSkillLevel((int)CardInfo.SkillType.Normal);

        if (null != OnRankUpBtnClick)
            OnRankUpBtnClick(card);
    }

    /// <summary>
    /// Starts the page-out with no base callback, then the coroutine hands InfoCard to OnFeedClick
    /// 0.35 s later. If OnFeedClick is null nothing happens and the page stays.
    /// </summary>
    private void OnFeedEvent(GameObject go)
    {
        if (null != OnFeedClick)
        {            
            LeaveFunction(null, animationDuration);
            StartCoroutine(DelayForEventCall(OnFeedClick, animationDuration + 0.1f));
        }
    }

    /// <summary>
    /// Same flow as OnFeedEvent, but it delivers InfoCard to OnRankUpClick.
    /// </summary>
    private void OnRankupEvent(GameObject go)
    {
        if (null != OnRankUpClick)
        {
            LeaveFunction(null, animationDuration);
            StartCoroutine(DelayForEventCall(OnRankUpClick, animationDuration + 0.1f));
        }
    }

    /// <summary>
    /// Reads InfoCard when the delay ends, not at click time, and checks the handler again before
    /// calling it.
    /// </summary>
    IEnumerator DelayForEventCall(CardInfoPageHandler eventFN, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        if (eventFN != null)
            eventFN(InfoCard);
    }
    #endregion

	// Use this for initialization
    void Awake()
    {
        // Each cached label comes from GetComponentInChildren of its assigned object; unassigned
        // objects leave the cache null, and later methods skip null caches.
        backUILabel = (null != backBtn) ? backBtn.GetComponentInChildren<UILabel>() : null;
        noUILabel = (null != noLabel) ? noLabel.GetComponentInChildren<UILabel>() : null;
        lvUILabel = (null != lvLabel) ? lvLabel.GetComponentInChildren<UILabel>() : null;
        leadingUILabel = (null != leadingLabel) ? leadingLabel.GetComponentInChildren<UILabel>() : null;
        hpUILabel = (null != hpLabel) ? hpLabel.GetComponentInChildren<UILabel>() : null;
        powUILabel = (null != powLabel) ? powLabel.GetComponentInChildren<UILabel>() : null;
        strUILabel = (null != strLabel) ? strLabel.GetComponentInChildren<UILabel>() : null;
        intUILabel = (null != intLabel) ? intLabel.GetComponentInChildren<UILabel>() : null;

        differenceEXPUILabel = (null != differenceEXP) ? differenceEXP.GetComponentInChildren<UILabel>() : null;
        differenceEXPTitleUILabel = (null != differenceEXPTitle) ? differenceEXPTitle.GetComponentInChildren<UILabel>() : null;

        usageLabel = (null != usage) ? usage.GetComponentInChildren<UILabel>() : null;
        spEXPBar = (null != expBar) ? expBar.GetComponentInChildren<UISprite>() : null;

        if (null != spEXPBar)
        {
            // The full bar width becomes the sprite's initial x scale, replacing the 240 default.
            // This runs in Awake, before ShowCardValueInfo rescales the bar against it.
            m_fEXPWidthMax = spEXPBar.transform.localScale.x;
        }
    }

	/// <summary>
	/// Wiring and styling run whether or not a card is set; the card sections run only when
	/// InfoCard is not null. AddPageAnimation must come before StartFunction, because StartFunction
	/// plays the in-clip only if an Animation component exists.
	/// </summary>
	void Start ()
    {
        ShowStringContent();
        AddButtonMessage();
        InitializeLabelColor();
        AddButtonSoundPlayer();
        AddPageAnimation();

        if (InfoCard != null)
        {
            //卡牌身體
            ShowCardBodyTexture(InfoCard);

            //卡牌數值資訊
            ShowCardValueInfo(InfoCard);

            //卡牌技能資訊
            ShowCardSkillInfo(InfoCard);

            //星等及背景
            ShowRankBar(InfoCard);

            //卡牌用法介紹
            ShowCardUsageIndo(InfoCard);

            //卡牌取得與精化方式
            SetupRankupInfo(InfoCard);

            //卡牌可用功能
            SetupCardActiveButtonState(InfoCard);

            //Surpass次數
            SetupSurpassPoint(InfoCard);
        }

        //卡號裝飾&角色暱稱
        if (!isActiveNo)
            NGUITools.SetActive(noLabel, false);

        // Plays the page-in clip and starts the base transition with no callback.
        StartFunction(null, animationDuration);

        //加入backBtn前防止誤判
        Invoke("SetupScreenButton", 0.3f);
	}

    /// <summary>
    /// Fills the fixed captions from translated string ids. The EXP title and the skill's last-EXP
    /// caption share the same id.
    /// </summary>
    void ShowStringContent()
    {
        if (backUILabel != null)
            backUILabel.text = CommonData.Instance.TranslatedString(5000011);

        if (null != differenceEXPTitleUILabel)
            differenceEXPTitleUILabel.text = CommonData.Instance.TranslatedString(5000175);     //顯示經驗條

        if (skillExpLabel != null)
            skillExpLabel.text = CommonData.Instance.TranslatedString(5003011); //素材果實訓練經驗

        if (skillLastExpLabel != null)
            skillLastExpLabel.text = CommonData.Instance.TranslatedString(5000175);     //顯示經驗條
    }

    /// <summary>
    /// Routes back-button clicks to OnBackClick, registers it as a course button, adds double-click
    /// prevention and binds the Escape key to it through KeyBindButton.
    /// </summary>
    void AddButtonMessage()
    {
      if (backBtn != null)
      {
          MainUIGeneral.AddUIButtonMessage(backBtn, this.gameObject, "OnBackClick", UIButtonMessage.Trigger.OnClick);
          MainUIGeneral.AddCourseButton(backBtn, catagory, names[0]);
          MainUIGeneral.AddDoubleClickPreventer(backBtn);

          KeyBindButton kbb = backBtn.AddComponent<KeyBindButton>();
          kbb.Initialize(this.gameObject, KeyCode.Escape);
      }
    }

    void AddButtonSoundPlayer()
    {
        if(backBtn != null)
            MainUIGeneral.AddUIButtonSoundPlayer(backBtn, MainUIGeneral.SoundCancel);
    }

    /// <summary>
    /// Title-style labels (number, skill names and levels) get TitleColor, the value and
    /// description labels get ContentColor, and the back label gets white. Each step is skipped
    /// when its object or cached label is missing.
    /// </summary>
    void InitializeLabelColor()
    {
        if (backUILabel != null)
            backBtn.GetComponentInChildren<UILabel>().color = Color.white;

        if (noUILabel != null)
            noLabel.GetComponent<UILabel>().color = MainUIGeneral.TitleColor;

        if (lvUILabel != null)
            lvUILabel.color = MainUIGeneral.ContentColor;

        if ((lvValue != null) &&(lvValue.GetComponent<UILabel>() != null))
            lvValue.GetComponent<UILabel>().color = MainUIGeneral.ContentColor;

        if (leadingUILabel != null)
            leadingLabel.GetComponent<UILabel>().color = MainUIGeneral.ContentColor;

        if ((leadingValue != null) && (leadingValue.GetComponent<UILabel>() != null))
            leadingValue.GetComponent<UILabel>().color = MainUIGeneral.ContentColor;
      
        if (hpUILabel != null)
            hpLabel.GetComponent<UILabel>().color = MainUIGeneral.ContentColor;

        if (powUILabel != null)
            powLabel.GetComponent<UILabel>().color = MainUIGeneral.ContentColor;

        if (strUILabel != null)
            strLabel.GetComponent<UILabel>().color = MainUIGeneral.ContentColor;

        if (intUILabel != null)
            intLabel.GetComponent<UILabel>().color = MainUIGeneral.ContentColor;

        if (skill1 != null)
        {
            SkillInfoBar tempInfoBar = skill1.GetComponent<SkillInfoBar>();

            if (tempInfoBar != null)
            {
                if (tempInfoBar.skillName != null && tempInfoBar.skillName.GetComponent<UILabel>() != null)
                    tempInfoBar.skillName.GetComponent<UILabel>().color = MainUIGeneral.TitleColor;

                if (tempInfoBar.skillLV != null && tempInfoBar.skillLV.GetComponent<UILabel>() != null)
                    tempInfoBar.skillLV.GetComponent<UILabel>().color = MainUIGeneral.TitleColor;

                if (tempInfoBar.skillDesc != null && tempInfoBar.skillDesc.GetComponent<UILabel>() != null)
                    tempInfoBar.skillDesc.GetComponent<UILabel>().color = MainUIGeneral.ContentColor;
            }
        }

        if (skill2 != null)
        {
            SkillInfoBar tempInfoBar = skill2.GetComponent<SkillInfoBar>();

            if (tempInfoBar != null)
            {
                if (tempInfoBar.skillName != null && tempInfoBar.skillName.GetComponent<UILabel>() != null)
                    tempInfoBar.skillName.GetComponent<UILabel>().color = MainUIGeneral.TitleColor;

                if (tempInfoBar.skillLV != null && tempInfoBar.skillLV.GetComponent<UILabel>() != null)
                    tempInfoBar.skillLV.GetComponent<UILabel>().color = MainUIGeneral.TitleColor;

                if (tempInfoBar.skillDesc != null && tempInfoBar.skillDesc.GetComponent<UILabel>() != null)
                    tempInfoBar.skillDesc.GetComponent<UILabel>().color = MainUIGeneral.ContentColor;
            }
        }
    }

    /// <summary>
    /// Builds an Animation component only when none exists and both clips are assigned. If an
    /// Animation already exists, no clips are added, and StartFunction and LeaveFunction play the
    /// clip names on it as they are.
    /// </summary>
    void AddPageAnimation()
    {
        //如果記介面沒有animation
        if (this.gameObject.animation == null 
            && pageIn != null && pageOut != null)
        {
            Animation anim = this.gameObject.AddComponent<Animation>();

            anim.AddClip(pageIn, pageInName);
            anim.AddClip(pageOut, pageOutName);
        }
    }

    /// <summary>
    /// Only stores the card; the page reads it in Start, so a call after Start does not redraw
    /// anything.
    /// </summary>
    public void ShowCardInfoPage(Card card)
    {
        InfoCard = card;
    }

    /// <summary>
    /// Adds a child object with a 1136 × 960 × 1 collider whose clicks also go to OnBackClick.
    /// Start schedules this 0.3 s after start-up.
    /// </summary>
    void SetupScreenButton()
    {
        GameObject screen = NGUITools.AddChild(this.gameObject);
        screenBtn = NGUITools.AddWidgetCollider(screen);
        screenBtn.size = new Vector3(1136.0f, 960.0f, 1.0f);
        MainUIGeneral.AddCourseButton(screen, catagory, names[1]);
        MainUIGeneral.AddUIButtonMessage(screen, this.gameObject, "OnBackClick", UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddDoubleClickPreventer(screen);
    }

    /// <summary>
    /// 顯示卡牌身體
    /// </summary>
    /// <param name="card"></param>
    void ShowCardBodyTexture(Card card)
    {
        // Hides the texture until the asset arrives. The path is "Texture/Figure/" plus the card's
        // BodyName, and OnBodyTextureLoadFinish shows the result.
        if (cardSprite != null && cardSprite.GetComponent<UITexture>() != null)
        {
            cardSprite.GetComponent<UITexture>().enabled = false;

            string name = "Texture/Figure/" + card.Info.Appearance.BodyName;

            assetModel = new ABAssetModel();
            assetModel.GetAsset(name, OnBodyTextureLoadFinish);
        }
    }

    /// <summary>
    /// 顯示卡片詳細數值資訊
    /// </summary>
    /// <param name="card"></param>
    void ShowCardValueInfo(Card card)
    {
        // Writes every value label from the card. Each block runs only if its target exists.
        if (titleLabel != null && titleLabel.GetComponent<UILabel>() != null)
        {
            UILabel uiTitle = titleLabel.GetComponent<UILabel>();

            uiTitle.text = card.Info.Name;

            Color[] quantityColor = 
            {
                new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f),//白
                new Color(79.0f / 255.0f, 255.0f / 255.0f, 87.0f / 255.0f),//綠
                new Color(0.0f / 255.0f, 118.0f / 255.0f, 255.0f / 255.0f),//藍
                new Color(251.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f) //粉
            };

            // Quality indexes the four colours above: 0 white, 1 green, 2 blue, 3 pink. Any other
            // value throws IndexOutOfRangeException.
            uiTitle.color = quantityColor[card.Info.Quality];
        }

        if (noUILabel != null)
            noUILabel.text = string.Format(MainUIGeneral.FormatString(5000222), card.Info.No);

        if (lvUILabel != null)
        {
            //用多Label來區分黑色字及白色字音效不同
            if (card.SurpassTimes > 0)
            {
                // For a surpassed card the plain level label is hidden and a UIMultipleLabel takes
                // its parent, scale and position. It adds base plus surpass levels, for example
                // MaxLevel 50 and SurpassLevel 10 give "(50+10)".
                lvUILabel.enabled = false;

                //黑字
                UIMultipleLabel multiLabel = UIMultipleLabel.SetupMultiLabel(lvUILabel.transform.parent.gameObject
                    , new Vector3()
                    , lvUILabel.transform.localScale
                    , true
                    ,string.Format(MainUIGeneral.FormatString(5000216), card.Level, card.MaxLV)
                    , string.Format("({0}+{1})", card.Info.MaxLevel, card.SurpassLevel));

                multiLabel.transform.localPosition = lvUILabel.transform.localPosition;
            }
            else
                lvUILabel.text = string.Format(MainUIGeneral.FormatString(5000216), card.Level, card.MaxLV);
        }

        if (leadingUILabel != null)
            leadingUILabel.text = string.Format(MainUIGeneral.FormatString(5000217), card.Info.Cost);

        if (hpUILabel != null)
            hpUILabel.text = string.Format(MainUIGeneral.FormatString(5000122), card.HealthPoint);

        if (powUILabel != null)
            powUILabel.text = string.Format(MainUIGeneral.FormatString(5000123), card.SKillPoint);

        if (strUILabel != null)
            strUILabel.text = string.Format(MainUIGeneral.FormatString(5000124), card.AttackValue);

        if (intUILabel != null)
            intUILabel.text = string.Format(MainUIGeneral.FormatString(5000125), card.IntPoint);

        if (null != differenceEXPUILabel)
            differenceEXPUILabel.text = (card.IsMaxLevel) ? "0" : card.ExpToNextLV.ToString();

        if (null != spEXPBar)
        {
            Vector3 vNowScale = spEXPBar.transform.localScale;

            // Below max level, the width is Exp / RequiredExp × full width: Exp 30 of 120 with
            // width 240 gives 60. At max level the current scale is kept, and Exp 0 gives width 0,
            // which hides the bar on the next line.
            vNowScale.x = (card.IsMaxLevel) ? vNowScale.x : (float)card.Exp / (float)card.RequiredExp * m_fEXPWidthMax;
            spEXPBar.transform.localScale = vNowScale;

            spEXPBar.gameObject.SetActive(0f < vNowScale.x);
        }

        //素材卡牌得經驗條
        if (skillExpBar != null)
        {
            // The skill slider is full when the required EXP is 0, which also avoids dividing by
            // zero, or when the skill is at its maximum level. Otherwise it shows the ratio, for
            // example 25 / 100 = 0.25.
            if (card.GetSkillRequiredExp((int)CardInfo.SkillType.Normal) == 0
                || card.GetSkillLevel((int)CardInfo.SkillType.Normal) >= card.GetMaxSkillLevel((int)CardInfo.SkillType.Normal))
            {
                skillExpBar.GetComponent<UISlider>().sliderValue = 1.0f;
            }
            else
                skillExpBar.GetComponent<UISlider>().sliderValue = (float)card.GetSkillExp((int)CardInfo.SkillType.Normal) / (float)card.GetSkillRequiredExp((int)CardInfo.SkillType.Normal);
        }
        if (skillLastExpValue != null)
        {
            // A maxed Normal skill shows 0 remaining EXP; otherwise the EXP to the next skill
            // level is shown.
            if (card.GetSkillLevel((int)CardInfo.SkillType.Normal) >= card.GetMaxSkillLevel((int)CardInfo.SkillType.Normal))
            {
                skillLastExpValue.text = "0";
            }
            else
                skillLastExpValue.text = card.GetSkillExpToNextLV((int)CardInfo.SkillType.Normal).ToString();
        }

        //卡牌按鈕
        if (cardBtnPref != null)
        {
            // Each run adds one disabled, label-free CardButton showing the card under
            // cardBtnContainer, with its surpass points turned off.
            GameObject cb = NGUITools.AddChild(cardBtnContainer, cardBtnPref);
    
            CardButton cBtn = cb.GetComponent<CardButton>();

            if (null != cBtn)
            {
                cBtn.ShowNonLabelButton(card, string.Empty, false);
                cBtn.isEnabled = false;
                cBtn.EnableSurpassPoint(false);
            }
        }
    }

    /// <summary>
    /// 顯示卡片技能資訊
    /// </summary>
    /// <param name="card"></param>
    void ShowCardSkillInfo(Card card)
    {
        // skill1 shows skill index 1 and skill2 shows index 0.
        int specialSkill = 1;
        int nomalSkill = 0;

        if (skill1 != null && skill1.GetComponent<SkillInfoBar>()!=null)
            skill1.GetComponent<SkillInfoBar>().ShowSkillInfomation(card, specialSkill);

        if (skill2 != null && skill2.GetComponent<SkillInfoBar>() != null)
            skill2.GetComponent<SkillInfoBar>().ShowSkillInfomation(card, nomalSkill);
    }

    /// <summary>
    /// 顯示卡片是用方式
    /// </summary>
    /// <param name="card"></param>
    void ShowCardUsageIndo(Card card)
    {
        // Requires the usage object to carry a UILabel. The text is cleared first, and a Usage of
        // 0 leaves it empty.
        usageLabel.text = "";
        if (card.Info.Usage != 0)
            usageLabel.text = CommonData.Instance.TranslatedString(card.Info.Usage);
    }

    /// <summary>
    /// 顯示卡片星等
    /// </summary>
    /// <param name="card"></param>
    void ShowRankBar(Card card)
    {
        // Draws the stars from the card's Rank when rankLabel has a RankBar.
        if (rankLabel != null && rankLabel.GetComponent<RankBar>() != null)
            rankLabel.GetComponent<RankBar>().ShowRankBar(card.Info.Rank, 5);
    }

    /// <summary>
    /// Clears the loader reference, shows the texture again, then sizes the widget to the loaded
    /// texture with MakePixelPerfect. The asset must be a Texture, or the cast throws.
    /// </summary>
    void OnBodyTextureLoadFinish(UnityEngine.Object asset)
    {
        assetModel = null;

        UITexture uiTex = cardSprite.GetComponent<UITexture>();

        if (null != uiTex)
        {
            uiTex.enabled = true;

            Texture textureFile = (Texture)asset;
        
            uiTex.mainTexture = textureFile;
            uiTex.MakePixelPerfect();
        }
    }

    #region 精化設定
    /// <summary>
    /// Sets the label text before any checks, then hides the label and returns if rank-up info is
    /// disabled, if no rank-up entry exists, or if the generated next card has no Info. Otherwise
    /// it builds the preview button.
    /// </summary>
    void SetupRankupInfo(Card target)
    {
        rankupInfoLabel.GetComponent<UILabel>().text = MainUIGeneral.FormatString(5000226);

        if (!_isEnableRankUpInfo)
        {
            NGUITools.SetActive(rankupInfoLabel, false);
            return;
        }

        RankupData rankupData = CommonData.Instance.RankupDataTable.GetFirstRankupData(target.InfoID);

        if (rankupData == null)
        {
            NGUITools.SetActive(rankupInfoLabel, false);
            return;
        }

        Card nextCard = MainUIGeneral.GenerateDefaultCard(rankupData.m_NextRankInfoID, true);

        if (nextCard.Info == null)
        {
            NGUITools.SetActive(rankupInfoLabel, false);
            return;
        }

        // The preview is a half-scale copy of cardBtnPref placed beside the card body at a fixed
        // offset, with its collider enlarged to 200 × 200.
        rankUpCB = NGUITools.AddChild(cardSprite.transform.parent.gameObject, cardBtnPref).GetComponent<CardButton>();
        rankUpCB.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        rankUpCB.transform.localPosition = new Vector3(180.0f, -170f, -4.0f);
        rankUpCB.ShowNonLabelButton(nextCard, rankupData.DisplayPic, false);

        BoxCollider box = rankUpCB.GetComponent<BoxCollider>();
        box.size = new Vector3(200f, 200f, 0.0f);
        box.center = new Vector3(0f, 0f, -4.5f);

        rankUpCB.gameObject.AddComponent<UIPanel>();

        // A preview that has a DisplayPic is shown disabled.
        if (!string.IsNullOrEmpty(rankupData.DisplayPic))
            rankUpCB.isEnabled = false;

        // The click wiring is deferred by 0.1 s to AddRankupInfoButtonMsg.
        Invoke("AddRankupInfoButtonMsg", 0.1f);
    }
    #endregion

    #region 卡牌活動設定
    /// <summary>
    /// Only cards in the player's CardAlbum get actions. Feed is offered while the level, Npc skill
    /// or Normal skill is below its maximum, and rank-up while a rank-up entry exists. Visible
    /// buttons are packed from slot 0, for example a fully maxed card with rank-up data shows
    /// rank-up in slot 0 and hides the others.
    /// </summary>
    void SetupCardActiveButtonState(Card card)
    {
        if (!IsEnableCardEvent)
        {
            foreach (var go in activeBtn)
                NGUITools.SetActive(go, false);

            return;
        }

        if (GameApp.Instance.SelfData.CardAlbum.ContainsKey(card.ID))
        {
            int currentActive = 0;

            if (!card.IsMaxLevel || !card.IsSkillMaxLevel((int)CardInfo.SkillType.Npc) || !card.IsSkillMaxLevel((int)CardInfo.SkillType.Normal))
            {
                NGUITools.SetActive(activeBtn[currentActive], true);
                SetupButton(activeBtn[currentActive], MainUIGeneral.FormatString(5000142), "Active" + currentActive.ToString(), "OnFeedEvent");
                currentActive++;
            }

            if (CommonData.Instance.RankupDataTable.GetFirstRankupData(card.InfoID) != null)
            {
                NGUITools.SetActive(activeBtn[currentActive], true);
                SetupButton(activeBtn[currentActive], MainUIGeneral.FormatString(5000143), "Active" + currentActive.ToString(), "OnRankupEvent");
                currentActive++;
            }

            for (int i = currentActive; i < activeBtn.Count; i++)
                NGUITools.SetActive(activeBtn[i], false);
        }
        else
        {
            foreach (var go in activeBtn)
                NGUITools.SetActive(go, false);
        }
    }
    #endregion

    #region Surpass設定
    /// <summary>
    /// Draws surpass points under the "WindowsLeft" child when surpass data exists or the card has
    /// surpassed. The count is m_MaxTimes when data exists, otherwise SurpassTimes. For example, 5
    /// max and 2 surpasses give 2 camp-coloured points and 3 empty ones.
    /// </summary>
    void SetupSurpassPoint(Card card)
    {
        SurpassData surpassData = CommonData.Instance.SurpassDataTable.GetSurpassData(card.InfoID);

        if (surpassData != null || card.SurpassTimes > 0)
        {
            GameObject panel = NGUITools.AddChild(transform.FindChild("WindowsLeft").gameObject);
            panel.name = "SurpassPanel";
            panel.transform.localPosition = new Vector3(-195f, 202.0f, -4.0f);
            panel.AddComponent<UIPanel>();

            int totalCount = (surpassData != null) ? surpassData.m_MaxTimes : card.SurpassTimes;

            GameObject surPref = Resources.Load("UILocal/Prefabs/SurpassPoint") as GameObject;

            for (int i = 0; i < totalCount; i++)
            {
                Vector3 vCalculate;

                vCalculate = new Vector3();
                // Each point's x is the width of the points already in the panel, measured before
                // it is added, so the points sit side by side; the last one moves 4 units left.
                vCalculate.x += NGUIMath.CalculateRelativeWidgetBounds(panel.transform).size.x;

                //若為結尾則加上一個寬度差距值
                if (i == totalCount - 1)
                    vCalculate.x -= 4;

                var surpass = NGUITools.AddChild(panel, surPref).GetComponent<SurpassPoint>();

                if (i < card.SurpassTimes)    //有突破過
                    surpass.Setup(SurpassPoint.GetType(card.Info.Camp), (i == totalCount - 1));
                else        //沒實力
                    surpass.Setup(SurpassPoint.Type.Empty, (i == totalCount - 1));

                surpass.transform.localPosition = vCalculate;
            }
        }
    }
    #endregion

    #region 輔助Function
    /// <summary>
    /// Sets the button text when it has a label, then wires the click to eventFN on this page along
    /// with a course-button name, the agree sound and double-click prevention.
    /// </summary>
    void SetupButton(GameObject button, string text, string name, string eventFN)
    {
        if (button.GetComponentInChildren<UILabel>() != null)
            button.GetComponentInChildren<UILabel>().text = text;

        MainUIGeneral.AddUIButtonMessage(button, this.gameObject, eventFN, UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddCourseButton(button, catagory, name);
        MainUIGeneral.AddUIButtonSoundPlayer(button, MainUIGeneral.SoundAgree);
        MainUIGeneral.AddDoubleClickPreventer(button);
    }

    /// <summary>
    /// Removes any UIButtonMessageEx the preview button already carries, then routes its clicks to
    /// OnRankUpInfoBtnClick with the agree sound, a course-button name and double-click prevention.
    /// </summary>
    void AddRankupInfoButtonMsg()
    {
        UIButtonMessageEx msg = rankUpCB.gameObject.GetComponent<UIButtonMessageEx>();

        if (msg != null)
            Destroy(msg);

        MainUIGeneral.AddUIButtonMessage(rankUpCB.gameObject, this.gameObject, "OnRankUpInfoBtnClick", UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddUIButtonSoundPlayer(rankUpCB.gameObject, MainUIGeneral.SoundAgree);
        MainUIGeneral.AddCourseButton(rankUpCB.gameObject, catagory, "RankUpInfo");
        MainUIGeneral.AddDoubleClickPreventer(rankUpCB.gameObject);
    }

    void EnableBottomButton()
    {
        // Passes false to HideBottomButtons so the main bottom buttons are shown.
        Main.Instance.HideBottomButtons(false);
    }
    #endregion

    #region 退場動畫設定
    /// <summary>
    /// 切換頁面前所需要的事件
    /// </summary>
    /// <param name="fn"></param>
    /// <param name="durationTime"></param>
    public override void StartFunction(UIPageEventHandler fn, float durationTime)
    {
        // Plays the in-clip when an Animation component exists, then lets the base class run the
        // transition with fn and durationTime.
        if (this.gameObject.animation != null)
            this.gameObject.animation.Play(pageInName);

        base.StartFunction(fn, durationTime);
        return;
    }

    /// <summary>
    /// 離開頁面後所需要的事件
    /// </summary>
    /// <param name="fn"></param>
    /// <param name="durationTime"></param>
    public override void LeaveFunction(UIPageEventHandler fn, float durationTime)
    {
        // Plays the out-clip when an Animation component exists before the base class handles fn
        // and durationTime.
        if (this.gameObject.animation != null)
            this.gameObject.animation.Play(pageOutName);

        base.LeaveFunction(fn, durationTime);
        return;
    }

    /// <summary>
    /// 離開現在頁面
    /// </summary>
    /// <param name="fn"></param>
    public override void LeaveFunction(UIPageEventHandler fn)
    {
        // This one-argument overload plays no clip and goes straight to the base class.
        base.LeaveFunction(fn);
    }
    #endregion

    #region OnDestroy
    void OnDestroy()
    {
        // Drops the cached component references when the page is destroyed.
        backUILabel = null;
        noUILabel = null;
        lvUILabel = null;
        leadingUILabel = null;
        hpUILabel = null;
        powUILabel = null;
        strUILabel = null;
        intUILabel = null;
        differenceEXPUILabel = null;
        differenceEXPTitleUILabel = null;
        usageLabel = null;
        rankUpCB = null;
        skillExpLabel = null;
        skillExpBar = null;
        skillLastExpLabel = null;
        skillLastExpValue = null;
        spEXPBar = null;

        MRelease.ClearAllObjectPoint(this);
    }
    #endregion
}
