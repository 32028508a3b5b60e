/*
 * Shows the result popup of an item build-up. It displays the item's level, name, description and
 * icon, with a green success line or a red failure line. Confirming hides the popup and then
 * closes the whole build-up screen through ItemBuildUpUIManager.DismissUI.
 */
using UnityEngine;

public class ItemBuildUpResultPopupControl : MonoBehaviour {

	public ItemBuildUpUIManager itemBuildUpUIManager_ = null;
	public GameObject			confirmButton_ = null;
	
	public UILabel				titleText_		= null;
	public UILabel				resultText_		= null;
	public UILabel				itemNameText_	= null;
	public UILabel				itemDescText_	= null;
	public UILabel				itemBuildUpText_ = null;
	public UILabel				confirmButtonText_ = null;
	
	public UISprite				itemIconSprite_ = null;

	//画面演出用Tween
	public UIPlayTween			popupTween_				= null;
	public UIPlayTween			ppoupBgTween_			= null;
	
	 public bool                 bShow_;


	// Use this for initialization
	void Awake () {
		bShow_ = false;
		UIEventListener.Get(confirmButton_).onClick = null;
		UIEventListener.Get(confirmButton_).onClick += ConfirmButton;
	}
	
	public void SetEnableUI(int itemId,bool success)
	{
		bShow_ = true;
		
		popupTween_.Play(true);
		ppoupBgTween_.Play(true);
		
		titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_BUILD_UP_TITLE);
		
		int currentBuildUp = HeroGlobal.Instance.haveItemList_g[itemId];
		// A held value of 1 is shown with no suffix. Larger values show one less, so 3 becomes +2.
		if(currentBuildUp==1)
		{
			itemBuildUpText_.text = string.Empty;
		}
		else
		{
			HeroGlobal.Instance.ClearString();
			itemBuildUpText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}",(currentBuildUp-1)).ToString();
		}
		
		ItemInfo item = HeroGlobal.Instance.itemTable_g[itemId];
		
		HeroGlobal.Instance.ClearString();
		itemNameText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("[{0}]",item.name_).ToString();
		itemDescText_.text = item.desc_;
		itemIconSprite_.spriteName = item.iconName_;
		
		if(success)
		{
			resultText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_BUILD_UP_SUCCESS);
			resultText_.color = Color.green;
		}
		else
		{
			resultText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_BUILD_UP_FAIL);
			resultText_.color = Color.red;
		}
		
		confirmButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM);
	}
	
	//確認ボタンが押された時の処理
	public void ConfirmButton(GameObject button)
	{
		// bShow_ makes a second tap during the closing tween do nothing, instead of dismissing
		// twice.
		if(bShow_)
		{
			DismissUI();
		}
	}
	
	public void DismissUI()
	{
		bShow_ = false;
		
		//画面を隠すtween
		popupTween_.Play(false);
		ppoupBgTween_.Play(false);
		
		// Closing the result also closes the build-up screen, which cancels pending steps and may
		// start the ending.
		itemBuildUpUIManager_.DismissUI();
	}
}
