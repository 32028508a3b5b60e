/*
 * Displays one row of the adventure selection list and forwards a click on that row to the
 * AdventureUIManager. AdventureScrollManager fills the row through SetSlotInfo each time the wrap
 * list reuses it, and later calls UpdateEnterGold to recheck affordability against the saved
 * "MyGold" value. A click reaches pReceiver_ only while slotEnable_ and bEnterGold_ are both true,
 * and the same flags drive the gray or white tint.
 */
using UnityEngine;

public class AdventureListItemControl : MonoBehaviour
{
    public AdventureUIManager pReceiver_;

    public UISprite slotImage_;
    public UISprite buttonImage_;
    public UISprite adventureIconImage_;
    public UISprite priceIconImage_;
    public UISprite itemIcon1Image_;
    public UISprite itemIcon2Image_;
    public UISprite bossIconImage_;
    public GameObject randomItemText_;
    public UILabel adventureNameText_;
    public UILabel enterPriceText_;
    public UILabel startButtonText_;
    int adventureId_;
    /// <summary>
    /// Public so AdventureScrollManager can switch off rows past the end of the list; SetSlotInfo
    /// turns it back on whenever the row is reused for a real entry.
    /// </summary>
    public bool slotEnable_;
    /// <summary>
    /// True when the row may be entered. UpdateEnterGold sets it from the gold check, and it is
    /// forced true for an adventure that is not yet complete.
    /// </summary>
    bool bEnterGold_;
    bool bComplete_;
    int enterGold_;

    void OnClick()
    {
        // All three conditions must hold, so rows blanked by the scroll manager stay inert even
        // though they are still on screen.
        if (pReceiver_ != null && slotEnable_ && bEnterGold_)
        {
            pReceiver_.OnSelectAdventrueId(adventureId_);
        }
    }

    public void SetSlotInfo(bool bComplete, int bossType, bool bEnterGold, int enterGold, string adventureText, string enterPriceText, string adventureIcon, string itemIconName1, string itemIconName2, int adventureId, AdventureUIManager pReceiver)
    {
        slotEnable_ = true;
        bEnterGold_ = bEnterGold;
        bComplete_ = bComplete;
        enterGold_ = enterGold;
        pReceiver_ = pReceiver;
        adventureNameText_.text = adventureText;
        adventureIconImage_.spriteName = adventureIcon;
        adventureId_ = adventureId;

        // bossType 0 hides the boss badge, and 1 and 2 pick the two boss sprites. Any other value
        // leaves the badge as the previous use of this pooled row left it.
        if (bossType == 0)
        {
            bossIconImage_.gameObject.SetActive(false);
        }
        else if (bossType == 1)
        {
            bossIconImage_.gameObject.SetActive(true);
            bossIconImage_.spriteName = "boss_m";
        }
        else if (bossType == 2)
        {
            bossIconImage_.gameObject.SetActive(true);
            bossIconImage_.spriteName = "boss_l";
        }

        // A completed adventure shows an entry price tinted by affordability. One that is not
        // complete shows the start label instead and no price.
        if (bComplete)
        {            
            enterPriceText_.text = enterPriceText;
            priceIconImage_.gameObject.SetActive(true);
            startButtonText_.gameObject.SetActive(false);

            if (bEnterGold)
            {
                buttonImage_.color = Color.white;
                enterPriceText_.color = Color.white;
                priceIconImage_.color = Color.white;
            }
            else
            {
                buttonImage_.color = Color.gray;
                enterPriceText_.color = Color.gray;
                priceIconImage_.color = Color.gray;
            }
        }
        else
        {
            enterPriceText_.text = string.Empty;
            priceIconImage_.gameObject.SetActive(false);
            startButtonText_.gameObject.SetActive(true);
            buttonImage_.color = Color.white;
        }
        
        // With no drop icons, the random-item label is shown instead. Otherwise each non-empty
        // name shows its icon. Both names must be non-null, because Length is read on them.
        if(itemIconName1 == string.Empty && itemIconName2 == string.Empty)
        {
            randomItemText_.SetActive(true);
            itemIcon1Image_.gameObject.SetActive(false);
            itemIcon2Image_.gameObject.SetActive(false);
        }
        else
        {
            randomItemText_.SetActive(false);

            if(itemIconName1.Length > 0)
            {
                itemIcon1Image_.gameObject.SetActive(true);
                itemIcon1Image_.spriteName = itemIconName1;
            }
            else
            {
                itemIcon1Image_.gameObject.SetActive(false);
            }

            if(itemIconName2.Length > 0)
            {
                itemIcon2Image_.gameObject.SetActive(true);
                itemIcon2Image_.spriteName = itemIconName2;
            }
            else
            {
                itemIcon2Image_.gameObject.SetActive(false);
            }
        }

        adventureNameText_.color = Color.yellow;
        adventureIconImage_.color = Color.white;

        // Runs last, so the live gold check overrides the bEnterGold_ value and the tints chosen
        // above whenever the stored price is positive.
        UpdateEnterGold();
    }

    /// <summary>
    /// Re-derives bEnterGold_ and the tints from the stored price and the current "MyGold" value;
    /// for example, a price of 500 with 300 gold grays the button. A price of 0 or less keeps the
    /// current flag, and an adventure that is not complete ends white and enterable whatever the
    /// gold check said.
    /// </summary>
    public void UpdateEnterGold()
    {
        if (enterGold_ > 0)
        {
            if (enterGold_ > PlayerPrefs.GetInt("MyGold"))
            {
                bEnterGold_ = false;
                buttonImage_.color = Color.gray;
                enterPriceText_.color = Color.gray;
                priceIconImage_.color = Color.gray;

            }
            else
            {
                bEnterGold_ = true;
                buttonImage_.color = Color.white;
                enterPriceText_.color = Color.white;
                priceIconImage_.color = Color.white;
            }
        }

        if (!bComplete_)
        {
            bEnterGold_ = true;
            buttonImage_.color = Color.white;
        }
    }
}
