/*
 * Feeds the adventure list shown in a wrap-content scroll view. SetItemList collects the ids of
 * adventures unlocked up to the saved "MaxAdventure", resets the wrap range and scroll position,
 * and lets UIWrapContent call SetItemData for each visible row. SetItemData turns a row's real
 * index into a list position, works out the row's icon, drop item icons, boss type, affordability
 * and level-scaled price, and hands them to AdventureListItemControl.SetSlotInfo. UpdateScrollItem
 * only reruns the gold check on the six pooled rows, so SetItemList must run again when the
 * unlocked range changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdventureScrollManager : MonoBehaviour
{
    public AdventureUIManager pReceiver_;

    public UIWrapContent listWrapContent_;
    public UIScrollBar scrollBar_;
    public UIScrollView listPanel_;
    public GameObject[] itemObj_;
    /// <summary>
    /// Adventure ids in display order; the row at real index -n shows entry n.
    /// </summary>
    public List<int> itemIdList_ = new List<int>();

    /// <summary>
    /// Panel position and clip offset that SetItemList restores together, so the list starts from
    /// the same scroll position each time it is rebuilt.
    /// </summary>
    Vector3 listPosition_ = new Vector3(0, 240.0f, 0);
    Vector2 offSetPosition_ = new Vector2(0.0f, -240.0f);

    Color enableColor_ = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Fully transparent tint used to hide the slot frame of rows past the end of the list.
    /// </summary>
    Color disableColor_ = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    /// <summary>
    /// Scratch list, cleared and refilled for each row in SetItemData.
    /// </summary>
    public List<int> dropItemList_ = new List<int>();

    void Awake()
    {
        // UIWrapContent calls SetItemData whenever it places a pooled row at a new index.
        listWrapContent_.onInitializeItem = SetItemData;
    }

    public void SetItemList(AdventureUIManager pReceiver)
    {
        pReceiver_ = pReceiver;
        itemIdList_.Clear();

        int maxAdventure = PlayerPrefs.GetInt("MaxAdventure");

        // Keys from 0 up to MaxAdventure that exist in adventureTable_g are collected in key
        // order, and no key above the table's Count is checked.
        for (int i = 0; i <= HeroGlobal.Instance.adventureTable_g.Count; ++i)
        {
            if(maxAdventure < i)
            {
                break;
            }

            if(HeroGlobal.Instance.adventureTable_g.ContainsKey(i))
            {
                itemIdList_.Add(HeroGlobal.Instance.adventureTable_g[i].id_);
            }
        }
        
        // Rows move through zero and negative real indexes. For example, 5 ids give a minIndex of
        // -5, so indexes 0 to -4 show entries and -5 becomes one blank row.
        if(itemIdList_.Count > 0)
        {
            listWrapContent_.minIndex = -1 * (itemIdList_.Count);
        }
        else
        {
            listWrapContent_.minIndex = -1;
        }
        
        // Names the six pooled rows 00 to 05, so SortAlphabetically puts them back in their first
        // order before WrapContent repositions them. itemObj_ must hold at least six entries.
        for(int i = 0; i < 6; ++i)
        {
            HeroGlobal.Instance.ClearString();
            itemObj_[i].name = HeroGlobal.Instance.stringBuilder_.AppendFormat("0{0}", i).ToString();
        }
        
        listWrapContent_.SortAlphabetically();
        listWrapContent_.WrapContent();

        this.listPanel_.gameObject.transform.localPosition = listPosition_;
        this.listPanel_.panel.clipOffset = offSetPosition_;
    }

    public void UpdateScrollItem()
    {
        for (int i = 0; i < 6; ++i)
        {
            itemObj_[i].GetComponent<AdventureListItemControl>().UpdateEnterGold();
        }
    }

    void SetItemData(GameObject go, int wrapIndex, int realIndex)
    {
        // Real indexes in this list are zero or negative; for example, -2 becomes entry 2. A
        // positive index gives a negative value, and that row is left untouched.
        int realValue = realIndex * -1;

        if(realValue < 0)
        {
            return;
        }

        AdventureListItemControl itemControl = go.GetComponent<AdventureListItemControl>();

        if(itemControl == null)
        {
            return;
        }

        // Rows past the last entry are blanked and made unclickable rather than deactivated, so
        // the pooled object keeps its place in the layout.
        if(realValue >= itemIdList_.Count)
        {
            itemControl.slotEnable_ = false;
            itemControl.enterPriceText_.text = string.Empty;
            itemControl.priceIconImage_.gameObject.SetActive(false);
            itemControl.adventureNameText_.text = string.Empty;
            itemControl.slotImage_.color = disableColor_;
            itemControl.adventureIconImage_.gameObject.SetActive(false);
            itemControl.itemIcon1Image_.gameObject.SetActive(false);
            itemControl.itemIcon2Image_.gameObject.SetActive(false);
            itemControl.randomItemText_.gameObject.SetActive(false);
            return;
        }

        itemControl.adventureIconImage_.gameObject.SetActive(true);
        itemControl.slotImage_.color = enableColor_;

        AdventureInfo adventureInfo = HeroGlobal.Instance.adventureTable_g[itemIdList_[realValue]];
        int maxAdventure = PlayerPrefs.GetInt("MaxAdventure");

        bool bComplete = false;
        // Ids below MaxAdventure count as completed, and the entry equal to MaxAdventure is
        // treated as not complete.
        if(maxAdventure > itemIdList_[realValue])
        {
            bComplete = true;
        }

        string adventureIcon = string.Empty;
        int iconIndex = 1;

        // Ids up to 3 keep their number, ids 4 to 8 subtract 1, and ids above 8 subtract 2 only
        // when MaxAdventure exceeds 8, otherwise keeping 1. For example, id 6 gives adventure_05,
        // and id 12 uses its own icon name.
        if (itemIdList_[realValue] <= 3)
        {
            iconIndex = itemIdList_[realValue];
        }
        else if (itemIdList_[realValue] > 3 && itemIdList_[realValue] <= 8)
        {
            iconIndex = itemIdList_[realValue] - 1;
        }
        else if(maxAdventure > 8)
        {
            iconIndex = itemIdList_[realValue] - 2;
        }
        

        if(itemIdList_[realValue] == 12)
        {
            adventureIcon = "adventure_10";
        }
        else
        {
            HeroGlobal.Instance.ClearString();
            adventureIcon = HeroGlobal.Instance.stringBuilder_.AppendFormat("adventure_0{0}", iconIndex).ToString();
        }

        dropItemList_.Clear();
        string itemIconName1 = string.Empty;
        string itemIconName2 = string.Empty;

        // Adventures 4, 9 and 12 list no drop icons, so their rows show the random-item text.
        if (itemIdList_[realValue] == 4 || itemIdList_[realValue] == 9 || itemIdList_[realValue] == 12)
        {
            itemIconName1 = string.Empty;
            itemIconName2 = string.Empty;
        }
        else
        {
            // Some items count as drops only once the saved "GenerationCnt" reaches a threshold;
            // for example, item 9 needs 2 and item 8 needs 15. Items are read by keys 1 to Count
            // of itemTable_g.
            int generationCnt = PlayerPrefs.GetInt("GenerationCnt");
            ItemInfo dropItem;
            for (int i = 0; i < HeroGlobal.Instance.itemTable_g.Count; ++i)
            {
                dropItem = HeroGlobal.Instance.itemTable_g[i + 1];
                if (dropItem.id_ == 8 && generationCnt < 15) continue;
                if (dropItem.id_ == 9 && generationCnt < 2) continue;
                if (dropItem.id_ == 11 && generationCnt < 3) continue;
                if (dropItem.id_ == 13 && generationCnt < 5) continue;
                if (dropItem.id_ == 15 && generationCnt < 10) continue;

                if (itemIdList_[realValue] == dropItem.getAdventureId_)
                {                    
                    dropItemList_.Add(dropItem.id_);

                }
            }

            // Only one or two matching drops become icons. Three or more leave both names empty,
            // which shows the random-item text.
            if (dropItemList_.Count == 1)
            {
                dropItem = HeroGlobal.Instance.itemTable_g[dropItemList_[0]];
            
                itemIconName1 = dropItem.iconName_;
            }
            else if (dropItemList_.Count == 2)
            {
                dropItem = HeroGlobal.Instance.itemTable_g[dropItemList_[0]];
                itemIconName1 = dropItem.iconName_;
                dropItem = HeroGlobal.Instance.itemTable_g[dropItemList_[1]];
                itemIconName2 = dropItem.iconName_;
            }            
        }
        

        int bossType = 0;
        if (itemIdList_[realValue] == 4 || itemIdList_[realValue] == 9)
        {
            bossType = 1;
        }
        else if(itemIdList_[realValue] == 12)
        {
            bossType = 2;
        }

        // This first guess is replaced inside SetSlotInfo by UpdateEnterGold's check against the
        // scaled price whenever that price is positive.
        bool bEnterGold = false;
        if(adventureInfo.enterGold_ <= PlayerPrefs.GetInt("MyGold"))
        {
            bEnterGold = true;
        }

        if(maxAdventure == itemIdList_[realValue])
        {
            bEnterGold = true;
        }
        
        // The price is the table price times the hero level clamped to 1–30, the same formula
        // AdventureUIManager charges. For example, 100 at level 45 gives 3000, passed as a
        // group-separated string.
        int calEnterGold = adventureInfo.enterGold_;
        int mylevel = HeroGlobal.Instance.myHeroInfo_g.level_;
        if (mylevel > 30) mylevel = 30;
        if (mylevel < 1) mylevel = 1;
        calEnterGold *= mylevel;

        itemControl.SetSlotInfo(bComplete, bossType, bEnterGold, calEnterGold, adventureInfo.name_, calEnterGold.ToString("N0"), adventureIcon, itemIconName1, itemIconName2, adventureInfo.id_, pReceiver_);

    }
}
