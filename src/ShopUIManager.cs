/*
 * Runs the shop panel, where the player spends Soul on potions and Gold on four upgrade tracks:
 * wear (HP), power, lucky and NPC. SetEnableUI rebuilds the whole panel from PlayerPrefs and the
 * HeroGlobal tables. The purchase and upgrade handlers read the same PlayerPrefs keys, check cost
 * and limits, write the new values back, and then update only the labels and sprites they changed.
 * One bDisableButton_ flag debounces every handler, and EnableButton clears it 0.3 seconds later
 * through Invoke. While bShowUI_ is set, FixedUpdate steps the hero preview through the four head
 * and body frames that UpdatePlayerResource builds.
 */
using UnityEngine;

public class ShopUIManager : MonoBehaviour
{
    /// <summary>
    /// The potion price is charged in Soul, not Gold. Awake writes it into potionPriceText_ once.
    /// </summary>
    public const int    POTION_PRICE    = 50;
    /// <summary>
    /// Number of arrow sprites per upgrade track that SetEnableUI turns grey. Each of the four
    /// progress arrays must hold at least this many entries.
    /// </summary>
    public const int    MAX_STATUS      = 10;
    /// <summary>
    /// Length of the preview animation cycle. headSpriteNames_ and bodySpriteNames_ need at least
    /// four entries, because UpdatePlayerResource fills indices 0 to 3.
    /// </summary>
    public const int    MAX_FRAME_CNT   = 4;
    /// <summary>
    /// Cap on stored potions. PotionBuyButton refuses at this count, OnBuyPotionConfirm clamps to
    /// it, and the count label shows it as the denominator, as in "3/9".
    /// </summary>
    public const int    MAX_POTION_CNT  = 9;

    public HeroGameUIMainManager    uiMainManager_;
    public StatusManager            statusManager_;
    public PopupControl             popupControl_;

    public UIPlayTween              shopUITween_;
    public GameObject               cashButton_;
    public GameObject               potionUseButton_;
    public GameObject               potionBuyButton_;
    public GameObject               itemChangeButton_;
    public GameObject               upgradeWearButton_;
    public GameObject               upgradePowerButton_;
    public GameObject               upgradeLuckyButton_;
    public GameObject               upgradeNpcButton_;
    public GameObject               closeButton_;

    public UISprite                 potionSprite_;
    public UISprite[]               unitSprites_;
    public UISprite[]               hpBar_;
    public UISprite[]               hpSlotBar_;
    public UISprite[]               equipItemSprite_;
    public UISprite[]               progressWearSprite_;
    public UISprite[]               progressPowerSprite_;
    public UISprite[]               progressLuckySprite_;
    public UISprite[]               progressNpcSprite_;

    public UILabel                  myGoldText_;
    public UILabel                  mySoulText_;
    public UILabel                  titleText_;
    public UILabel                  potionCntText_;
    public UILabel                  potionPriceText_;
    public UILabel                  wearDescText_;
    public UILabel                  wearPriceText_;
    public UILabel                  powerDescText_;
    public UILabel                  powerPriceText_;
    public UILabel                  luckyDescText_;
    public UILabel                  luckyPriceText_;
    public UILabel                  npcDescText_;
    public UILabel                  npcPriceText_;
    public UILabel                  potionBuyButtonText_;
    public UILabel                  itemChangeButtonText_;
    public UILabel                  wearUpgradeButtonText_;
    public UILabel                  powerUpgradeButtonText_;
    public UILabel                  luckyUpgradeButtonText_;
    public UILabel                  npcUpgradeButtonText_;
    public UILabel                  closeButtonText_;
    public UILabel[]                itemBuildUpText_;

    /// <summary>
    /// Public, but Awake replaces it with a newly added SimpleTimer component, so anything assigned
    /// in the inspector is discarded.
    /// </summary>
    public SimpleTimer              frameTimer_;
    /// <summary>
    /// Seconds between preview frames. Awake sets it to 0.2.
    /// </summary>
    private float                   frameInterval_;
    /// <summary>
    /// Index into the head and body name arrays. It wraps to 0 at MAX_FRAME_CNT and is reset to 0
    /// whenever UpdatePlayerResource rebuilds the frames.
    /// </summary>
    private int                     frameCnt_;

    /// <summary>
    /// Inspector contents are overwritten by UpdatePlayerResource each time the panel opens or the
    /// body changes.
    /// </summary>
    public string[]                 headSpriteNames_;
    public string[]                 bodySpriteNames_;


    /// <summary>
    /// Debounce flag shared by every button handler and OnBackKey. An accepted click sets it, and
    /// the EnableButton call scheduled with Invoke clears it 0.3 seconds later.
    /// </summary>
    private bool                    bDisableButton_;
    /// <summary>
    /// Gates the preview animation in FixedUpdate. SetEnableUI sets it; DismissUI and
    /// ItemChangeButton clear it.
    /// </summary>
    private bool                    bShowUI_;

    void Awake()
    {        
        bDisableButton_ = false;
        bShowUI_        = false;

        frameTimer_     = gameObject.AddComponent<SimpleTimer>();
        frameCnt_       = 0;
        frameInterval_  = 0.2f;

        // Assigning null first drops any delegates already on the listener. The += that follows
        // then leaves exactly one handler per button.
        UIEventListener.Get(cashButton_).onClick            = null;
        UIEventListener.Get(cashButton_).onClick            += CashButton;

        UIEventListener.Get(closeButton_).onClick           = null;
        UIEventListener.Get(closeButton_).onClick           += CloseButton;
        UIEventListener.Get(potionBuyButton_).onClick       = null;
        UIEventListener.Get(potionBuyButton_).onClick       += PotionBuyButton;
        UIEventListener.Get(potionUseButton_).onClick       = null;
        UIEventListener.Get(potionUseButton_).onClick       += PotionUseButton;
        UIEventListener.Get(itemChangeButton_).onClick      = null;
        UIEventListener.Get(itemChangeButton_).onClick      += ItemChangeButton;
        UIEventListener.Get(upgradeWearButton_).onClick     = null;
        UIEventListener.Get(upgradeWearButton_).onClick     += UpgradeWearButton;
        UIEventListener.Get(upgradePowerButton_).onClick    = null;
        UIEventListener.Get(upgradePowerButton_).onClick    += UpgradePowerButton;
        UIEventListener.Get(upgradeLuckyButton_).onClick    = null;
        UIEventListener.Get(upgradeLuckyButton_).onClick    += UpgradeLuckyButton;
        UIEventListener.Get(upgradeNpcButton_).onClick      = null;
        UIEventListener.Get(upgradeNpcButton_).onClick      += UpgradeNpcButton;

        // stringBuilder_ is a single buffer shared through HeroGlobal. Throughout this class,
        // ClearString is called before each AppendFormat so that every label gets only its own
        // formatted text.
        HeroGlobal.Instance.ClearString();
        potionPriceText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}", POTION_PRICE).ToString();
    }

    void FixedUpdate()
    {
        // The timer is restarted only when a frame is drawn. FixedUpdate runs on the physics step,
        // so the 0.2 second interval is rounded up to the next fixed tick.
        if (frameTimer_.GetCurrentTime() >= frameInterval_ && bShowUI_)
        {
            frameTimer_.Start();
            
            // Slot 0 of unitSprites_ is the head and slot 1 is the body. Both use the same frame
            // index, so the two parts stay in step: 0, 1, 2, 3, 0 and so on.
            unitSprites_[0].spriteName = headSpriteNames_[frameCnt_];
            unitSprites_[1].spriteName = bodySpriteNames_[frameCnt_];

            frameCnt_++;
            if (frameCnt_ >= MAX_FRAME_CNT)
            {
                frameCnt_ = 0;
            }
        }
    }

    /// <summary>
    /// Reapplies every localized label and the potion display. SetEnableUI calls it on each open,
    /// so a language change shows up the next time the shop appears.
    /// </summary>
    public void ResetText()
    {
        titleText_.text         = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_BUILD_UP);
        
        int potionCnt = PlayerPrefs.GetInt("PotionCnt");
        // PlayerPrefs.GetInt returns 0 for a missing key. A fresh save therefore shows the empty
        // potion sprite and "0/9".
        if (potionCnt == 0)
        {
            potionSprite_.spriteName = "potion_bg";
        }
        else
        {
            potionSprite_.spriteName = "potion";
        }
        
        HeroGlobal.Instance.ClearString();
        potionCntText_.text     = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}/{1}", potionCnt, MAX_POTION_CNT).ToString();
        potionBuyButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_BUY);
        itemChangeButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_CHANGE);
        wearDescText_.text      = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_SHOP_DESC_1);
        powerDescText_.text     = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_SHOP_DESC_2);
        luckyDescText_.text     = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_SHOP_DESC_3);
        npcDescText_.text       = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_SHOP_DESC_4);
        wearUpgradeButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_UPGRADE);
        powerUpgradeButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_UPGRADE);
        luckyUpgradeButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_UPGRADE);
        npcUpgradeButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_UPGRADE);
        closeButtonText_.text   = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_EXIT);
    }

    /// <summary>
    /// Makes the shop the current UI, plays the tween forward and starts the animation, then
    /// rebuilds gold, soul, HP, equipment and all four upgrade tracks from saved data.
    /// OnCompletePurchased calls it again to refresh after a purchase.
    /// </summary>
    public void SetEnableUI()
    {
        uiMainManager_.SetCurrentUI(gameObject);
        shopUITween_.Play(true);
        bShowUI_  = true;

        ResetText();
        HeroGlobal.Instance.ClearString();
        // "N0" adds digit grouping and drops decimals, so 12345 gold displays as "12,345 Gold"
        // under a culture that groups with commas.
        myGoldText_.text            = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Gold", PlayerPrefs.GetInt("MyGold").ToString("N0")).ToString();
        HeroGlobal.Instance.ClearString();
        mySoulText_.text            = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Soul", PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();

        // Runs before the animation's first tick so the preview uses the hero's current head and
        // body names, starting from frame 0.
        UpdatePlayerResource();

        // Hides all 16 bars and slots first, so the hpBar_ and hpSlotBar_ arrays need at least 16
        // entries. The two loops below then show capacity and current HP. For example, GetAddMaxHp
        // 5 and hp_ 3 show five slots, three of them filled.
        for(int i = 0; i < 16; i++)
        {
            hpBar_[i].gameObject.SetActive(false);
            hpSlotBar_[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < statusManager_.GetAddMaxHp(); i++)
        {            
            hpSlotBar_[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < HeroGlobal.Instance.myHeroInfo_g.hp_; i ++ )
        {
            hpBar_[i].gameObject.SetActive(true);            
        }

        // Equip slot 1. An id of 0 (also the result for a missing key) shows the blank icon. A
        // nonzero id that is not in itemTable_g leaves the sprite and label as they were.
        int itemId = PlayerPrefs.GetInt("EquipItem1");
      
        ItemInfo itemInfo;
        if (itemId > 0)
        {
            if (HeroGlobal.Instance.itemTable_g.ContainsKey(itemId))
            {
                itemInfo = HeroGlobal.Instance.itemTable_g[itemId];
                equipItemSprite_[0].spriteName = itemInfo.iconName_;
                // The label shows copies owned beyond the first, so haveCnt 3 displays "+2" and a
                // single copy shows nothing.
                int haveCnt = HeroGlobal.Instance.haveItemList_g[itemId];
                if (haveCnt == 1)
                {
                    itemBuildUpText_[0].text = string.Empty;
                }
                else
                {
                    HeroGlobal.Instance.ClearString();
                    itemBuildUpText_[0].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", haveCnt - 1).ToString(); 
                }
            }
        }
        else
        {
            equipItemSprite_[0].spriteName = "itemicon_b";
            itemBuildUpText_[0].text = string.Empty;
        }

        itemId = PlayerPrefs.GetInt("EquipItem2");
        if (itemId > 0)
        {
            if (HeroGlobal.Instance.itemTable_g.ContainsKey(itemId))
            {
                itemInfo = HeroGlobal.Instance.itemTable_g[itemId];
                equipItemSprite_[1].spriteName = itemInfo.iconName_;
                int haveCnt = HeroGlobal.Instance.haveItemList_g[itemId];
                if (haveCnt == 1)
                {
                    itemBuildUpText_[1].text = string.Empty;
                }
                else
                {
                    HeroGlobal.Instance.ClearString();
                    itemBuildUpText_[1].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", haveCnt - 1).ToString();
                }
            }
        }
        else
        {
            equipItemSprite_[1].spriteName = "itemicon_b";
            itemBuildUpText_[1].text = string.Empty;
        }

        itemId = PlayerPrefs.GetInt("EquipItem3");
        if (itemId > 0)
        {
            if (HeroGlobal.Instance.itemTable_g.ContainsKey(itemId))
            {
                itemInfo = HeroGlobal.Instance.itemTable_g[itemId];
                equipItemSprite_[2].spriteName = itemInfo.iconName_;
                int haveCnt = HeroGlobal.Instance.haveItemList_g[itemId];
                if (haveCnt == 1)
                {
                    itemBuildUpText_[2].text = string.Empty;
                }
                else
                {
                    HeroGlobal.Instance.ClearString();
                    itemBuildUpText_[2].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", haveCnt - 1).ToString();
                }
            }
        }
        else
        {
            // When the third slot is empty, its sprite depends on OpenEquipSlot: "itemicon_s" when
            // it is 0, and the same blank "itemicon_b" the other slots use otherwise.
            int openSlot = PlayerPrefs.GetInt("OpenEquipSlot");
            if (openSlot == 0)
            {
                equipItemSprite_[2].spriteName = "itemicon_s";
            }
            else
            {
                equipItemSprite_[2].spriteName = "itemicon_b";
            }
            itemBuildUpText_[2].text = string.Empty;
        }

        // Every arrow starts grey on each open. The loops after each price lookup then turn the
        // earned arrows yellow.
        for (int i = 0; i < MAX_STATUS; i++)
        {
            progressWearSprite_[i].spriteName   = "arrow_gr";
            progressPowerSprite_[i].spriteName  = "arrow_gr";
            progressLuckySprite_[i].spriteName  = "arrow_gr";
            progressNpcSprite_[i].spriteName    = "arrow_gr";            
        }

        // The wear track upgrades HP. The lookup asks for the next level, and a null result means
        // the track is maxed and shows "Complete".
        int levelStatusUp       = PlayerPrefs.GetInt("LevelStatusUpHP");        
        StatusInfo statusInfo   = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.HP, levelStatusUp + 1);
        if (statusInfo != null)
        {
            HeroGlobal.Instance.ClearString();
            wearPriceText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}", statusInfo.spendGold_.ToString("N0")).ToString();
        }
        else
        {
            wearPriceText_.text = "Complete";
        }        

        // The first levelStatusUp arrows turn yellow. At level 3, arrows 0 to 2 are yellow and the
        // rest stay grey.
        for (int i = 0; i < levelStatusUp; i++)
        {
            progressWearSprite_[i].spriteName   = "arrow_ye";
        }

        levelStatusUp           = PlayerPrefs.GetInt("LevelStatusUpPow");
        statusInfo              = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.PowerUp, levelStatusUp + 1);
        if (statusInfo != null)
        {
            HeroGlobal.Instance.ClearString();
            powerPriceText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}", statusInfo.spendGold_.ToString("N0")).ToString();
        }
        else
        {
            powerPriceText_.text = "Complete";
        }
        
        for (int i = 0; i < levelStatusUp; i ++)
        {
            progressPowerSprite_[i].spriteName  = "arrow_ye";
        }

        levelStatusUp =PlayerPrefs.GetInt("LevelStatusUpLucky");
        statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.Lucky, levelStatusUp + 1);
        if (statusInfo != null)
        {
            HeroGlobal.Instance.ClearString();
            luckyPriceText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}", statusInfo.spendGold_.ToString("N0")).ToString();
        }
        else
        {
            luckyPriceText_.text = "Complete";
        }
        
        for (int i = 0; i < levelStatusUp; i++)
        {
            progressLuckySprite_[i].spriteName  = "arrow_ye";
        }

        levelStatusUp           = PlayerPrefs.GetInt("LevelStatusUpNpc");
        // The NPC track uses GetMaxNpcInfo and needGold_ instead of StatusInfo and spendGold_. The
        // same rule applies: look up the next level, and a null result shows "Complete".
        MaxNpcInfo maxNpcInfo   = HeroGlobal.Instance.GetMaxNpcInfo(levelStatusUp + 1);
        if (maxNpcInfo != null)
        {
            HeroGlobal.Instance.ClearString();
            npcPriceText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}", maxNpcInfo.needGold_.ToString("N0")).ToString();
        }
        else
        {
            npcPriceText_.text = "Complete";   
        }
        
        for (int i = 0; i < levelStatusUp; i ++ )
        {
            progressNpcSprite_[i].spriteName    = "arrow_ye";
        }
    }

    /// <summary>
    /// Builds the four-frame stand cycle Stand1, Stand2, Stand1, Stand3 from the hero's current
    /// head and body image names. It shows frame 0 at once and restarts the counter.
    /// UpgradeWearButton calls it again after changing the body.
    /// </summary>
    private void UpdatePlayerResource()
    {
        HeroGlobal.Instance.ClearString();
        headSpriteNames_[0] = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Head_Stand1", HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
        HeroGlobal.Instance.ClearString();
        bodySpriteNames_[0] = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Body_Stand1", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_).ToString();

        HeroGlobal.Instance.ClearString();
        headSpriteNames_[1] = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Head_Stand2", HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
        HeroGlobal.Instance.ClearString();
        bodySpriteNames_[1] = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Body_Stand2", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_).ToString();

        HeroGlobal.Instance.ClearString();
        headSpriteNames_[2] = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Head_Stand1", HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
        HeroGlobal.Instance.ClearString();
        bodySpriteNames_[2] = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Body_Stand1", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_).ToString();

        HeroGlobal.Instance.ClearString();
        headSpriteNames_[3] = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Head_Stand3", HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
        HeroGlobal.Instance.ClearString();
        bodySpriteNames_[3] = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Body_Stand3", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_).ToString();

        unitSprites_[0].spriteName = headSpriteNames_[0];
        unitSprites_[1].spriteName = bodySpriteNames_[0];

        frameCnt_   = 0;
        
    }

    /// <summary>
    /// Hides the shop and opens the billing panel, passing this gameObject. OnCompletePurchased is
    /// the public entry that reopens the shop and refreshes the money display afterwards.
    /// </summary>
    public void CashButton(GameObject button)
    {
        if (bDisableButton_)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);

        DismissUI();
        uiMainManager_.billingUIManager_.SetEnableUI(this.gameObject);
    }

    public void OnCompletePurchased()
    {
        SetEnableUI();
        uiMainManager_.gameUIManager_.UpdateMyMoney();
    }

    public void CloseButton(GameObject button)
    {
        if (bDisableButton_)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);

        DismissUI();
    }

    /// <summary>
    /// The full-stock check comes before the debounce, so a refused click does not start the 0.3
    /// second lock. The Soul check comes after it, so a click without enough Soul locks briefly and
    /// shows nothing. No Soul is spent here; OnBuyPotionConfirm does that.
    /// </summary>
    public void PotionBuyButton(GameObject button)
    {
        int potionCnt= PlayerPrefs.GetInt("PotionCnt");
        if (potionCnt >= MAX_POTION_CNT)
        {
            return;
        }

        if (bDisableButton_)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);
        
        int mySoul = PlayerPrefs.GetInt("MySoul");
        if (mySoul >= POTION_PRICE)
        {
            HeroGlobal.Instance.ClearString();
            // The message is the price followed directly by the localized confirm text, for
            // example "50" plus that text. The popup receives callback method names as strings, so
            // renaming OnBuyPotionConfirm or OnCancelButton breaks it.
            string messageString = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}{1}", POTION_PRICE, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_BUY_POTION_CONFIRM)).ToString();
            popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_BUILD_UP),
                                        messageString,
                                        this.gameObject,
                                        false, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL),
                                        "OnBuyPotionConfirm", "OnCancelButton");
        }
    }

    /// <summary>
    /// Refused when no potions are stored or when hp_ already equals the maximum from GetAddMaxHp.
    /// Otherwise, with a maximum of 5, hp_ 3 and 4 potions, the result is 3 potions, hp_ 4 and bars
    /// 0 to 3 shown.
    /// </summary>
    public void PotionUseButton(GameObject button)
    {
        int potionCnt = PlayerPrefs.GetInt("PotionCnt");
        if (potionCnt <= 0)
        {
            return;
        }

        if (statusManager_.GetAddMaxHp() == HeroGlobal.Instance.myHeroInfo_g.hp_)
        {
            return;
        }

        if (bDisableButton_)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);

        potionCnt --;
        if(potionCnt < 0)
        {
            potionCnt = 0;
        }

        PlayerPrefs.SetInt("PotionCnt", potionCnt);
        HeroGlobal.Instance.ClearString();
        potionCntText_.text     = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}/{1}", potionCnt, MAX_POTION_CNT).ToString();
        if (potionCnt == 0)
        {
            potionSprite_.spriteName = "potion_bg";
        }

        // The raised HP goes to both the shared hero info and the "HP" key, and UpdateMyHp then
        // refreshes the in-game display.
        HeroGlobal.Instance.myHeroInfo_g.hp_++;
        PlayerPrefs.SetInt("HP", HeroGlobal.Instance.myHeroInfo_g.hp_);
        // This loop only switches bars on. Bars already shown stay active.
        for (int i = 0; i < HeroGlobal.Instance.myHeroInfo_g.hp_; i++)
        {
            hpBar_[i].gameObject.SetActive(true);
        }

        uiMainManager_.gameUIManager_.UpdateMyHp();

    }

    /// <summary>
    /// Hides the shop with the reverse tween but does not call DismissUI, so uiMainManager_'s
    /// current UI is not reset here before the item equip panel opens.
    /// </summary>
    public void ItemChangeButton(GameObject button)
    {
        if (bDisableButton_)
        {
            return;
        }
        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);

        bShowUI_ = false;
        shopUITween_.Play(false);
        uiMainManager_.itemEquipUIManager_.SetEnableUI(false);
    }

    /// <summary>
    /// A maxed track or a cost above saved gold returns before the debounce, so nothing is locked.
    /// Otherwise the order is: charge gold, save the new level, show the next price, colour the
    /// arrows, maybe swap the body part, then call SaveStatusUp, add HP slots and refresh HP.
    /// </summary>
    public void UpgradeWearButton(GameObject button)
    {   
        int levelStatusUp   = PlayerPrefs.GetInt("LevelStatusUpHP");
        int myGold          = PlayerPrefs.GetInt("MyGold");
        StatusInfo statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.HP, levelStatusUp + 1);
        if (statusInfo != null)
        {
            if (statusInfo.spendGold_ > myGold)
            {
                return;
            }            
        }
        else
        {
            return;
        }
        
        if (bDisableButton_)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);
        
        uiMainManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_STATUS_UP);

        // With 1200 gold and a cost of 500, 700 is saved and the label reads "700 Gold".
        // UpdateMyMoney refreshes the game HUD from the saved value.
        myGold -= statusInfo.spendGold_;
       
        PlayerPrefs.SetInt("MyGold", myGold);
        HeroGlobal.Instance.ClearString();
        myGoldText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Gold", PlayerPrefs.GetInt("MyGold").ToString("N0")).ToString();
        uiMainManager_.gameUIManager_.UpdateMyMoney();

        levelStatusUp++;
        PlayerPrefs.SetInt("LevelStatusUpHP", levelStatusUp);
        statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.HP, levelStatusUp + 1);
        if (statusInfo != null)
        {
            HeroGlobal.Instance.ClearString();
            wearPriceText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}", statusInfo.spendGold_.ToString("N0")).ToString();
        }
        else
        {
            wearPriceText_.text = "Complete";
        }

        for (int i = 0; i < levelStatusUp; i++)
        {
            progressWearSprite_[i].spriteName = "arrow_ye";
        }

        //upgrade body parts
        if (HeroGlobal.Instance.heroResourceTable_g.ContainsKey(levelStatusUp + 1))
        {
            HeroResourceInfo heroResourceInfo   = HeroGlobal.Instance.heroResourceTable_g[levelStatusUp +1];
            // The integer overload of Random.Range excludes its maximum. If partsRange_[1] is 3
            // and partsFileName_[1] is 200, the new body file number is 200, 201 or 202.
            int randCnt = Random.Range (0, HeroGlobal.Instance.heroResourceTable_g[levelStatusUp + 1].partsRange_ [1]);
            int trgtPartsFileName = HeroGlobal.Instance.heroResourceTable_g[levelStatusUp +1].partsFileName_[1] + randCnt;
            
            // The base is capped at 9 before randCnt is added. At new level 12 with randCnt 1, the
            // key becomes "EquipBook10"; at level 4 with randCnt 0, it is "EquipBook4". That key
            // is then set to 1.
            int infoId = levelStatusUp;
            if( infoId > 9)
            {
                infoId = 9;
            }

            int equipInfoId = infoId + randCnt;            
            HeroGlobal.Instance.ClearString();
            string haveKeyString = HeroGlobal.Instance.stringBuilder_.AppendFormat("EquipBook{0}", equipInfoId).ToString();
            PlayerPrefs.SetInt(haveKeyString, 1);
            
            // The numeric file name becomes the body image name. It is saved under
            // "BodyImageName", shown on the level-up panel and applied to the player unit, and the
            // preview frames are rebuilt so the shop animation uses the new body.
            HeroGlobal.Instance.myHeroInfo_g.bodyImageName_ = trgtPartsFileName.ToString();
            PlayerPrefs.SetString("BodyImageName", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_);
            uiMainManager_.gameUIManager_.levelUpUIManager_.SetEnableUI(HeroGlobal.Instance.myHeroInfo_g.bodyImageName_);
            uiMainManager_.mainManager_.unitManager_.playerUnit_.UpdateResource();
            UpdatePlayerResource();
        }
        
        // Runs after the new level is saved. The loop that follows only switches slots on, so the
        // added capacity appears as an empty slot until HP is restored.
        statusManager_.SaveStatusUp((int)StatusUpType.HP, levelStatusUp);


        for (int i = 0; i < statusManager_.GetAddMaxHp(); i++)
        {            
            hpSlotBar_[i].gameObject.SetActive(true);
        }        

        uiMainManager_.gameUIManager_.UpdateMyHp();
    }

    /// <summary>
    /// Same flow as UpgradeWearButton, with its own key and status type, but without the body
    /// change and HP bar updates.
    /// </summary>
    public void UpgradePowerButton(GameObject button)
    {
        int levelStatusUp   = PlayerPrefs.GetInt("LevelStatusUpPow");
        int myGold          = PlayerPrefs.GetInt("MyGold");
        StatusInfo statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.PowerUp, levelStatusUp + 1);
        if (statusInfo != null)
        {
            if (statusInfo.spendGold_ > myGold)
            {
                return;
            }            
        }
        else
        {
            return;
        }
        
        if (bDisableButton_)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);
        
        uiMainManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_STATUS_UP);

        myGold -= statusInfo.spendGold_;
       
        PlayerPrefs.SetInt("MyGold", myGold);
        HeroGlobal.Instance.ClearString();
        myGoldText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Gold", PlayerPrefs.GetInt("MyGold").ToString("N0")).ToString();
        uiMainManager_.gameUIManager_.UpdateMyMoney();

        levelStatusUp++;
        PlayerPrefs.SetInt("LevelStatusUpPow", levelStatusUp);
        statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.PowerUp, levelStatusUp + 1);
        if (statusInfo != null)
        {
            HeroGlobal.Instance.ClearString();
            powerPriceText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}", statusInfo.spendGold_.ToString("N0")).ToString();
        }
        else
        {
            powerPriceText_.text = "Complete";
        }

        for (int i = 0; i < levelStatusUp; i++)
        {
            progressPowerSprite_[i].spriteName = "arrow_ye";
        }

        statusManager_.SaveStatusUp((int)StatusUpType.PowerUp, levelStatusUp);
    }
    /// <summary>
    /// Same flow as UpgradePowerButton, using the "LevelStatusUpLucky" key and StatusUpType.Lucky.
    /// </summary>
    public void UpgradeLuckyButton(GameObject button)
    {
        int levelStatusUp   = PlayerPrefs.GetInt("LevelStatusUpLucky");
        int myGold          = PlayerPrefs.GetInt("MyGold");
        StatusInfo statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.Lucky, levelStatusUp + 1);
        if (statusInfo != null)
        {
            if (statusInfo.spendGold_ > myGold)
            {
                return;
            }            
        }
        else
        {
            return;
        }
        
        if (bDisableButton_)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);

        uiMainManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_STATUS_UP);

        myGold -= statusInfo.spendGold_;
       
        PlayerPrefs.SetInt("MyGold", myGold);
        HeroGlobal.Instance.ClearString();
        myGoldText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Gold", PlayerPrefs.GetInt("MyGold").ToString("N0")).ToString();
        uiMainManager_.gameUIManager_.UpdateMyMoney();

        levelStatusUp++;
        PlayerPrefs.SetInt("LevelStatusUpLucky", levelStatusUp);
        statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.Lucky, levelStatusUp + 1);
        if (statusInfo != null)
        {
            HeroGlobal.Instance.ClearString();
            luckyPriceText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}", statusInfo.spendGold_.ToString("N0")).ToString();
        }
        else
        {
            luckyPriceText_.text = "Complete";
        }

        for (int i = 0; i < levelStatusUp; i++)
        {
            progressLuckySprite_[i].spriteName = "arrow_ye";
        }

        statusManager_.SaveStatusUp((int)StatusUpType.Lucky, levelStatusUp);
    }
    /// <summary>
    /// Cost comes from GetMaxNpcInfo and needGold_. After saving the new level it calls
    /// UpdateNpcCreateInterval on the unit manager instead of StatusManager.SaveStatusUp.
    /// </summary>
    public void UpgradeNpcButton(GameObject button)
    {
        int levelStatusUp   = PlayerPrefs.GetInt("LevelStatusUpNpc");
        int myGold          = PlayerPrefs.GetInt("MyGold");
        MaxNpcInfo maxNpcInfo = HeroGlobal.Instance.GetMaxNpcInfo(levelStatusUp +1);
        if (maxNpcInfo != null)
        {
            if (maxNpcInfo.needGold_ > myGold)
            {
                return;
            }            
        }
        else
        {
            return;
        }
        
        if (bDisableButton_)
        {
            return;
        }
                
        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);  
            
        uiMainManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_STATUS_UP);

        myGold -= maxNpcInfo.needGold_;
       
        PlayerPrefs.SetInt("MyGold", myGold);
        HeroGlobal.Instance.ClearString();
        myGoldText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Gold", PlayerPrefs.GetInt("MyGold").ToString("N0")).ToString();
        uiMainManager_.gameUIManager_.UpdateMyMoney();

        levelStatusUp++;
        PlayerPrefs.SetInt("LevelStatusUpNpc", levelStatusUp);
        maxNpcInfo = HeroGlobal.Instance.GetMaxNpcInfo (levelStatusUp + 1);
        if (maxNpcInfo != null)
        {
            HeroGlobal.Instance.ClearString();
            npcPriceText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}", maxNpcInfo.needGold_.ToString("N0")).ToString();
        }
        else
        {
            npcPriceText_.text = "Complete";
        }

        for (int i = 0; i < levelStatusUp; i++)
        {
            progressNpcSprite_[i].spriteName = "arrow_ye";
        }
        uiMainManager_.mainManager_.unitManager_.UpdateNpcCreateInterval();
    }

    /// <summary>
    /// Runs when the popup's confirm button is pressed. It deducts POTION_PRICE from the current
    /// Soul, relying on the check PotionBuyButton made before opening the popup. With 120 Soul and
    /// 8 potions, the result is 70 Soul and "9/9"; the count is clamped at MAX_POTION_CNT.
    /// </summary>
    public void OnBuyPotionConfirm()
    {
        int mySoul = PlayerPrefs.GetInt("MySoul");
        mySoul -= POTION_PRICE;
        PlayerPrefs.SetInt("MySoul", mySoul);

        HeroGlobal.Instance.ClearString();
        mySoulText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Soul", PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();
        uiMainManager_.gameUIManager_.UpdateMyMoney();

        int potionCnt= PlayerPrefs.GetInt("PotionCnt");
        potionCnt++;
        if (potionCnt > MAX_POTION_CNT)
        {
            potionCnt = MAX_POTION_CNT;
        }

        // After a purchase at least one potion is stored, so the filled sprite is always the right
        // one here.
        potionSprite_.spriteName = "potion";
        PlayerPrefs.SetInt("PotionCnt", potionCnt);
        HeroGlobal.Instance.ClearString();
        potionCntText_.text     = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}/{1}", potionCnt, MAX_POTION_CNT).ToString();
    }

    /// <summary>
    /// Named as the cancel callback in PotionBuyButton. It changes nothing, so cancelling leaves
    /// Soul and potion count untouched.
    /// </summary>
    public void OnCancelButton()
    {
    }

    /// <summary>
    /// Debounced like the buttons. An open popup is closed first; only when no popup is showing
    /// does the back key close the shop.
    /// </summary>
    public void OnBackKey()
    {
        if (bDisableButton_)
        {
            return;
        }

        bDisableButton_ = true;
        Invoke("EnableButton", 0.3f);

        if (popupControl_.bShow_)
        {
            popupControl_.DismissUI();
        }
        else
        {
            DismissUI();
        }
    }

    /// <summary>
    /// Returns true as soon as any track, checked in the order HP, power, lucky, NPC, has a next
    /// level whose cost is within saved gold. This is the condition each upgrade handler needs to
    /// pass its early returns. Gold is read once for all four checks, and maxed tracks are skipped.
    /// </summary>
    public bool CheckEnableUpgrade()
    {
        int levelStatusUp   = PlayerPrefs.GetInt("LevelStatusUpHP");
        int myGold          = PlayerPrefs.GetInt("MyGold");
        StatusInfo statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.HP, levelStatusUp + 1);
        if (statusInfo != null)
        {
            if (statusInfo.spendGold_ <= myGold)
            {
                return true;
            }
        }

        levelStatusUp = PlayerPrefs.GetInt("LevelStatusUpPow");
        statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.PowerUp, levelStatusUp + 1);
        if (statusInfo != null)
        {
            if (statusInfo.spendGold_ <= myGold)
            {
                return true;
            }
        }

        levelStatusUp = PlayerPrefs.GetInt("LevelStatusUpLucky");
        statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.Lucky, levelStatusUp + 1);
        if (statusInfo != null)
        {
            if (statusInfo.spendGold_ <= myGold)
            {
                return true;
            }
        }

        levelStatusUp = PlayerPrefs.GetInt("LevelStatusUpNpc");
        MaxNpcInfo maxNpcInfo = HeroGlobal.Instance.GetMaxNpcInfo(levelStatusUp + 1);
        if (maxNpcInfo != null)
        {
            if (maxNpcInfo.needGold_ <= myGold)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Hands the current UI back to the main manager's own gameObject, stops the preview animation
    /// and plays the shop tween in reverse.
    /// </summary>
    private void DismissUI()
    {
        bShowUI_ = false;
        uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
        shopUITween_.Play(false);
    }

    /// <summary>
    /// Reached only through Invoke("EnableButton", 0.3f), which looks the method up by name.
    /// Renaming it would leave every button locked after the first click.
    /// </summary>
    private void EnableButton()
    {
        bDisableButton_ = false;
    }

}
