/*
 * Shows the reward screen after an adventure and applies the reward. SetEnableUI opens the panel
 * and either grants gold at once, saving it to "MyGold" and refreshing the money, achievement and
 * upgrade displays, or shows an item, adding it to the inventory only when none is held yet. A
 * duplicate item is remembered in bItemBuildUp_ and getItemId_ and passed to ItemBuildUpUIManager
 * when DismissUI runs from the confirm button or the back key. The share buttons post the item
 * name with localized text through SocialManager and do nothing for gold rewards, and all buttons
 * share a short lockout flag.
 */
using UnityEngine;

public class AdventureResultUIManager : MonoBehaviour
{
    public HeroUnitManager unitManager_;
    public SocialManager socialManager_;
    public HeroGameUIMainManager uiMainManager_;
    public AdventureCutInUIManager cutInUIManager_;
    public ItemBuildUpUIManager itemBuildUpUIManager_;

    public UIPlayTween resultTween_;
    public UIPlayTween resultBgTween_;

    public GameObject itemBoxObj_;
    public GameObject goldBoxObj_;
    
    public UILabel titleText_;
    public UILabel subTitleText_;
    public UILabel itemNameText_;
    public UILabel itemDescText_;
    public UILabel goldText_;
    public UILabel confirmButtonText_;
    public UILabel shareNoticeText_;

    public UISprite itemIconSprite_;

    public GameObject confirmButton_;
    public GameObject faceBookButton_;
    public GameObject twitterButton_;
    public GameObject instargramButton_;
    /// <summary>
    /// Set by any button press and cleared by EnableButton after a short Invoke delay, so repeated
    /// taps within that window are ignored.
    /// </summary>
    bool bDisableButton_;

    /// <summary>
    /// True when the granted item was already owned. DismissUI then opens the build-up screen for
    /// getItemId_ instead of returning to the main UI.
    /// </summary>
    bool bItemBuildUp_;
    int getItemId_;
    bool bGetItem_;

    /// <summary>
    /// Set in SetEnableUI; when true, DismissUI does not switch back to the main BGM.
    /// </summary>
    bool bTreasureBox_;

    public bool bShow_;

    void Awake()
    {
        bDisableButton_ = false;
        bItemBuildUp_ = false;
        bShow_ = false;

        // Setting onClick to null first drops any handler already on this button's listener, so
        // only this component's method runs on a click.
        UIEventListener.Get(confirmButton_).onClick = null;
        UIEventListener.Get(confirmButton_).onClick += ConfirmButton;

        UIEventListener.Get(faceBookButton_).onClick = null;
        UIEventListener.Get(faceBookButton_).onClick += FaceBookButton;

        UIEventListener.Get(twitterButton_).onClick = null;
        UIEventListener.Get(twitterButton_).onClick += TwitterButton;

        UIEventListener.Get(instargramButton_).onClick = null;
        UIEventListener.Get(instargramButton_).onClick += InstargramButton;
        
    }
    
    public void OnBackKey()
    {
        DismissUI();
    }

    /// <summary>
    /// getValue is an item id into itemTable_g when bGetItem is true, and otherwise a gold amount
    /// added to the saved total. bTreasureBox only changes the music choice on dismiss.
    /// </summary>
    public void SetEnableUI(bool bGetItem, int getValue, bool bTreasureBox = false)
    {
        uiMainManager_.SetCurrentUI(this.gameObject);
        resultTween_.Play(true);
        resultBgTween_.Play(true);
        bShow_ = true;
        bTreasureBox_ = bTreasureBox;

        titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ADVENTURE_RESULT_TITLE);
        shareNoticeText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SHARE_THIS_GAME);
        confirmButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM);

        if (bGetItem)
        {
            bGetItem_ = true;

            subTitleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ADVENTURE_GET_ITEM);
            itemBoxObj_.SetActive(true);
            goldBoxObj_.SetActive(false);

            ItemInfo getItemInfo = HeroGlobal.Instance.itemTable_g[getValue];
            HeroGlobal.Instance.ClearString();
            itemNameText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("[{0}]", getItemInfo.name_).ToString();
            itemDescText_.text = getItemInfo.desc_;
            itemIconSprite_.spriteName = getItemInfo.iconName_;
            
            // A held count above zero means a duplicate: the item is not added again and is queued
            // for the build-up screen. Otherwise one copy is added now and nothing is queued.
            int haveItem = HeroGlobal.Instance.haveItemList_g[getValue];
            if (haveItem > 0)
            {
                bItemBuildUp_ = true;
                getItemId_ = getValue;
            }
            else
            {
                bItemBuildUp_ = false;
                getItemId_ = 0;
                unitManager_.statusManager_.itemManager_.AddItem(getValue, 1);
            }
        }
        else
        {
            bGetItem_ = false;

            subTitleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ADVENTURE_GET_GOLD);
            HeroGlobal.Instance.ClearString();
            goldText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Gold", getValue).ToString();
            // Gold is granted as soon as the screen opens, before the player confirms; for
            // example, 1200 saved plus a reward of 300 stores 1500.
            int mygold = PlayerPrefs.GetInt("MyGold");
            PlayerPrefs.SetInt("MyGold", mygold + getValue);
            uiMainManager_.gameUIManager_.UpdateMyMoney();
            unitManager_.mainManager_.achievementManager_.SetType9();
            unitManager_.mainManager_.uiMainManager_.gameUIManager_.CheckEnableUpgrade();

            itemBoxObj_.SetActive(false);
            goldBoxObj_.SetActive(true);

            bItemBuildUp_ = false;
            getItemId_ = 0;
        }
    }

    /// <summary>
    /// With a duplicate item queued, only the build-up screen opens here, and the result tweens are
    /// reversed at the end. Otherwise the main UI becomes current, and a saved "GameClear" value of
    /// 1 is reset to 0 and opens the ending screen, returning before any BGM change.
    /// </summary>
    public void DismissUI()
    {
        cutInUIManager_.DismissUI();
        bShow_ = false;

        if (bItemBuildUp_)
        {
            itemBuildUpUIManager_.SetEnableUI(getItemId_);
        }
        else
        {
            cutInUIManager_.DismissUI();
            uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
            resultTween_.Play(false);
            resultBgTween_.Play(false);

            int gameClearFlag = PlayerPrefs.GetInt("GameClear");

            if (gameClearFlag == 1)
            {
                PlayerPrefs.SetInt("GameClear", 0);
                uiMainManager_.endingUIManager_.SetEnableUI();
                return;
            }
        }

        // Treasure box results keep the current music, and other results return to the main BGM.
        if (!bTreasureBox_)
        {
            unitManager_.mainManager_.PlayBgm(HeroGameMainManager.BGM_MAIN);
        }

        resultTween_.Play(false);
        resultBgTween_.Play(false);
    }
    
    public void ConfirmButton(GameObject button)
    {
        if (bDisableButton_ == true)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.5f);

        DismissUI();
    }

    /// <summary>
    /// Sharing works only for item rewards. The message reuses the bracketed item name already on
    /// screen, followed by localized share text and a store page line.
    /// </summary>
    public void FaceBookButton(GameObject button)
    {
        if(bGetItem_ == false)
        {
            return;
        }

        if (bDisableButton_ == true)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);

        HeroGlobal.Instance.ClearString();
        string feedMsg = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} {1}\n{2}\n https://play.google.com/store/apps/details?id=com.Elrorel.HeroWakeUp", itemNameText_.text, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SHARE_GET_ITEM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SNS_MENT_1)).ToString();
        socialManager_.PostFBMessage(feedMsg);
    }

    public void TwitterButton(GameObject button)
    {
        if (bGetItem_ == false)
        {
            return;
        }

        if (bDisableButton_ == true)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);

        HeroGlobal.Instance.ClearString();
        string feedMsg = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} {1}\n{2}\n https://play.google.com/store/apps/details?id=com.Elrorel.HeroWakeUp", itemNameText_.text, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SHARE_GET_ITEM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SNS_MENT_1)).ToString();
        socialManager_.PostTwitterImageDirect(feedMsg);
    }

    /// <summary>
    /// Behaves like the other share buttons, but its message has no store page line.
    /// </summary>
    public void InstargramButton(GameObject button)
    {
        if (bGetItem_ == false)
        {
            return;
        }

        if (bDisableButton_ == true)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);

        HeroGlobal.Instance.ClearString();
        string feedMsg = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} {1}\n{2}", itemNameText_.text, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SHARE_GET_ITEM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SNS_MENT_1)).ToString();
        socialManager_.PostInstagramDirect(feedMsg);
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it would leave the button lockout set for good.
    /// </summary>
    void EnableButton()
    {
        bDisableButton_ = false;
    }
}
