using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Equipment book of the hero's wear looks, opened from the achievement screen and returned to it
/// by Back. A look is known by the "EquipBook{id}" flag the shop's wear upgrade sets. The list works
/// like ItemBookScrollManager's, on the item book's rows.
/// </summary>
public class EquipBookUIManager : MonoBehaviour {

	private const int				MAX_EQUIP				= 11;

	public HeroGameUIMainManager	uiMainManager_			= null;
	public AchievementUIManager		achievementUIManager_	= null;

	public UIPlayTween				equipBookTween_			= null;

	public UIWrapContent			listWrapContent_		= null;
	public UIScrollView				listPanel_				= null;
	public GameObject[]				itemObj_				= null;

	public GameObject				closeButton_			= null;
	public GameObject				backButton_				= null;

	public UILabel					titleText_				= null;
	public UILabel					closeButtonText_		= null;

	// Book id -> body sprite of that look.
	private Dictionary<int, string>	iconNames_		= new Dictionary<int, string>();

	private Vector3					listPosition_	= new Vector3(0.0f, 240.0f, 0.0f);
	private Vector2					offSetPosition_	= new Vector2(0.0f, -240.0f);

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
		equipBookTween_.Play(true);

		bDisableButton_ = false;

		titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_EQUIP_BOOK);
		closeButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_EXIT);

		SetItemList();
	}

	void SetItemList()
	{
		// The shop's wear upgrade to level L uses resource L+1 and, for its roll r, body file
		// Parts2FileName + r and book id min(L, 9) + r.
		iconNames_.Clear();
		foreach(HeroResourceInfo info in HeroGlobal.Instance.heroResourceTable_g.Values)
		{
			if(info.id_ < 2) { continue; }
			for(int r = 0; r < info.partsRange_[1]; r++)
			{
				int id = ((info.id_ > 10) ? 9 : info.id_ - 1) + r;
				if(!iconNames_.ContainsKey(id))
				{
					HeroGlobal.Instance.ClearString();
					iconNames_.Add(id, HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}_Body_Stand1", info.partsFileName_[1] + r).ToString());
				}
			}
		}

		listWrapContent_.minIndex = -MAX_EQUIP;

		for(int i = 0; i < itemObj_.Length; i++)
		{
			HeroGlobal.Instance.ClearString();
			// Two-digit names keep the rows in order for SortAlphabetically.
			itemObj_[i].name = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0:D2}", i).ToString();
		}

		listWrapContent_.SortAlphabetically();
		listWrapContent_.WrapContent();
		listPanel_.Scroll(0.0f);

		listPanel_.gameObject.transform.localPosition = listPosition_;
		listPanel_.panel.clipOffset = offSetPosition_;

		for(int i = 0; i < itemObj_.Length; i++)
		{
			SetItemData(itemObj_[i], i, -i);
		}
	}

	void SetItemData(GameObject go, int wrapIndex, int realIndex)
	{
		int index = -realIndex;
		if(index < 0) { return; }

		ItemBookListItemControl row = go.GetComponent<ItemBookListItemControl>();
		if(row == null) { return; }

		// Rows past the end are blanked by zero alpha, so they keep their place in the layout.
		if(index >= MAX_EQUIP)
		{
			row.itemNameText_.text = string.Empty;
			row.itemDescText_.text = string.Empty;
			row.itemIconImage_.color = disableColor_;
			row.slotImage_.color = disableColor_;
			return;
		}
		row.slotImage_.color = enableColor_;

		int equipId = index + 1;
		HeroGlobal.Instance.ClearString();
		bool bKnown = PlayerPrefs.GetInt(HeroGlobal.Instance.stringBuilder_.AppendFormat("EquipBook{0}", equipId).ToString()) == 1;

		string iconName = iconNames_.ContainsKey(equipId) ? iconNames_[equipId] : string.Empty;
		row.SetSlotInfo(bKnown, iconName, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_EQUIP_NAME_1 + index), string.Empty);
	}

	public void OnBackKey()
	{
		BackButton(backButton_);
	}

	public void BackButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		Invoke("EnableButton", 0.5f);

		equipBookTween_.Play(false);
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
		equipBookTween_.Play(false);
	}

	void EnableButton()
	{
		bDisableButton_ = false;
	}
}
