/*
 * Keeps the hero's item bonuses as fields that are derived from owned build-up levels and from up
 * to three equipped item ids stored in PlayerPrefs. LoadItemList rebuilds the global owned-item
 * dictionary from the keys Item1 to Item15 and then calls EquipItem. EquipItem zeroes the bonuses
 * and reapplies each equipped slot through ApplyItem. AddItem and SetBuildUpItem write a level to
 * both the dictionary and PlayerPrefs, but only SetBuildUpItem reapplies the bonuses. The max-HP
 * items also clamp the current HP and refresh the HP display.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour {
	public const int MAX_ITEM_CNT = 15;
	public const int MAX_BUILD_UP = 10;
	
	public HeroUnitManager unitManager_;
	
	public int[] itemMaxHpUp_ = new int[2];
	public float itemAdventureSuccessRateUp_;
	public int itemGainExpUp_;
	public float itemNpcSuccessRateUp_;
	public float itemMoveSpeedUp_;
	public float itemFeverRateUp_;
	public float itemGoldDropRateUp_;
	public int itemGetGoldUp_;
	public int itemNpcPerfectWin_;
	public int itemNpcLifeSteal_;
	
	public float itemBuildUpRateUp_;
	public float itemDropRateUp_;
	public float itemThunderRate_;

	public void LoadItemList(){
		
		itemAdventureSuccessRateUp_ = 0;
		itemGainExpUp_ = 0;
		itemNpcSuccessRateUp_ = 0;
		itemMoveSpeedUp_ = 0;
		itemFeverRateUp_ = 0;
		itemGoldDropRateUp_ = 0;
		itemGetGoldUp_ = 0;
		itemNpcPerfectWin_ = 0;
		itemNpcLifeSteal_ = 0;
		
		itemBuildUpRateUp_ = 0;
		itemDropRateUp_ = 0;
		// The max-HP slots are reset here but not in EquipItem; the unequip buttons zero the
		// removed item's slot themselves before calling EquipItem.
		itemMaxHpUp_[0] = 0;
		itemMaxHpUp_[1] = 0;
		itemThunderRate_ = 0;
		
		// Clearing first keeps the Add calls below from throwing on duplicate keys when this
		// method runs again.
		HeroGlobal.Instance.haveItemList_g.Clear();
		
		string itemKey = string.Empty;
		// PlayerPrefs.GetInt returns 0 for a missing key, so ids 1 to 15 always get an entry even
		// for unowned items, and later indexer reads in ApplyItem find their key.
		for(int i = 0; i < MAX_ITEM_CNT; i++){
			HeroGlobal.Instance.ClearString();
			// The shared builder in HeroGlobal is reset with ClearString before each key, so one
			// key's text does not run into the next.
			itemKey = HeroGlobal.Instance.stringBuilder_.AppendFormat("Item{0}", i+1).ToString();
			HeroGlobal.Instance.haveItemList_g.Add(i+1, PlayerPrefs.GetInt(itemKey));
		}
		
		// Must run after the dictionary is filled, because ApplyItem reads each item's level from
		// it.
		EquipItem();
	}
	
	/// <summary>
	/// Equip slots are read from EquipItem1 to EquipItem3, and a value of 0 (the default for a
	/// missing key) means the slot is empty. Each slot assigns its field rather than adding to it,
	/// so the same id in two slots gives its bonus once.
	/// </summary>
	public void EquipItem(){
		
		itemAdventureSuccessRateUp_ = 0;
		itemGainExpUp_ = 0;
		itemNpcSuccessRateUp_ = 0;
		itemMoveSpeedUp_ = 0;
		itemFeverRateUp_ = 0;
		itemGoldDropRateUp_ = 0;
		itemGetGoldUp_ = 0;
		itemNpcPerfectWin_ = 0;
		itemNpcLifeSteal_ = 0;
		
		itemBuildUpRateUp_ = 0;
		itemDropRateUp_ = 0;
		itemThunderRate_ = 0;
		// Item 10 writes the fever play time on unitManager_ instead of a field here, so that time
		// is put back to the default before the slots are reapplied.
		unitManager_.feverPlayTime_ = HeroUnitManager.DEFALT_FEVER_PLAY_TIME;
		
		int equipItemId = PlayerPrefs.GetInt("EquipItem1");
		if(equipItemId > 0){
			ApplyItem(equipItemId);
		}
		
		equipItemId = PlayerPrefs.GetInt("EquipItem2");
		if(equipItemId > 0){
			ApplyItem(equipItemId);
		}
		
		equipItemId = PlayerPrefs.GetInt("EquipItem3");
		if(equipItemId > 0){
			ApplyItem(equipItemId);
		}
		
	}
	
	/// <summary>
	/// Overwrites the stored level rather than adding to it. Bonuses are not reapplied here, so an
	/// equipped item's new level only takes effect on the next EquipItem.
	/// </summary>
	public void AddItem(int itemId, int buildUp){
		HeroGlobal.Instance.ClearString();
		string itemKey  = HeroGlobal.Instance.stringBuilder_.AppendFormat("Item{0}", itemId).ToString();
		HeroGlobal.Instance.haveItemList_g[itemId] = buildUp;
		PlayerPrefs.SetInt(itemKey, buildUp);
	}
	
	public void SetBuildUpItem(int itemId, int buildUp){
		HeroGlobal.Instance.ClearString();
		string itemKey  = HeroGlobal.Instance.stringBuilder_.AppendFormat("Item{0}", itemId).ToString();
		HeroGlobal.Instance.haveItemList_g[itemId] = buildUp;
		PlayerPrefs.SetInt(itemKey, buildUp);
		
		// Reapplies the bonuses so that an equipped item picks up its new level at once.
		EquipItem();
	}
	
	/// <summary>
	/// Ids that are not in itemTable_g are ignored. Level-scaled items use defaltValue_ + addValue_
	/// * (level - 1): with a default of 5, an add of 2 and level 3, that is 5 + 2*2 = 9, and level
	/// 1 gives just the default. Ids 1, 9, 10, 11, 12 and 13 use the default alone, and int fields
	/// truncate the float result.
	/// </summary>
	void ApplyItem(int itemId){
		
		if(HeroGlobal.Instance.itemTable_g.ContainsKey(itemId)){
			ItemInfo info = HeroGlobal.Instance.itemTable_g[itemId];
		
			if(itemId == 1){
				itemMaxHpUp_[0] = (int)info.defaltValue_;
			}else if(itemId == 2){
				itemGainExpUp_ = (int)(info.defaltValue_ + (info.addValue_ * (HeroGlobal.Instance.haveItemList_g[itemId] - 1)));
			}else if(itemId == 3){
				itemNpcSuccessRateUp_ = info.defaltValue_ + (info.addValue_ * (HeroGlobal.Instance.haveItemList_g[itemId] - 1));
			}else if(itemId == 4){
				itemMoveSpeedUp_ = info.defaltValue_ + (info.addValue_ * (HeroGlobal.Instance.haveItemList_g[itemId] - 1));
			}else if(itemId == 5){
				itemFeverRateUp_ = info.defaltValue_ + (info.addValue_ * (HeroGlobal.Instance.haveItemList_g[itemId] - 1));
			}else if(itemId == 6){
				itemGoldDropRateUp_ = info.defaltValue_ + (info.addValue_ * (HeroGlobal.Instance.haveItemList_g[itemId] - 1));
			}else if(itemId == 7){
				itemGetGoldUp_ = (int)(info.defaltValue_ + (info.addValue_ * (HeroGlobal.Instance.haveItemList_g[itemId] - 1)));
			}else if(itemId == 8){
				itemNpcPerfectWin_ = 10000;
			}else if(itemId == 9){
				itemNpcLifeSteal_ = (int)info.defaltValue_;
			}else if(itemId == 10){
				// Assigns from the default rather than adding, so repeated applies do not stack
				// the extra fever time.
				unitManager_.feverPlayTime_ = HeroUnitManager.DEFALT_FEVER_PLAY_TIME + info.defaltValue_;
			}else if(itemId == 11){
				itemBuildUpRateUp_ = info.defaltValue_;
			}else if(itemId == 12){
				itemDropRateUp_ = info.defaltValue_;
			}else if(itemId == 13){
				itemMaxHpUp_[1] = (int)info.defaltValue_;
			}else if(itemId == 14){
				itemAdventureSuccessRateUp_ = info.defaltValue_ + (info.addValue_ * (HeroGlobal.Instance.haveItemList_g[itemId] - 1));
			}else if(itemId == 15){
				itemThunderRate_ = info.defaltValue_ + (info.addValue_ * (HeroGlobal.Instance.haveItemList_g[itemId] - 1));
			}
		
			// Only these two items change the maximum HP, so only they need the clamp and the
			// refresh.
			if(itemId == 1 || itemId == 13){
				UpdateHp();
			}
		}
	}
	
	/// <summary>
	/// When the current HP is above the maximum from GetAddMaxHp, it is lowered to that maximum and
	/// saved under "HP". The display is refreshed in either case.
	/// </summary>
	void UpdateHp(){
		if(unitManager_.statusManager_.GetAddMaxHp() < HeroGlobal.Instance.myHeroInfo_g.hp_){
			HeroGlobal.Instance.myHeroInfo_g.hp_ = unitManager_.statusManager_.GetAddMaxHp();
			PlayerPrefs.SetInt("HP", HeroGlobal.Instance.myHeroInfo_g.hp_);
		}
		
		
		unitManager_.mainManager_.uiMainManager_.gameUIManager_.UpdateMyHp();
	}
	
	
	
}
