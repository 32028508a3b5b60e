/*
 * Derives the hero's combat and reward bonuses from three sources: equipped-item values in
 * ItemManager, stat levels bought with souls and stored in PlayerPrefs, and the bonuses of cleared
 * achievements. InitStatus loads the achievement and stat parts before the item list, and the
 * getters combine them again on each call. Most rates come back as integers scaled by ten from
 * float sources.
 */
using UnityEngine;


public class StatusManager : MonoBehaviour {

	public const int MAX_ACHIEVEMENT_CNT = 61;
    public const int MAX_HP = 16;
    public const int DEFALT_HP = 1;
    
    public ItemManager itemManager_;

    // 스테이터스 증가.
    private int statusUpPow_;
    private int statusUpHP_;
    private float statusUpLucky_;

	// 업적 슬롯 보너스 경험치, 골드 퍼센트.
	public float achievementAddExp_;
	public float achievementAddGold_;
	
    void Start()
    {

    }

    public void InitStatus()
    {
        LoadAchievementAddExp();
        LoadStatusUp();

        itemManager_.LoadItemList();
    }

    // NPC 승률.
    public int GetNpcWinRate()
    {
        int rate = 0;
        // The hero's current level is used as the index into heroLevelTable_g.
        HeroLevelInfo heroInfoLv = HeroGlobal.Instance.heroLevelTable_g[HeroGlobal.Instance.myHeroInfo_g.level_];

		// NPC 승률.
		rate = (int)(itemManager_.itemNpcSuccessRateUp_ * 10f) + (statusUpPow_ * 10) + itemManager_.itemNpcPerfectWin_ + (int)(heroInfoLv.addPowerRate_ * 10f);
		return rate;
    }

	// 탐험 승률.
	public int GetAdventureWinRate()
	{
		int rate = 0;
		HeroLevelInfo heroInfoLv = HeroGlobal.Instance.heroLevelTable_g[HeroGlobal.Instance.myHeroInfo_g.level_];
		// Same sum as the NPC rate, without the perfect-win term.
		rate = (int)(itemManager_.itemAdventureSuccessRateUp_ * 10f) + (statusUpPow_ * 10) + (int)(heroInfoLv.addPowerRate_ * 10f);
		return rate;
	}

    // NPC 경험치 획득 증가.
	public float GetAddExpPercent()
    {
		float addExp = 0.0f;
		addExp = itemManager_.itemGainExpUp_ + achievementAddExp_;
		return addExp;
    }

	// 이동 속도 증가.
	public float GetMoveSpeedUp()
	{
		return itemManager_.itemMoveSpeedUp_;
	}

    // 피버 발동 시간.
    public int GetFeverRateUp()
    {
        return (int) (itemManager_.itemFeverRateUp_ * 10f);
    }

    // 드롭 골드 ( 혼 ) 증가.
    public int GetGoldDropRateUp()
    {
        // The sum is truncated once, after scaling: item 0.25 and luck 0.75 give 2.5 + 7.5 = 10,
        // where truncating each term would give 9.
        return (int) (itemManager_.itemGoldDropRateUp_ * 10f + statusUpLucky_ * 10f);
    }

    public int GetNpcLifeSteal()
    {
        return itemManager_.itemNpcLifeSteal_;
    }

    // 아이템 제조 성공 확률 증가.
    public int GetItemBuildUpSuccessRateUp()
    {
        return (int) (itemManager_.itemBuildUpRateUp_ * 10f);
    }

    // 탐험 아이템 우호도 증가.
    public int GetItemDropRateUp()
    {
        return (int) (itemManager_.itemDropRateUp_ * 10f);
    }

    // 뇌격 발생 확률.
    public int GetThunderRate()
    {
        return (int) (itemManager_.itemThunderRate_ * 10f);
    }

	// 장비 최대 체력 합.
	public int GetAddMaxHp()
	{
		// Two item slots, the HP stat and the base 1 are summed, then capped at MAX_HP, so 5 + 6 +
		// 7 + 1 = 19 becomes 16; there is no lower cap.
		int hp = itemManager_.itemMaxHpUp_[0] + itemManager_.itemMaxHpUp_[1] + statusUpHP_ + DEFALT_HP;
		if (hp > MAX_HP)
			hp = MAX_HP;
		return hp;
	}

	// 업적에 의한 보상.
	private void LoadAchievementAddExp()
	{
		// The totals restart from zero, so reloading does not add the bonuses twice.
		achievementAddExp_ = 0f;
		achievementAddGold_ = 0f;
		string key = string.Empty;
		for (int i = 0; i < MAX_ACHIEVEMENT_CNT; i++)
		{	
			HeroGlobal.Instance.ClearString();
			// Keys run from AchievementClear1 to AchievementClear61; an id counts only when it is
			// in the table and its flag is 1.
			key = HeroGlobal.Instance.stringBuilder_.AppendFormat("AchievementClear{0}", i + 1).ToString();
			
			if (HeroGlobal.Instance.achievementTable_g.ContainsKey(i + 1) && PlayerPrefs.GetInt (key) == 1) {
				AchievementInfo info = HeroGlobal.Instance.achievementTable_g [i + 1];
				achievementAddExp_ += info.bonusExp_;
				achievementAddGold_ += info.bonusGold_;
			}
		}
	}
	
	public void AddAchievementAddExp(int achievementId)
	{
		string key = string.Empty;
		HeroGlobal.Instance.ClearString();
		key = HeroGlobal.Instance.stringBuilder_.AppendFormat("AchievementClear{0}", achievementId).ToString();
		// The flag is saved even for an id missing from the table, and no earlier flag is checked,
		// so each call adds the bonus again until LoadAchievementAddExp recomputes the totals.
		PlayerPrefs.SetInt (key, 1);

		if (HeroGlobal.Instance.achievementTable_g.ContainsKey(achievementId)) {
			AchievementInfo info = HeroGlobal.Instance.achievementTable_g[achievementId];
			achievementAddExp_ += info.bonusExp_;
			achievementAddGold_ += info.bonusGold_;
		}
	}

    // 영혼 스킬로 올린 스테이터스 로딩.
    public void LoadStatusUp()
    {
        statusUpPow_ = 0;
        statusUpHP_ = 0;
        statusUpLucky_ = 0f;

        // A missing level reads as 0; when GetStatusInfo returns null, that stat keeps the zero
        // set above.
        int level = PlayerPrefs.GetInt("LevelStatusUpPow");
	    StatusInfo statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.PowerUp, level);
        if (statusInfo != null)
        {
            statusUpPow_ = (int) statusInfo.value_;
        }

        level = PlayerPrefs.GetInt("LevelStatusUpHP");
		statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.HP, level);
        if (statusInfo != null)
        {
            statusUpHP_ = (int) statusInfo.value_;
        }

        level = PlayerPrefs.GetInt("LevelStatusUpLucky");
		statusInfo = HeroGlobal.Instance.GetStatusInfo((int)StatusUpType.Lucky, level);
        if (statusInfo != null)
        {
            statusUpLucky_ = statusInfo.value_;
        }
    }

    // 영혼 스킬로 올린 스테이터스 저장.
    public void SaveStatusUp(int type, int level)
    {
	    StatusInfo statusInfo = HeroGlobal.Instance.GetStatusInfo(type, level);

        // A type other than these three writes nothing and changes no stat.
        if (type == (int) StatusUpType.PowerUp)
        {
            PlayerPrefs.SetInt("LevelStatusUpPow", level);
            if (statusInfo != null)
            {
                statusUpPow_ = (int) statusInfo.value_;
            }
            else
            {
                statusUpPow_ = 0;
            }
        }
        else if (type == (int) StatusUpType.HP)
        {
            PlayerPrefs.SetInt("LevelStatusUpHP", level);
            if (statusInfo != null)
            {
                statusUpHP_ = (int) statusInfo.value_;
            }
            else
            {
                statusUpHP_ = 0;
            }
        }
        else if (type == (int) StatusUpType.Lucky)
        {
            PlayerPrefs.SetInt("LevelStatusUpLucky", level);
            if (statusInfo != null)
            {
                statusUpLucky_ = statusInfo.value_;
            }
            else
            {
                statusUpLucky_ = 0f;
            }
        }
    }
}
