/*
 * Runs the adventure selection screen: it opens the screen, shows the gold and soul totals, and
 * starts the chosen adventure. SetEnableUI rebuilds the scroll list only when "MaxAdventure" has
 * changed since the last build, and otherwise just refreshes affordability. When a row is clicked,
 * OnSelectAdventrueId picks the boss or adventure BGM, deducts the level-scaled entry price for
 * already completed adventures, refreshes the money labels and passes the adventure to the cut-in
 * screen. The cash and close buttons share a short lockout flag that EnableButton clears through
 * Invoke.
 */
using UnityEngine;
using System.Text;

public class AdventureUIManager : MonoBehaviour
{
    public HeroUnitManager unitManager_;
    public HeroGameUIMainManager uiMainManager_;
    public AdventureScrollManager scroolListManager_;
    public AdventureCutInUIManager cutInUIManager_;
    public PopupControl popupControl_;

    public UIPlayTween adventureSelectUITween_;

    public GameObject closeButton_;
    public GameObject cashButton_;

    public UILabel titleText_;

    public UILabel closeButtonText_;
    public UILabel myGoldText_;
    public UILabel mySoulText_;

    /// <summary>
    /// Set by OnSelectAdventrueId and read again by OnConfirmAdventure; it must be a key of
    /// adventureTable_g.
    /// </summary>
    int selectedAdventureId_;

    public StringBuilder stringBuilder_ = new StringBuilder();

    bool bDisableButton_;

    /// <summary>
    /// The MaxAdventure value the list was last built for. Starting at 0 forces a build on the
    /// first open unless MaxAdventure is still 0.
    /// </summary>
    public int prevAdventureId_ = 0;

    void Awake()
    {
        bDisableButton_ = false;

        UIEventListener.Get(cashButton_).onClick = null;
        UIEventListener.Get(cashButton_).onClick += CashButton;

        UIEventListener.Get(closeButton_).onClick = null;
        UIEventListener.Get(closeButton_).onClick += CloseButton;

        prevAdventureId_ = 0;
    }

    public void ResetText()
    {
        cutInUIManager_.ResetText();
    }

    /// <summary>
    /// The back key only closes an open popup; with no popup showing, it leaves this screen as it
    /// is.
    /// </summary>
    public void OnBackKey()
    {
        if (popupControl_.bShow_ == true)
        {
            popupControl_.DismissUI();
        }
    }

    public void SetEnableUI()
    {
        uiMainManager_.SetCurrentUI(this.gameObject);
        bDisableButton_ = false;
        adventureSelectUITween_.Play(true);

        titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ADVENTURE);
        closeButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_EXIT);

        HeroGlobal.Instance.ClearString();
        // Totals use "N0" grouping; for example, 12345 gold shows as 12,345 Gold in an English
        // culture.
        myGoldText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Gold", PlayerPrefs.GetInt("MyGold").ToString("N0")).ToString();
        HeroGlobal.Instance.ClearString();
        mySoulText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Soul", PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();

        int maxAdventure = PlayerPrefs.GetInt("MaxAdventure");
        // A rebuild resets the scroll position, so it happens only after a new adventure unlocks.
        // Otherwise the rows keep their place and only their gold check is rerun.
        if(prevAdventureId_ != maxAdventure)
        {
            scroolListManager_.SetItemList(this);
            prevAdventureId_ = maxAdventure;
        }
        else
        {
            scroolListManager_.UpdateScrollItem();
        }
    }

    public void CashButton(GameObject button)
    {
        if (bDisableButton_ == true)
        {
            return;
        }

        // Refreshes this screen before the billing screen opens over it; SetEnableUI clears the
        // button guard, so the guard is set after it.
        SetEnableUI();
        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);

        uiMainManager_.billingUIManager_.SetEnableUI(this.gameObject);
    }

    public void CloseButton(GameObject button)
    {
        if (bDisableButton_ == true)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);

        DismissUI();
    }

    public void OnCompletePurchased()
    {
        HeroGlobal.Instance.ClearString();
        myGoldText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Gold", PlayerPrefs.GetInt("MyGold").ToString("N0")).ToString();
        HeroGlobal.Instance.ClearString();
        mySoulText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Soul", PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();
        uiMainManager_.gameUIManager_.UpdateMyMoney();
    }

    /// <summary>
    /// Repeats the start sequence of OnSelectAdventrueId for the stored selectedAdventureId_
    /// without choosing a new one, including the same entry charge.
    /// </summary>
    public void OnConfirmAdventure()
    {
        adventureSelectUITween_.Play(false);

        AdventureInfo gameInfo = HeroGlobal.Instance.adventureTable_g[selectedAdventureId_];

        // Boss adventures 4, 9 and 12 use the boss BGM.
        if(gameInfo.id_ == 4 || gameInfo.id_ == 9 || gameInfo.id_ == 12)
        {
            unitManager_.mainManager_.PlayBgm(HeroGameMainManager.BGM_BOSS);
        }
        else
        {
            unitManager_.mainManager_.PlayBgm(HeroGameMainManager.BGM_ADVENTURE);
        }

        int maxAdventure = PlayerPrefs.GetInt("MaxAdventure");        
        if (maxAdventure > selectedAdventureId_)
        {
            
            int calEnterGold = gameInfo.enterGold_;
            int mylevel = HeroGlobal.Instance.myHeroInfo_g.level_;
            if (mylevel > 30) mylevel = 30;
            if (mylevel < 1) mylevel = 1;
            calEnterGold *= mylevel;

            int currentGold = PlayerPrefs.GetInt("MyGold") - calEnterGold;
            if (currentGold < 0)
            {
                currentGold = 0;
            }
            PlayerPrefs.SetInt("MyGold", currentGold);
        }

        HeroGlobal.Instance.ClearString();
        myGoldText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Gold", PlayerPrefs.GetInt("MyGold").ToString("N0")).ToString();
        HeroGlobal.Instance.ClearString();
        mySoulText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Soul", PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();
        uiMainManager_.gameUIManager_.UpdateMyMoney();
        
        cutInUIManager_.SetEnableUI(gameInfo);
    }

    public void OnCancelAdventure()
    {

    }

    /// <summary>
    /// Entry point from a clicked list row; AdventureListItemControl calls it only when the row is
    /// enabled and enterable.
    /// </summary>
    public void OnSelectAdventrueId(int adventureId)
    {
        selectedAdventureId_ = adventureId;
        adventureSelectUITween_.Play(false);

        AdventureInfo gameInfo = HeroGlobal.Instance.adventureTable_g[selectedAdventureId_];

        // Adventures 4, 9 and 12 play the boss BGM, the same ids that AdventureScrollManager marks
        // with boss badges.
        if (gameInfo.id_ == 4 || gameInfo.id_ == 9 || gameInfo.id_ == 12)
        {
            unitManager_.mainManager_.PlayBgm(HeroGameMainManager.BGM_BOSS);
        }
        else
        {
            unitManager_.mainManager_.PlayBgm(HeroGameMainManager.BGM_ADVENTURE);
        }


        int maxAdventure = PlayerPrefs.GetInt("MaxAdventure");
        // Only completed adventures cost gold, and the one equal to MaxAdventure is free. The
        // charge is enterGold_ times the hero level clamped to 1–30, and the balance is floored at
        // 0; for example, a price of 200 at level 12 charges 2400, so 2000 gold becomes 0.
        if(maxAdventure > selectedAdventureId_)
        {
            int calEnterGold = gameInfo.enterGold_;
            int mylevel = HeroGlobal.Instance.myHeroInfo_g.level_;
            if (mylevel > 30) mylevel = 30;
            if (mylevel < 1) mylevel = 1;
            calEnterGold *= mylevel;

            int currentGold = PlayerPrefs.GetInt("MyGold") - calEnterGold;
            if(currentGold < 0)
            {
                currentGold = 0;
            }
            PlayerPrefs.SetInt("MyGold", currentGold);
        }
        
        // Labels are refreshed after the deduction, so this screen and the main money display both
        // show the new balance before the cut-in opens.
        HeroGlobal.Instance.ClearString();
        myGoldText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Gold", PlayerPrefs.GetInt("MyGold").ToString("N0")).ToString();
        HeroGlobal.Instance.ClearString();
        mySoulText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Soul", PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();
        uiMainManager_.gameUIManager_.UpdateMyMoney();

        cutInUIManager_.SetEnableUI(gameInfo);
    }

    /// <summary>
    /// Hands control back to the main UI; the main BGM resumes only while the hero's hp is above 0.
    /// </summary>
    public void DismissUI()
    {
        adventureSelectUITween_.Play(false);
        uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);

        if (HeroGlobal.Instance.myHeroInfo_g.hp_ > 0)
        {
            unitManager_.mainManager_.PlayBgm(HeroGameMainManager.BGM_MAIN);
        }
    }

    /// <summary>
    /// Called by name through Invoke, which clears the lockout set by the cash and close buttons.
    /// </summary>
    void EnableButton()
    {
        bDisableButton_ = false;
    }
}
