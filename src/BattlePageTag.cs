/*
 * Drives one camp tab of the battle page title. Selected sets the label color and uses one
 * camp-specific sprite for every button state, while an unselected tab is gray with a shared
 * sprite. Locked shows the lock icon and disables the collider, so a locked tab cannot be clicked.
 * Camp should be set before Selected, because the sprite is chosen from it.
 */
using UnityEngine;

public class BattlePageTag : MonoBehaviour
{
    public UILabel label;
    public UISprite icon_lock;
    public UIImageButton btn;

    private bool selected;
    private bool locked;

    public int Camp
    {
        get;
        set;
    }

    public bool Selected
    {
        get
        {
            return this.selected;
        }
        set
        {
            this.selected = value;

            if (this.selected)
            {
                this.label.color = Color.red;
                string strSprite = string.Empty;
                // An unknown camp falls to the default, which leaves strSprite empty, so the
                // button gets an empty sprite name.
                switch (Camp)
                {
                    case 0: //小白龙
                        this.label.color = Color.yellow;
                        strSprite = "k02_p74";

                        break;
                    case 1: //魏国
                        this.label.color = new Color(0.82f, 0.51f, 1.0f);
                        strSprite = "k02_p72";
                        break;
                    case 2: //蜀国
                        this.label.color = Color.green;
                        strSprite = "k02_p73";
                        break;
                    case 3: //吴国
                        this.label.color = Color.red;
                        strSprite = "k02_p71";
                        break;
                    default:
                        this.label.color = Color.red;
                        break;
                }

                this.btn.normalSprite = strSprite;
                this.btn.disabledSprite = strSprite;
                this.btn.hoverSprite = strSprite;
                this.btn.pressedSprite = strSprite;
                this.btn.target.spriteName = strSprite;
            }
            else
            {
                this.label.color = Color.gray;
                string strSprite = "k02_p75";
                this.btn.normalSprite = strSprite;
                this.btn.disabledSprite = strSprite;
                this.btn.hoverSprite = strSprite;
                this.btn.pressedSprite = strSprite;
                this.btn.target.spriteName = strSprite;
            }

        }
    }

    public bool Locked
    {
        get
        {
            return locked;
        }

        set
        {
            locked = value;
            this.icon_lock.gameObject.SetActive(this.locked);
            // The collider is optional; without one, Locked only toggles the icon.
            if (this.GetComponent<Collider>() != null)
            {
                this.GetComponent<Collider>().enabled = !this.locked;
            }
        }
    }
}
