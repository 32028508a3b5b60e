/*
 * Fills a recycling NGUI scroll list with twelve monster-book entries, each drawn from
 * PlayerPrefs. SetItemList rebuilds the id list 1 to 12 and sets the wrap content's lower bound to
 * the negated count. It then renames and re-sorts the five pooled rows, resets the scroll position
 * and fills those rows directly. After that, the wrap content calls SetItemData through the
 * onInitializeItem hook set in Awake each time it moves a row into a new slot. SetItemData turns
 * the row's non-positive real index into a list position, reads the per-id known flag and kill
 * count, and passes the icon name, localized texts and count to the row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml; 			//Xml 클래스 사용하기 위해 네임 스페이스 적어줌

public class MonsterBookScrollManager : MonoBehaviour 
{
	public UIWrapContent			listWrapContent_;
	public UIScrollView				listPanel_;
	public GameObject[]				itemObj_;
	
	/// <summary>
	/// Ids shown by the list. A row with real index r shows itemIdList_[-r].
	/// </summary>
	public List<int>				itemIdList_ = new List<int>();
	
	/// <summary>
	/// This value and offSetPosition_ are opposites. Moving the panel down 230 while shifting the
	/// clip offset up 230 leaves the content showing from its top.
	/// </summary>
	Vector3							listPosition_ = new Vector3(0, 230, 0);
	Vector2							offSetPosition_ = new Vector2(0, -230);
	
	/// <summary>
	/// Disabled rows are hidden by zero alpha on their sprites, not by deactivating the row object.
	/// </summary>
	Color							enableColor_ = new Color(1, 1, 1, 1);
	Color							disableColor_ = new Color(1, 1, 1, 0);
	
	void Awake()
	{
		listWrapContent_.onInitializeItem = SetItemData;
	}

	public void SetItemList()
	{
		itemIdList_.Clear();
		for(int i = 0; i < 12; ++i)
		{
			itemIdList_.Add(i+1);
		}
		
		if(itemIdList_.Count > 0)
		{
			// Real indices run downward from 0. With 12 ids they may go from 0 to -12, and the
			// slot at -12 maps to index 12, which is past the list and gets the blank branch in
			// SetItemData.
			listWrapContent_.minIndex = -itemIdList_.Count;
		}
		else
		{
			// An empty list still allows one slot, index 0, which SetItemData blanks.
			listWrapContent_.minIndex = -1;
		}
		
		// Names "00" to "04" make SortAlphabetically order the pooled rows as in itemObj_, which
		// needs at least five entries.
		for(int i = 0; i < 5; ++i)
		{
			// AppendFormat adds to whatever the shared builder already holds, so ClearString is
			// called before each use.
			HeroGlobal.Instance.ClearString();
			itemObj_[i].name = HeroGlobal.Instance.stringBuilder_.AppendFormat("0{0}", i).ToString();
		}
		
		listWrapContent_.SortAlphabetically();
		listWrapContent_.WrapContent();
		
		listPanel_.Scroll(0);
		listPanel_.gameObject.transform.localPosition = listPosition_;
		listPanel_.panel.clipOffset = offSetPosition_;
		
		// Real indices 0, -1, ..., -4 map to list positions 0 to 4, so the first rows show ids 1
		// to 5 without waiting for a callback.
		for(int i = 0; i < 5; ++i)
		{
			SetItemData(itemObj_[i], i, i * -1);
		}
	}
	
	public void UpdateScrollItem()
	{
		listWrapContent_.SortAlphabetically();
		listWrapContent_.WrapContent();
	}
	
	void SetItemData(GameObject go, int wrapIndex, int realIndex)
	{
		// Example: a real index of -3 gives index 3, which is itemId 4.
		int index = realIndex * -1;
		
		// Positive real indices lie above the first entry and are left untouched.
		if(index < 0)
		{
			return;
		}
		
		EnemyBookListItemControl obj = go.GetComponent<EnemyBookListItemControl>();		
		
		if(obj == null)
		{
			return;
		}
		
		if(index >= itemIdList_.Count)
		{
			obj.enemyNameText_.text = string.Empty;
			obj.enemyDescText_.text = string.Empty;
			obj.enemyCntText_.text = string.Empty;
			obj.slotImage_.color = disableColor_;
			obj.enemyIconBoxImage_.color = disableColor_;
			obj.enemyIconImage_.color = disableColor_;
		}
		else
		{
			obj.slotImage_.color = enableColor_;
			obj.enemyIconBoxImage_.color = enableColor_;
			obj.enemyIconImage_.color = enableColor_;

			
			int itemId = itemIdList_[index]; 
			string playerPrefsKey = string.Empty;
			HeroGlobal.Instance.ClearString();
			playerPrefsKey = HeroGlobal.Instance.stringBuilder_.AppendFormat("MonsterKnown{0}", itemId).ToString();
			// GetInt returns 0 for a key never saved, so a monster counts as known only when
			// exactly 1 was stored.
			int known = PlayerPrefs.GetInt(playerPrefsKey);
			
			bool bKnown = false;
			if(known == 1)
			{
				bKnown = true;
			}
			
			string iconName = string.Empty;
			HeroGlobal.Instance.ClearString();
			// Ids outside 1 to 12 keep this default icon.
			string monName = "monster01";
			if(itemId == 1)
            {
				monName = "monster01";
			}
			else if(itemId == 2)
            {
				monName = "monster02";
			}
			else if(itemId == 3)
            {
				monName = "monster03";
			}
			else if(itemId == 4)
            {
				monName = "monster03_b";
			}
			else if(itemId == 5)
            {
				monName = "monster04";
			}
			else if(itemId == 6)
            {
				monName = "monster05";
			}
			else if(itemId == 7)
            {
				monName = "monster06";
			}
			else if(itemId == 8)
            {
				monName = "monster07";
			}
			else if(itemId == 9)
            {
				monName = "monster07_b";
			}
			else if(itemId == 10)
            {
				monName = "monster08";
			}
			else if(itemId == 11)
            {
				monName = "monster09";
			}
			else if(itemId == 12)
            {
				monName = "monster10";
			}
            iconName = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}", monName).ToString();
			
			playerPrefsKey = string.Empty;
			HeroGlobal.Instance.ClearString();
			playerPrefsKey = HeroGlobal.Instance.stringBuilder_.AppendFormat("MonsterKillCnt{0}", itemId).ToString();
			int killCnt = PlayerPrefs.GetInt(playerPrefsKey);
			
			string cntStr = string.Empty;
			HeroGlobal.Instance.ClearString();
			// "N0" adds digit grouping with no decimals under the current culture, so a count of
			// 1234 shows as "1,234" followed by the localized kill label.
			cntStr = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} {1}", killCnt.ToString("N0"), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_MONSTER_KILL_CNT)).ToString();
			
			// Text ids are consecutive per monster: itemId 1 uses the first name and description, and
			// itemId 12 the twelfth.
			obj.SetSlotInfo(bKnown, iconName, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_MONSTER_NAME_1 + (itemId - 1)), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_MONSTER_DESC_1 + (itemId - 1)), cntStr);
		}
	}
}
