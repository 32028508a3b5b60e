/*
 * Runs the item-equip screen: three equip slots, a grid of owned items, and a panel for the
 * selected item, with equip state, the soul balance and the third-slot unlock all stored in
 * PlayerPrefs. SetEnableUI rebuilds everything from those keys and HeroGlobal's tables, then
 * selects item 1. Slot taps open a paid popup whose confirm callback, named by string, reads
 * selectedItemOffSlotIndex_ to decide what to remove or unlock. Equipping fills the first free
 * slot, and each change calls itemManager_.EquipItem and refreshes the game UI. Every handler
 * shares a 0.3-second tap lock that EnableButton clears.
 */
using UnityEngine;

public class ItemEquipUIManager : MonoBehaviour
{
	public HeroGameUIMainManager uiMainManager_;
	public PopupControl popupControl_;
	
	public UIPlayTween	itemEquipUITween_;
	public UILabel	titleText_;
	public UILabel	haveSoulText_;

	public GameObject	backButton_;
	public GameObject	cashButton_;
	public GameObject	equipButton_;
	public GameObject	gameStartButton_;

	public UILabel	itemNameText_;
	public UILabel	itemDescText_;
	
	/// <summary>
	/// Soul cost to unlock the third slot; Awake shows it as "100S". ITEM_OFF_PRICE is the soul
	/// charged for removing an equipped item.
	/// </summary>
	public const int ITEM_OPEN_PRICE = 100;
	public const int ITEM_OFF_PRICE = 50;
	
	public GameObject equipItemSlot1Button_;
	public GameObject equipItemSlot2Button_;
	public GameObject equipItemSlot3Button_;
	
	public UILabel slotOpenPriceText_;
	
	/// <summary>
	/// Index 0, 1 and 2 match the PlayerPrefs keys EquipItem1, EquipItem2 and EquipItem3.
	/// </summary>
	public UILabel[] equipItemBuildUpText_;
	public UISprite[] equipItemSprite_;
	
	public UILabel equipButtonText_;
	public UILabel gameStartButtonText_;

	/// <summary>
	/// Indexed by item id minus one, so id 1 is entry 0. SetSelectedItemInfo uses the parent's
	/// local position of that entry to place the selection marker.
	/// </summary>
	public UISprite[] haveItemListSprite_;
	public UILabel[] haveItemBuildUpText_;
	
	public UISprite selectedItemSprite_;
	public GameObject selectedItemObj_;
	public UILabel selectedBuildUpText_;
	
	public UISprite equipButtonSprite_;
	
	/// <summary>
	/// Tap lock: each handler sets it and schedules EnableButton 0.3 seconds later, and ignores
	/// taps while it is set.
	/// </summary>
	bool	bDisableButton_ = false;
	
	/// <summary>
	/// True when the screen was opened before a run. DismissUI then starts the game, and Back does
	/// not return to the shop.
	/// </summary>
	bool	bNewStart_ = false;
	
	public UISprite lockSprite_;
	
	/// <summary>
	/// Item shown in the detail panel, and the one EquipButton tries to equip.
	/// </summary>
	int selectedItemId_ = 0;
	
	/// <summary>
	/// Slot (0 to 2) chosen for removal. It is set before the popup opens and read when
	/// OnSoulItemOffConfirm runs.
	/// </summary>
	int selectedItemOffSlotIndex_ = 0;
	
	/// <summary>
	/// Set by SetSelectedItemInfo; EquipButton does nothing while it is false.
	/// </summary>
	bool bEnableEquipButton_ = false;
	
	// Use this for initialization
	void Awake()
	{
		bDisableButton_ = false;
		
		itemNameText_.text = string.Empty;
		itemDescText_.text = string.Empty;
		
		// Clearing onClick before adding the handler leaves exactly one handler, even if Awake
		// runs on a listener that already had one.
		UIEventListener.Get(backButton_).onClick = null;
		UIEventListener.Get(backButton_).onClick += BackButton;

		UIEventListener.Get(gameStartButton_).onClick = null;
		UIEventListener.Get(gameStartButton_).onClick += GameStartButton;
		
		UIEventListener.Get(cashButton_).onClick = null;
		UIEventListener.Get(cashButton_).onClick += CashButton;
		
		UIEventListener.Get(equipButton_).onClick = null;
		UIEventListener.Get(equipButton_).onClick += EquipButton;
		
		UIEventListener.Get(equipItemSlot1Button_).onClick = null;
		UIEventListener.Get(equipItemSlot1Button_).onClick += EquipItemSlot1Button;

		UIEventListener.Get(equipItemSlot2Button_).onClick = null;
		UIEventListener.Get(equipItemSlot2Button_).onClick += EquipItemSlot2Button;
		
		UIEventListener.Get(equipItemSlot3Button_).onClick = null;
		UIEventListener.Get(equipItemSlot3Button_).onClick += EquipItemSlot3Button;

		// stringBuilder_ is shared, so ClearString must come before every AppendFormat here or the
		// old text would stay in front.
		HeroGlobal.Instance.ClearString();
		slotOpenPriceText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}S", ITEM_OPEN_PRICE).ToString();
	}

	public void ResetText()
	{
	}
	
	/// <summary>
	/// Makes this the current UI, plays the open tween, and refills every label from PlayerPrefs
	/// and the HeroGlobal tables. OnCompletePurchased calls it again with the stored mode.
	/// </summary>
	public void SetEnableUI(bool newStart)
	{
		uiMainManager_.SetCurrentUI(gameObject);

		bNewStart_ = newStart;
		itemEquipUITween_.Play(true);
		
		titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM);
		equipButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_EQUIP);

		// In new-start mode the button reads as game start; otherwise it reads as exit. Both
		// labels lead to the same DismissUI.
		if(newStart)
		{
			gameStartButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GAME_START);
		}
		else
		{
			gameStartButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_EXIT);
		}

		HeroGlobal.Instance.ClearString();
		// "N0" formats the soul count with group separators and no decimals, using the current
		// culture.
		haveSoulText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Soul", PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();
		
		int equipItemId = 0;
		
		equipItemId = PlayerPrefs.GetInt("EquipItem1");
		ItemInfo itemInfo = null;
		
		// Id 0 means the slot is empty and gets the "itemicon_b" sprite. If the id is positive but
		// not in itemTable_g, the slot's sprite and text are left unchanged.
		if(equipItemId > 0)
		{
			if(HeroGlobal.Instance.itemTable_g.ContainsKey(equipItemId))
			{
				itemInfo = HeroGlobal.Instance.itemTable_g[equipItemId];
				equipItemSprite_[0].spriteName = itemInfo.iconName_;
				
				// A count of 1 shows no build-up text. A higher count shows one less than the
				// count: a count of 4 shows "+3".
				int itemCount = HeroGlobal.Instance.haveItemList_g[equipItemId];
				if(itemCount == 1)
				{
					equipItemBuildUpText_[0].text = string.Empty;
				}
				else
				{
					HeroGlobal.Instance.ClearString();
					equipItemBuildUpText_[0].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", itemCount-1).ToString();
				}
			}
		}
		else
		{
			equipItemSprite_[0].spriteName = "itemicon_b";
			equipItemBuildUpText_[0].text = string.Empty;
		}
		
		equipItemId = PlayerPrefs.GetInt("EquipItem2");
		if(equipItemId > 0)
		{
			if(HeroGlobal.Instance.itemTable_g.ContainsKey(equipItemId))
			{
				itemInfo = HeroGlobal.Instance.itemTable_g[equipItemId];
				equipItemSprite_[1].spriteName = itemInfo.iconName_;

				int itemCount = HeroGlobal.Instance.haveItemList_g[equipItemId];
				
				if(itemCount == 1)
				{
					equipItemBuildUpText_[1].text = string.Empty;
				}
				else
				{
					HeroGlobal.Instance.ClearString();
					equipItemBuildUpText_[1].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", itemCount-1).ToString();
				}
				
			}
		}
		else
		{
			equipItemSprite_[1].spriteName = "itemicon_b";
			equipItemBuildUpText_[1].text = string.Empty;
		}
		
		equipItemId = PlayerPrefs.GetInt("EquipItem3");
		if(equipItemId > 0)
		{
			if(HeroGlobal.Instance.itemTable_g.ContainsKey(equipItemId))
			{
				itemInfo = HeroGlobal.Instance.itemTable_g[equipItemId];
				equipItemSprite_[2].spriteName = itemInfo.iconName_;
				
				int itemCount = HeroGlobal.Instance.haveItemList_g[equipItemId];
				if(itemCount == 1)
				{
					equipItemBuildUpText_[2].text = string.Empty;
				}
				else
				{
					HeroGlobal.Instance.ClearString();
					equipItemBuildUpText_[2].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", itemCount-1).ToString();
				}
				
			}
			// The lock icon is hidden whenever the third slot holds an item, whatever
			// OpenEquipSlot says.
			lockSprite_.gameObject.SetActive(false);
		}
		else
		{
			// OpenEquipSlot 0 means the third slot is still locked. It then shows "itemicon_s"
			// with the lock icon; otherwise it shows the empty sprite.
			int isOpenSoulSlot = PlayerPrefs.GetInt("OpenEquipSlot");
			if(isOpenSoulSlot == 0)
			{
				equipItemSprite_[2].spriteName = "itemicon_s";
				lockSprite_.gameObject.SetActive(true);
			}
			else
			{
				equipItemSprite_[2].spriteName = "itemicon_b";
				lockSprite_.gameObject.SetActive(false);
			}
			equipItemBuildUpText_[2].text = string.Empty;
		}

		// Clears all 18 build-up labels before the loop below fills in the ones it covers.
		for(int i = 0; i < 18; ++i)
		{
			haveItemBuildUpText_[i].text = string.Empty;
		}
		
		// Item ids run from 1 to MAX_ITEM_CNT, so entry i shows item i+1. A count of 0 replaces
		// the icon with "itemicon_b".
		for(int i = 0; i < ItemManager.MAX_ITEM_CNT; ++i)
		{
			itemInfo = HeroGlobal.Instance.itemTable_g[i+1];
			haveItemListSprite_[i].spriteName = itemInfo.iconName_;
			
			int itemCount = HeroGlobal.Instance.haveItemList_g[i+1];
			
			if(itemCount == 0)
			{
				haveItemListSprite_[i].spriteName = "itemicon_b";
				haveItemBuildUpText_[i].text = string.Empty;
			}
			else if(itemCount == 1)
			{
				haveItemBuildUpText_[i].text = string.Empty;
			}
			else
			{
				HeroGlobal.Instance.ClearString();
				haveItemBuildUpText_[i].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", itemCount-1).ToString();
			}
		}
		
		// Always opens with item 1 selected. This also works out whether the equip button is
		// enabled.
		SetSelectedItemInfo(1);
	}

	/// <summary>
	/// Popup confirm callback for removal. It removes the item from the slot recorded in
	/// selectedItemOffSlotIndex_, then charges ITEM_OFF_PRICE with the balance floored at 0 (120
	/// becomes 70).
	/// </summary>
	public void OnSoulItemOffConfirm()
	{
		if(selectedItemOffSlotIndex_ == 0)
		{
			ItemOffSlot1();
		}
		else if(selectedItemOffSlotIndex_ == 1)
		{
			ItemOffSlot2();
		}
		else if(selectedItemOffSlotIndex_ == 2)
		{
			ItemOffSlot3();
		}
		
		// Removal runs before the charge. The refreshed soul text below reads the value just
		// saved.
		int soul = PlayerPrefs.GetInt("MySoul");
		soul -= ITEM_OFF_PRICE;
		if(soul < 0)
		{
			soul = 0;
		}
		PlayerPrefs.SetInt("MySoul", soul);
		
		uiMainManager_.gameUIManager_.UpdateMyMoney();
		
		HeroGlobal.Instance.ClearString();
		haveSoulText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Soul", PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();
	}
	
	/// <summary>
	/// Does nothing if slot 1 is empty. The popup opens only when the player holds at least
	/// ITEM_OFF_PRICE soul; otherwise the tap only starts the lock.
	/// </summary>
	public void EquipItemSlot1Button(GameObject button)
	{
		int equipItemId = PlayerPrefs.GetInt("EquipItem1");
		
		if(equipItemId == 0)
		{
			return;
		}

		if(bDisableButton_ == true)
		{
			return;
		}

		bDisableButton_ = true;
		// Invoke finds EnableButton by its name string, so the method must keep that name.
		Invoke("EnableButton",0.3f);
		
		selectedItemOffSlotIndex_ = 0;

		int haveSoul = PlayerPrefs.GetInt("MySoul");
		if(haveSoul >= ITEM_OFF_PRICE)
		{
			HeroGlobal.Instance.ClearString();
			string str = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}{1}", ITEM_OFF_PRICE, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_OFF_CONFIRM)).ToString();
			// The confirm and cancel handlers are passed to the popup as the name strings
			// "OnSoulItemOffConfirm" and "OnCancelButton", along with this gameObject.
			popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_OFF), str, gameObject, false, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnSoulItemOffConfirm", "OnCancelButton");
		}
	}
	
	/// <summary>
	/// Empties slot 1 in PlayerPrefs and lets itemManager_ re-apply the equipped set. It then
	/// clears the slot's icon and the detail text, refreshes the game UI's item icons and HP, and
	/// selects item 1 again.
	/// </summary>
	void ItemOffSlot1()
	{
		int equipItemId = PlayerPrefs.GetInt("EquipItem1");
		
		// Items 1 and 13 each have their own itemMaxHpUp_ entry (index 0 and 1). That entry is
		// zeroed before EquipItem runs and before UpdateMyHp.
		if(equipItemId == 1)
		{
			uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.itemMaxHpUp_[0] = 0;
		}
		else if(equipItemId == 13)
		{
			uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.itemMaxHpUp_[1] = 0;
		}

		// The key must be cleared before EquipItem so that the recalculation no longer sees this
		// item.
		PlayerPrefs.SetInt("EquipItem1", 0);
		uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.EquipItem();

		equipItemSprite_[0].spriteName = "itemicon_b";
		equipItemBuildUpText_[0].text = string.Empty;
		
		itemNameText_.text = string.Empty;
		itemDescText_.text = string.Empty;
		
		uiMainManager_.gameUIManager_.UpdateItemIcon();
		uiMainManager_.gameUIManager_.UpdateMyHp();

		SetSelectedItemInfo(1);
	}
	
	/// <summary>
	/// Same flow as slot 1, for EquipItem2, recording slot index 1.
	/// </summary>
	public void EquipItemSlot2Button(GameObject button)
	{
		int equipItemId = PlayerPrefs.GetInt("EquipItem2");
		
		if(equipItemId == 0)
		{
			return;
		}

		if(bDisableButton_ == true)
		{
			return;
		}

		bDisableButton_ = true;
		Invoke("EnableButton",0.3f);

		selectedItemOffSlotIndex_ = 1;

		int haveSoul = PlayerPrefs.GetInt("MySoul");
		if(haveSoul >= ITEM_OFF_PRICE)
		{
			HeroGlobal.Instance.ClearString();
			string str = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}{1}", ITEM_OFF_PRICE, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_OFF_CONFIRM)).ToString();
			popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_OFF), str, gameObject, false, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnSoulItemOffConfirm", "OnCancelButton");
		}
	}
	
	/// <summary>
	/// Same steps as ItemOffSlot1, for EquipItem2 and slot entry 1.
	/// </summary>
	void ItemOffSlot2()
	{
		int equipItemId = PlayerPrefs.GetInt("EquipItem2");
		
		if(equipItemId == 1)
		{
			uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.itemMaxHpUp_[0] = 0;
		}
		else if(equipItemId == 13)
		{
			uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.itemMaxHpUp_[1] = 0;
		}

		PlayerPrefs.SetInt("EquipItem2", 0);
		uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.EquipItem();

		equipItemSprite_[1].spriteName = "itemicon_b";
		equipItemBuildUpText_[1].text = string.Empty;
		
		itemNameText_.text = string.Empty;
		itemDescText_.text = string.Empty;
		
		uiMainManager_.gameUIManager_.UpdateItemIcon();
		uiMainManager_.gameUIManager_.UpdateMyHp();

		SetSelectedItemInfo(1);
	}
	
	/// <summary>
	/// Unlike slots 1 and 2, the tap lock starts before any check. A locked slot offers an unlock
	/// for ITEM_OPEN_PRICE through OnSoulOpenConfirm; an open slot behaves like the other slots'
	/// removal.
	/// </summary>
	public void EquipItemSlot3Button(GameObject button)
	{
		if(bDisableButton_ == true)
		{
			return;
		}

		bDisableButton_ = true;
		Invoke("EnableButton",0.3f);
		
		int isOpenSoulSlot = PlayerPrefs.GetInt("OpenEquipSlot");
		if(isOpenSoulSlot == 0)
		{	
			// open a soul slot
			int haveSoul = PlayerPrefs.GetInt("MySoul");
			if(haveSoul >= ITEM_OPEN_PRICE)
			{
				HeroGlobal.Instance.ClearString();
				string str = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}{1}", ITEM_OPEN_PRICE, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_SLOT_UNLOCK_CONFIRM)).ToString();
				popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_SLOT_UNLOCK), str, gameObject, false, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnSoulOpenConfirm", "OnCancelButton");
			}
		}
		else
		{
			// An open but empty third slot ignores the tap.
			int equipItemId = PlayerPrefs.GetInt("EquipItem3");
			if(equipItemId == 0)
			{
				return;
			}
			
			selectedItemOffSlotIndex_ = 2;

			int haveSoul = PlayerPrefs.GetInt("MySoul");
			if(haveSoul >= ITEM_OFF_PRICE)
			{
				HeroGlobal.Instance.ClearString();
				string str = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}{1}", ITEM_OFF_PRICE, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_OFF_CONFIRM)).ToString();
				popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_OFF), str, gameObject, false, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnSoulItemOffConfirm", "OnCancelButton");
			}

		}
	}
	
	/// <summary>
	/// Same steps as ItemOffSlot1, for EquipItem3 and slot entry 2.
	/// </summary>
	void ItemOffSlot3()
	{
		int equipItemId = PlayerPrefs.GetInt("EquipItem3");
		
		if(equipItemId == 1)
		{
			uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.itemMaxHpUp_[0] = 0;
		}
		else if(equipItemId == 13)
		{
			uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.itemMaxHpUp_[1] = 0;
		}

		PlayerPrefs.SetInt("EquipItem3", 0);

		uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.EquipItem();
		equipItemSprite_[2].spriteName = "itemicon_b";
		equipItemBuildUpText_[2].text = string.Empty;
		
		itemNameText_.text = string.Empty;
		itemDescText_.text = string.Empty;
		
		uiMainManager_.gameUIManager_.UpdateItemIcon();
		uiMainManager_.gameUIManager_.UpdateMyHp();

		SetSelectedItemInfo(1);
	}
	
	/// <summary>
	/// Charges ITEM_OPEN_PRICE with the balance floored at 0 (250 becomes 150), marks the slot open
	/// and hides the lock.
	/// </summary>
	public void OnSoulOpenConfirm()
	{
		int soul = PlayerPrefs.GetInt("MySoul");
		soul -= ITEM_OPEN_PRICE;
		if(soul < 0)
		{
			soul = 0;
		}
		PlayerPrefs.SetInt("MySoul", soul);

		uiMainManager_.gameUIManager_.UpdateMyMoney();

		HeroGlobal.Instance.ClearString();
		haveSoulText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Soul", PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();

		PlayerPrefs.SetInt("OpenEquipSlot", 1);
		equipItemSprite_[2].spriteName = "itemicon_b";
		lockSprite_.gameObject.SetActive(false);

		// Re-selecting the current item lets the equip button light up now that a third slot is
		// free.
		SetSelectedItemInfo(selectedItemId_);
	}
	
	/// <summary>
	/// Cancel callback for both popups. Declining changes nothing.
	/// </summary>
	public void OnCancelButton()
	{
	
	}
	
	/// <summary>
	/// Closes this screen and opens billing, passing this gameObject.
	/// </summary>
	public void CashButton(GameObject button)
	{
		if(bDisableButton_ == true)
		{
			return;
		}
		bDisableButton_ = true;
		Invoke("EnableButton",0.3f);

		DismissUI();
		
		uiMainManager_.billingUIManager_.SetEnableUI(gameObject);
	}

	/// <summary>
	/// Rebuilds the whole screen in its stored mode, so soul and slots show their values after the
	/// purchase.
	/// </summary>
	public void OnCompletePurchased()
	{
		SetEnableUI(bNewStart_);
		uiMainManager_.gameUIManager_.UpdateMyMoney();
	}
	
	/// <summary>
	/// Equips the selected item into the first empty slot, checked in order 1, 2, 3. Slot 3 is used
	/// only when OpenEquipSlot is 1.
	/// </summary>
	public void EquipButton(GameObject button)
	{
		if(bEnableEquipButton_ == false)
		{
			return;
		}

		if(bDisableButton_ == true)
		{
			return;
		}

		bDisableButton_ = true;
		Invoke("EnableButton",0.3f);
		
		// The sound plays before the duplicate check, so tapping an item that is already equipped
		// still plays it.
		uiMainManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_EQUIP_ITEM);
		
		int equipItemId1 = PlayerPrefs.GetInt("EquipItem1");
		int equipItemId2 = PlayerPrefs.GetInt("EquipItem2");
		int equipItemId3 = PlayerPrefs.GetInt("EquipItem3");
		
		// An item may sit in only one slot. If it is already equipped anywhere, nothing changes.
		if((equipItemId1 == selectedItemId_) || (equipItemId2 == selectedItemId_) || (equipItemId3 == selectedItemId_))
		{
			return;
		}
		
		// Equipping needs a count above 0. The slot's build-up text follows the same rule as
		// SetEnableUI: a count of 2 shows "+1".
		if(equipItemId1 == 0)
		{
			if(HeroGlobal.Instance.haveItemList_g.ContainsKey(selectedItemId_))
			{
				int itemCount = HeroGlobal.Instance.haveItemList_g[selectedItemId_];
				
				if(itemCount > 0)
				{
					PlayerPrefs.SetInt("EquipItem1", selectedItemId_);

					uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.EquipItem();

					ItemInfo itemInfo = HeroGlobal.Instance.itemTable_g[selectedItemId_];
					equipItemSprite_[0].spriteName = itemInfo.iconName_;

					if(itemCount == 1)
					{
						equipItemBuildUpText_[0].text = string.Empty;
					}
					else
					{
						HeroGlobal.Instance.ClearString();
						equipItemBuildUpText_[0].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", itemCount-1).ToString();
					}
					
				}
			}
		}
		else if(equipItemId2 == 0)
		{
			if(HeroGlobal.Instance.haveItemList_g.ContainsKey(selectedItemId_))
			{
				int itemCount = HeroGlobal.Instance.haveItemList_g[selectedItemId_];
				
				if(itemCount > 0)
				{
					PlayerPrefs.SetInt("EquipItem2", selectedItemId_);

					uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.EquipItem();

					ItemInfo itemInfo = HeroGlobal.Instance.itemTable_g[selectedItemId_];
					equipItemSprite_[1].spriteName = itemInfo.iconName_;

					if(itemCount == 1)
					{
						equipItemBuildUpText_[1].text = string.Empty;
					}
					else
					{
						HeroGlobal.Instance.ClearString();
						equipItemBuildUpText_[1].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", itemCount-1).ToString();
					}
					
				}
			}
		}
		else if(equipItemId3 == 0)
		{
			int isOpenSoulSlot = PlayerPrefs.GetInt("OpenEquipSlot");
			if(isOpenSoulSlot == 1)
			{
				if(HeroGlobal.Instance.haveItemList_g.ContainsKey(selectedItemId_))
				{
					int itemCount = HeroGlobal.Instance.haveItemList_g[selectedItemId_];
					
					if(itemCount > 0)
					{
						PlayerPrefs.SetInt("EquipItem3", selectedItemId_);

						uiMainManager_.mainManager_.unitManager_.statusManager_.itemManager_.EquipItem();

						ItemInfo itemInfo = HeroGlobal.Instance.itemTable_g[selectedItemId_];
						equipItemSprite_[2].spriteName = itemInfo.iconName_;

						if(itemCount == 1)
						{
							equipItemBuildUpText_[2].text = string.Empty;
						}
						else
						{
							HeroGlobal.Instance.ClearString();
							equipItemBuildUpText_[2].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", itemCount-1).ToString();
						}
					}
				}
			}
		}
		
		// Runs even when no slot was filled.
		uiMainManager_.gameUIManager_.UpdateItemIcon();
	}
	
	/// <summary>
	/// Closes the screen. Outside new-start mode it returns to the shop; in new-start mode
	/// DismissUI starts the game instead.
	/// </summary>
	public void BackButton(GameObject button)
	{
		if(bDisableButton_ == true)
		{
			return;
		}
		bDisableButton_ = true;
		Invoke("EnableButton",0.3f);
		
		DismissUI();
		if(bNewStart_ == false)
		{
			uiMainManager_.shopUIManager_.SetEnableUI();
		}
	}
	
	/// <summary>
	/// Closes the screen. In new-start mode DismissUI starts the run; otherwise this only exits.
	/// </summary>
	public void GameStartButton(GameObject button)
	{
		if(bDisableButton_ == true)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton",0.3f);
		
		DismissUI();
	}
	
	/// <summary>
	/// Device back key. It closes an open popup first; otherwise it behaves like BackButton.
	/// </summary>
	public void OnBackKey()
	{
		if(bDisableButton_ == true)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton",0.3f);
		
		if(popupControl_.bShow_ == true)
		{
			popupControl_.DismissUI();
		}
		else
		{
			DismissUI();
			if(bNewStart_ == false)
			{
				uiMainManager_.shopUIManager_.SetEnableUI();
			}
		}
	}
	
	/// <summary>
	/// Hands the current UI back to the main UI manager and plays the tween in reverse. In
	/// new-start mode it also starts the game, so every exit path starts the run.
	/// </summary>
	void DismissUI()
	{
		uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
		itemEquipUITween_.Play(false);
		
		if(bNewStart_ == true)
		{
			uiMainManager_.mainManager_.unitManager_.StartGame();
		}
	}
	
	/// <summary>
	/// Reads the item id from the tapped slot's ItemSlotInfoControl. Taps on an item with a count
	/// of 0, or on the item already selected, are ignored before the lock is taken.
	/// </summary>
	public void OnItemSlotClick(GameObject button)
	{
		ItemSlotInfoControl itemSlotInfo = button.GetComponent<ItemSlotInfoControl>();
		int selItemId = itemSlotInfo.itemId_;
		
		// An id missing from haveItemList_g passes this check, but SetSelectedItemInfo then
		// ignores it.
		if(HeroGlobal.Instance.haveItemList_g.ContainsKey(selItemId))
		{
			int itemCount = HeroGlobal.Instance.haveItemList_g[selItemId];
			if(itemCount == 0)
			{
				return;
			}
		}
		
		if(selectedItemId_ == selItemId)
		{
			return;
		}
		
		if(bDisableButton_ == true)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton",0.3f);
		
		SetSelectedItemInfo(selItemId);
	}
	
	/// <summary>
	/// Does nothing for an id missing from haveItemList_g. Otherwise it moves the marker, fills the
	/// name, description and build-up text, and decides whether the equip button is enabled.
	/// </summary>
	void SetSelectedItemInfo(int itemId)
	{
		if(HeroGlobal.Instance.haveItemList_g.ContainsKey(itemId))
		{
			uiMainManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_SELECT);

			// itemId - 1 matches the grid order set up in SetEnableUI, so item 3 places the marker
			// at entry 2's parent.
			selectedItemObj_.transform.localPosition = haveItemListSprite_[itemId - 1].gameObject.transform.parent.localPosition;

			ItemInfo itemInfo = HeroGlobal.Instance.itemTable_g[itemId];
			selectedItemSprite_.spriteName = itemInfo.iconName_;
			
			itemNameText_.text = itemInfo.name_;
			itemDescText_.text = itemInfo.desc_;
			
			selectedItemId_ = itemId;
			
			int itemCount = HeroGlobal.Instance.haveItemList_g[itemId];
			// An owned item turns the button white and enables it. The slot check below can still
			// grey it out.
			if(itemCount > 0)
			{
				equipButtonSprite_.color = Color.white;
				equipButtonText_.color = Color.white;
				
				bEnableEquipButton_ = true;

				if(itemCount == 1)
				{
					selectedBuildUpText_.text = string.Empty;
				}
				else
				{
					HeroGlobal.Instance.ClearString();
					selectedBuildUpText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", itemCount-1).ToString();
				}

			}
			else
			{
				equipButtonSprite_.color = Color.gray;
				equipButtonText_.color = Color.gray;

				bEnableEquipButton_ = false;
			}

			// No room means all three slots are full, or slots 1 and 2 are full while slot 3 is
			// locked. Either case disables the button whatever the count is.
			int equipItemId1 = PlayerPrefs.GetInt("EquipItem1");
			int equipItemId2 = PlayerPrefs.GetInt("EquipItem2");
			int equipItemId3 = PlayerPrefs.GetInt("EquipItem3");
			if((equipItemId1 > 0) && (equipItemId2 > 0) && (equipItemId3 > 0))
			{
				equipButtonSprite_.color = Color.gray;
				equipButtonText_.color = Color.gray;

				bEnableEquipButton_ = false;
			}
			else if((equipItemId1 > 0) && (equipItemId2 > 0))
			{
				int isOpenSoulSlot = PlayerPrefs.GetInt("OpenEquipSlot");
				if(isOpenSoulSlot == 0)
				{
					equipButtonSprite_.color = Color.gray;
					equipButtonText_.color = Color.gray;

					bEnableEquipButton_ = false;
				}
			}

		}
	}
	
	/// <summary>
	/// Called by name through Invoke 0.3 seconds after each accepted tap.
	/// </summary>
	void EnableButton()
	{
		bDisableButton_ = false;
	}
}
