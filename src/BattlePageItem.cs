/*
 * Renders one reusable slot of the battle list, either a level group (name, title, activity bonus
 * and countdown) or a single level (stamina cost and difficulty). Each setter rewrites the labels,
 * background skin, button state and clear/new badge, so a recycled slot shows nothing left over
 * from earlier data. Assigning null deactivates the slot. The badge pulses through a TweenAlpha
 * while a slot is new, and that tween is removed once the slot shows as cleared.
 */
using Game;
using UnityEngine;

public class BattlePageItem : MonoBehaviour
{
    // Bottom labels' color will be different when its value is changed.
    public Color[] bottomLabelColor;
    /// <summary>
    /// Indexed by camp in SetupBackground; a camp at or beyond the array length leaves the current
    /// skin unchanged.
    /// </summary>
    public UIButtonSkin[] backgroundSkin;
    public UISprite clearNew;
    /// <summary>
    /// bottomLabelColor needs at least four entries: index 0 for bottom label 1, 1 for label 2, 2
    /// for label 3, and 3 as the tint for a disabled button or short stamina.
    /// </summary>
    public UILabel labelTitle, labelBottom1, labelBottom2, labelBottom3;
    public UIImageButton button;
    
    // For pending reuse item.
    private LevelGroup levelGroup;
    /// <summary>
    /// Kept only for the getter; the setter does all the rendering.
    /// </summary>
    private Level level;

    // For displaying activities.
    static private int[] formationString =
    {
        5000304,5000306,5000312,5000305,
        -1,-1,-1,-1,-1,-1,-1,
        5000317
    };
    /// <summary>
    /// Rows are chosen by unit (days, hours, minutes) and columns by state: 0 while the activity
    /// runs (time to the end), 1 before it starts (time to the next start).
    /// </summary>
    static private int[,] timeFormationString =
    {
        {5000307, 5000313},
        {5000308, 5000314},
        {5000309, 5000315}
    };

    /// <summary>
    /// Setting null hides the slot; a non-null value fully redraws it, so the same slot can be
    /// reused for another group.
    /// </summary>
    public LevelGroup LevelGroup
    {
        get
        {
            return levelGroup;
        }
        set
        {
            levelGroup = value;
            if (levelGroup == null)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            this.SetupBackground(this.levelGroup.Info.m_Camp);
            labelTitle.pivot = UIWidget.Pivot.TopLeft;
            labelTitle.text = levelGroup.Info.Name;
            this.labelTitle.transform.localPosition = new Vector3(-183f, 7f, -1f);

            // A group without an open activity is always enabled; otherwise the button follows the
            // activity's availability.
            button.isEnabled = this.levelGroup.OpenActivity != null ? this.levelGroup.OpenActivity.IsAvailable : true;

            // Color
            this.button.target.color = button.isEnabled ? Color.white : this.bottomLabelColor[3];

            // A running bonus activity takes priority; otherwise the open activity is shown, which
            // may itself be null.
            Activity displayedActivity = levelGroup.BonusActivity != null && levelGroup.BonusActivity.IsAvailable
                                        ? levelGroup.BonusActivity : levelGroup.OpenActivity;
            if (displayedActivity != null)
            {
                // formationString is indexed by the activity type minus 1, so the types must run
                // from 1 to 12; entries of -1 produce an empty label. BonusFactor is divided by
                // 100, so 150 formats as 1.5.
                int index = (int)displayedActivity.Type - 1;
                labelBottom1.text = formationString[index] < 0
                                    ? string.Empty
                                    : string.Format(MainUIGeneral.FormatString(formationString[index]),
                                    displayedActivity.BonusFactor / 100f);
                labelBottom1.pivot = UIWidget.Pivot.Right;
                labelBottom1.color = bottomLabelColor[0];
                this.labelBottom1.transform.localPosition = new Vector3(170f, 20f, -1f);
                this.labelBottom1.transform.localScale = new Vector3(18f, 18f, 18f);

                // Set the time label, if neccessary.
                if (displayedActivity.IsEveryDay && displayedActivity.IsWholeDay)
                {
                    this.labelBottom3.text = string.Empty;
                }
                else
                {
                    bool inActivity = displayedActivity.IsAvailable;
                    System.DateTimeOffset targetTime = inActivity
                                                       ? displayedActivity.EndTime : displayedActivity.NextStartTime;
                    int timeIndex = inActivity ? 0 : 1;
                    // Only the largest non-zero unit is shown, read from the TimeSpan components:
                    // 1 day 5 h shows 1 (day row), 3 h 20 m shows 3 (hour row), 45 m shows 45
                    // (minute row); a negative or zero delta falls through to minutes.
                    System.TimeSpan timeDelta = targetTime - ServerTime.Now;

                    // If more that 1 day, then replace it into days.
                    if (timeDelta.Days > 0)
                    {
                        this.labelBottom3.text =
                            string.Format(MainUIGeneral.FormatString(timeFormationString[0, timeIndex]), timeDelta.Days);
                    }
                    else if (timeDelta.Hours > 0)
                    {
                        this.labelBottom3.text =
                            string.Format(MainUIGeneral.FormatString(timeFormationString[1, timeIndex]), timeDelta.Hours);
                    }
                    else
                    {
                        this.labelBottom3.text =
                            string.Format(MainUIGeneral.FormatString(timeFormationString[2, timeIndex]), timeDelta.Minutes);
                    }
                }
                labelBottom3.pivot = UIWidget.Pivot.Right;
                labelBottom3.color = bottomLabelColor[2];
                this.labelBottom3.transform.localPosition = new Vector3(190f, -25f, -1f);
                this.labelBottom3.transform.localScale = new Vector3(18f, 18f, 18f);
            }
            else
            {
                labelBottom1.text = string.Empty;
                labelBottom3.text = string.Empty;
            }

            // Setup Bottom title normally.
            this.labelBottom2.text = levelGroup.Info.Title;
            labelBottom2.pivot = UIWidget.Pivot.Left;
            labelBottom2.color = bottomLabelColor[1];
            this.labelBottom2.transform.localPosition = new Vector3(-183f, 20f, -1f);
            this.labelBottom2.transform.localScale = new Vector3(18f, 18f, 1f);

            // The badge is re-enabled first because a previous occupant of the slot may have
            // hidden it.
            clearNew.enabled = true;
            if (GameApp.Instance.SelfData.IsLevelGroupClear(levelGroup.Info.m_ID))
            {
                this.SetupClear();
            }
            else if (GameApp.Instance.SelfData.IsNewLevelGroup(levelGroup.Info.m_ID))
            {
                this.SetupNew();
            }
            else
            {
                clearNew.enabled = false;
            }
        }
    }

    /// <summary>
    /// Draws a single level instead of a group; the same widgets are reused, so every label and
    /// color is set again here.
    /// </summary>
    public Level Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
            if (level == null)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);

            LevelGroupInfo lginfo = level.LevelGroupInfo;
            // Without group info the background keeps whatever skin the slot had before.
            if (lginfo != null)
            {
                this.SetupBackground(lginfo.m_Camp);
            }

            labelTitle.text = level.Info.Name;
            
            labelBottom1.text = string.Empty;
            labelBottom1.color = bottomLabelColor[0];

            labelBottom2.text = CommonData.Instance.TranslatedString(5000310) + level.StaminaCost.ToString();
            // Stamina below the cost turns the cost label red and, further down, tints the button
            // with bottomLabelColor[3], but the button stays enabled.
            if (GameApp.Instance.SelfData.Stamina >= level.StaminaCost)
            {
                labelBottom2.color = bottomLabelColor[1];
            }
            else
            {
                labelBottom2.color = new Color(1,0,0);
            }

            labelBottom3.text = CommonData.Instance.TranslatedString(5000311) + level.Info.m_Difficulty.ToString();
            labelBottom3.color = bottomLabelColor[2];

            clearNew.enabled = true;
            if (GameApp.Instance.SelfData.IsLevelClear(level.Info.m_ID))
            {
                this.SetupClear();
            }
            else if (GameApp.Instance.SelfData.IsNewLevel(level.Info.m_ID))
            {
                this.SetupNew();
            }
            else
            {
                clearNew.enabled = false;
            }

            // A reused slot may have been disabled by a level group whose activity was closed.
            button.isEnabled = true;
            button.target.color = GameApp.Instance.SelfData.Stamina >= level.StaminaCost ? Color.white : this.bottomLabelColor[3];
        }
    }

    /// <summary>
    /// Removes any pulse left by SetupNew and restores full opacity so the clear badge shows solid.
    /// </summary>
    private void SetupClear()
    {
        clearNew.spriteName = "k02_p63";
        TweenAlpha tA = clearNew.GetComponent<TweenAlpha>();
        if (tA != null)
        {
            Destroy(tA);
            clearNew.color = new Color(1f,1f,1f);
        }
    }

    private void SetupNew()
    {
        clearNew.spriteName = "k02_p64";
        // The tween is added only once, so repeated redraws of a new item do not stack pulses; it
        // fades alpha toward 0.3 over 1 s and ping-pongs back.
        if (clearNew.GetComponent<TweenAlpha>() == null)
        {
            TweenAlpha alpha = TweenAlpha.Begin(clearNew.gameObject, 1f, 0.3f);
            alpha.method = UITweener.Method.EaseIn;
            alpha.style = UITweener.Style.PingPong;
        }
    }

    /// <summary>
    /// style is the camp index; every sprite state and the current sprite are copied from that
    /// skin.
    /// </summary>
    private void SetupBackground(int style)
    {
        if (backgroundSkin != null && backgroundSkin.Length > style)
        {
            UIButtonSkin skin = backgroundSkin[style];
            button.normalSprite = skin.normalSprite;
            button.hoverSprite = skin.hoverSprite;
            button.pressedSprite = skin.pressedSprite;
            button.disabledSprite = skin.disabledSprite;
            button.target.spriteName = skin.normalSprite;
        }
    }

    private void OnDestroy()
    {
        MRelease.ClearAllObjectPoint(this);
    }
}
