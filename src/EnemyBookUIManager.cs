/*
 * Shows the field enemy book. SetEnableUI makes it the current UI, plays its tween in, sets its
 * texts and rebuilds the list. SetItemList collects the NPC ids found in the global table and
 * bounds the wrap content by that count. It then renames and re-sorts the pooled rows, resets the
 * scroll and clip, and fills each row. After that the wrap content calls SetItemData as rows wrap.
 * Back and Close share a half-second lock against repeated presses.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Field enemy book, opened from the achievement screen and returned to it by Back. Its list works
/// like MonsterBookScrollManager's: pooled rows on a UIWrapContent, entry n at real index -n.
/// </summary>
public class EnemyBookUIManager : MonoBehaviour {

	public HeroGameUIMainManager	uiMainManager_			= null;
	public AchievementUIManager		achievementUIManager_	= null;

	public UIPlayTween				enemyBookTween_			= null;

	public UIWrapContent			listWrapContent_		= null;
	public UIScrollView				listPanel_				= null;
	public GameObject[]				itemObj_				= null;

	public GameObject				closeButton_			= null;
	public GameObject				backButton_				= null;

	public UILabel					titleText_				= null;
	public UILabel					closeButtonText_		= null;

	private List<int>				itemIdList_		= new List<int>();

	private Vector3					listPosition_	= new Vector3(0.0f, 230.0f, 0.0f);
	private Vector2					offSetPosition_	= new Vector2(0.0f, -230.0f);

	private Color					enableColor_	= new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private Color					disableColor_	= new Color(1.0f, 1.0f, 1.0f, 0.0f);

	private bool					bDisableButton_;

	void Awake () {
		bDisableButton_ = false;

		listWrapContent_.onInitializeItem = SetItemData;

		UIEventListener.Get(closeButton_).onClick = null;
		UIEventListener.Get(closeButton_).onClick += CloseButton;

		UIEventListener.Get(backButton_).onClick = null;
		UIEventListener.Get(backButton_).onClick += BackButton;
	}

	public void SetEnableUI()
	{
		uiMainManager_.SetCurrentUI(gameObject);
		enemyBookTween_.Play(true);

		bDisableButton_ = false;

		titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ENEMY_BOOK);
		closeButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_EXIT);

		SetItemList();
	}

	void SetItemList()
	{
		itemIdList_.Clear();
		// Ids from 0 up to the entry count, inclusive, are looked up in order, so the list is in
		// ascending id order. With five entries, ids 0..5 are tried.
		for(int i = 0; i <= HeroGlobal.Instance.heroNPCTable_g.Count; i++)
		{
			if(HeroGlobal.Instance.heroNPCTable_g.ContainsKey(i))
			{
				itemIdList_.Add(i);
			}
		}

		// Entry n is shown at real index -n, so seven entries give -7. An empty list gives -1
		// rather than 0.
		listWrapContent_.minIndex = (itemIdList_.Count > 0) ? -itemIdList_.Count : -1;

		for(int i = 0; i < itemObj_.Length; i++)
		{
			HeroGlobal.Instance.ClearString();
			// Two-digit names keep the rows in order for SortAlphabetically.
			itemObj_[i].name = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0:D2}", i).ToString();
		}

		// Sorting by the new names puts the rows back in pool order before WrapContent lays them
		// out.
		listWrapContent_.SortAlphabetically();
		listWrapContent_.WrapContent();
		listPanel_.Scroll(0.0f);

		// The position and the clip offset are set together, y 230 and -230, so the list opens at
		// the same place each time.
		listPanel_.gameObject.transform.localPosition = listPosition_;
		listPanel_.panel.clipOffset = offSetPosition_;

		for(int i = 0; i < itemObj_.Length; i++)
		{
			// Row i is filled as real index -i, which is entry i, matching the indexes the wrap
			// content passes later.
			SetItemData(itemObj_[i], i, -i);
		}
	}

	void SetItemData(GameObject go, int wrapIndex, int realIndex)
	{
		// A positive real index gives a negative entry and is ignored.
		int index = -realIndex;
		if(index < 0) { return; }

		EnemyBookListItemControl row = go.GetComponent<EnemyBookListItemControl>();
		if(row == null) { return; }

		// Rows past the end are blanked by zero alpha, so they keep their place in the layout.
		if(index >= itemIdList_.Count)
		{
			row.enemyNameText_.text = string.Empty;
			row.enemyDescText_.text = string.Empty;
			row.enemyCntText_.text = string.Empty;
			row.slotImage_.color = disableColor_;
			row.enemyIconBoxImage_.color = disableColor_;
			row.enemyIconImage_.color = disableColor_;
			return;
		}
		row.slotImage_.color = enableColor_;
		row.enemyIconBoxImage_.color = enableColor_;

		// index is below the count here, so the id is one ContainsKey found.
		HeroNPCInfo npc = HeroGlobal.Instance.heroNPCTable_g[itemIdList_[index]];

		// The counter PlayerUnitControl raises for each kill of this enemy; one kill makes it known.
		HeroGlobal.Instance.ClearString();
		// PlayerPrefs.GetInt returns 0 for a key never saved, so an enemy never killed shows as
		// unknown.
		int killCnt = PlayerPrefs.GetInt(HeroGlobal.Instance.stringBuilder_.AppendFormat("EnemyKillCnt{0}", npc.id_).ToString());

		HeroGlobal.Instance.ClearString();
		// N0 groups thousands, so 12345 shows as 12,345 in an English culture.
		string cntText = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} {1}", killCnt.ToString("N0"), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_FIELD_ENEMY_KILL_CNT)).ToString();

		HeroGlobal.Instance.ClearString();
		// The icon is the NPC's first standing frame, the image name followed by _Stand1.
		string iconName = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Stand1", npc.imageFileName_).ToString();

		// Description text ids follow the NPC id: id 1 uses TEXT_FIELD_ENEMY_DESC_1, and id 3 uses
		// the id two past it.
		row.SetSlotInfo(killCnt > 0, iconName, npc.name_, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_FIELD_ENEMY_DESC_1 + npc.id_ - 1), cntText);
	}

	public void OnBackKey()
	{
		// The back key acts exactly like a Back button press, including the lock.
		BackButton(backButton_);
	}

	public void BackButton(GameObject button)
	{
		// After one press, the others are ignored for half a second until EnableButton clears the
		// lock. SetEnableUI also clears it.
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		Invoke("EnableButton", 0.5f);

		enemyBookTween_.Play(false);
		// Back hides this book and calls the achievement screen's SetEnableUI to reopen it.
		achievementUIManager_.SetEnableUI();
	}

	// Close skips the achievement screen, marks it hidden and returns straight to the main UI.
	public void CloseButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		Invoke("EnableButton", 0.5f);

		achievementUIManager_.bShow_ = false;
		uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
		enemyBookTween_.Play(false);
	}

	void EnableButton()
	{
		bDisableButton_ = false;
	}
}
