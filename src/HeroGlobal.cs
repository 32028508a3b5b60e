/*
 * Holds one shared, lazily created game-state object: integer text ids, empty lookup tables
 * exposed as public fields, and helper methods that read those tables or roll random ids. Nothing
 * here fills the tables, so every lookup depends on entries being added through the fields before
 * the helpers run. The lookup helpers differ on a missing key: some return null or "none", and the
 * level-based ones index directly and throw. The three pickers split the player level into
 * three-level bands and use UnityEngine.Random to choose an enemy, strong enemy or quest id for
 * that band.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
	
public class HeroGlobal{
	
	
	
	public const string HERO_INTERSTISIALS_AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX ";
	public const int MAX_LEVEL = 10;
	public const int MAX_ADVENTURE = 12;
	
	/// <summary>
	/// Text ids are grouped in blocks that step by hundreds or tens, so related strings sit in one
	/// range. They are plain ints passed to GetLocalText, and an id with no entry in
	/// localizeTextTable_g shows as the literal "none" rather than failing.
	/// </summary>
	public const int TEXT_GAME_TITLE = 1;
	public const int TEXT_TOUCH_TO_SCREEN = 2;
	
	public const int TEXT_CONFIRM = 10;
	public const int TEXT_CANCEL = 11;
	public const int TEXT_CLOSE = 12;
	public const int TEXT_EXIT = 13;
	
	public const int TEXT_CONFIRM_NOT_ENOUGH_SOUL = 100;
	
	public const int TEXT_GAME_OVER  = 500;
	public const int TEXT_GAME_OVER_CONFIRM  = 501;
	
	public const int TEXT_GENERATION_HERO = 1000;
	public const int TEXT_BATTLE_POWER = 1002;
	public const int TEXT_SOUL_POINT = 1003;
	public const int TEXT_ADVENTURE = 1004;
	public const int TEXT_BUILD_UP = 1005;
	public const int TEXT_GUIDE_BOOK = 1006;
	public const int TEXT_GET_FREE_SOUL = 1007;
	
	public const int TEXT_TITLE_NEW_ADVENTURE = 1100;
	public const int TEXT_TITLE_NEW_NPC = 1101;
	public const int TEXT_TITLE_NEW_MAX_NPC = 1102;
	
	public const int TEXT_DESC_NEW_ADVENTURE = 1110;
	public const int TEXT_DESC_NEW_NPC = 1111;
	public const int TEXT_DESC_NEW_MAX_NPC = 1112;
	
	public const int TEXT_CONFIRM_NEW_ADVENTURE = 1120;
	public const int TEXT_CONFIRM_NEW_NPC = 1121;
	public const int TEXT_CONFIRM_NEW_MAX_NPC = 1122;
	
	public const int TEXT_CONFIRM_START_ADVENTURE = 1200;
	public const int TEXT_SUCCESS_ADVENTURE = 1201;
	public const int TEXT_FAIL_ADVENTURE = 1202;
	public const int TEXT_RESULT_SUCCESS_ADVENTURE = 1210;
	public const int TEXT_RESULT_FAIL_ADVENTURE = 1211;
	public const int TEXT_ADVENTURE_EXIT = 1220;
	public const int TEXT_ADVENTURE_RESULT_TITLE = 1230;
	public const int TEXT_ADVENTURE_GET_ITEM = 1231;
	public const int TEXT_ADVENTURE_GET_GOLD = 1232;
	
	public const int TEXT_QUEST = 1300;
	public const int TEXT_RESULT_SUCCESS_QUEST = 1301;
	
	public const int TEXT_CREDIT  = 1400;
	
	public const int TEXT_ITEM = 1500;
	public const int TEXT_EQUIP = 1501;
	public const int TEXT_GAME_START = 1502;
	public const int TEXT_GET_ITEM_DESC = 1503;
	
	public const int TEXT_USE = 1600;
	public const int TEXT_ITEM_CHANGE = 1601;
	public const int TEXT_ITEM_BUY = 1602;
	public const int TEXT_ITEM_UPGRADE = 1603;
	public const int TEXT_ITEM_SHOP_DESC_1 = 1604;
	public const int TEXT_ITEM_SHOP_DESC_2 = 1605;
	public const int TEXT_ITEM_SHOP_DESC_3 = 1606;
	public const int TEXT_ITEM_SHOP_DESC_4 = 1607;
	public const int TEXT_BUY_POTION_CONFIRM = 1608;
	
	public const int TEXT_ITEM_BUILD_UP_TITLE = 1700;
	public const int TEXT_ITEM_BUILD_UP_SUCCESS = 1701;
	public const int TEXT_ITEM_BUILD_UP_FAIL = 1702;
	public const int TEXT_SUCCESS = 1703;
	public const int TEXT_FAIL = 1704;
	public const int TEXT_ITEM_BUILD_UP_NOTICE = 1705;
	
	public const int TEXT_ITEM_FREE_BUILD_UP = 1706;
	public const int TEXT_ITEM_SOUL_BUILD_UP = 1707;
	public const int TEXT_ITEM_FREE_BUILD_UP_DESC = 1708;
	public const int TEXT_ITEM_SOUL_BUILD_UP_DESC = 1709;
	public const int TEXT_ITEM_SOUL_BUILD_UP_CONFIRM = 1710;
	
	public const int TEXT_HIGH_SCORE  = 1800;
	public const int TEXT_CLEAR_TIME  = 1801;
	public const int TEXT_ACHIEVEMENT_TITLE = 1802;
	
	public const int TEXT_ITEM_BOOK = 1803;
	public const int TEXT_EQUIP_BOOK = 1804;
	public const int TEXT_ENEMY_BOOK = 1805;
	public const int TEXT_MONSTER_BOOK = 1806;
	
	public const int TEXT_APPLY = 1807;
	public const int TEXT_ADD_GET_EXP = 1808;
	public const int TEXT_ACHIEVEMENT_COMPLETE = 1809;
	
	/// <summary>
	/// The numbered series such as equip names, field enemy descriptions, monster names and
	/// descriptions, and billing entries are consecutive, so an entry can be reached by adding an
	/// index to the first id of its run.
	/// </summary>
	public const int TEXT_EQUIP_NAME_1 = 1810;
	public const int TEXT_EQUIP_NAME_2 = 1811;
	public const int TEXT_EQUIP_NAME_3 = 1812;
	public const int TEXT_EQUIP_NAME_4 = 1813;
	public const int TEXT_EQUIP_NAME_5 = 1814;
	public const int TEXT_EQUIP_NAME_6 = 1815;
	public const int TEXT_EQUIP_NAME_7 = 1816;
	public const int TEXT_EQUIP_NAME_8 = 1817;
	public const int TEXT_EQUIP_NAME_9 = 1818;
	public const int TEXT_EQUIP_NAME_10 = 1819;
	public const int TEXT_EQUIP_NAME_11 = 1820;
	
	public const int TEXT_OPENNING_STORY = 1900;
	public const int TEXT_OPENNING_STEP_2_MENT_1 = 1901;
	public const int TEXT_OPENNING_STEP_2_MENT_2 = 1902;
	public const int TEXT_OPENNING_STEP_2_MENT_3 = 1903;
	public const int TEXT_OPENNING_STEP_2_MENT_4 = 1904;
	public const int TEXT_OPENNING_STEP_3_HERO_MENT_1 = 1910;
	public const int TEXT_OPENNING_STEP_3_HERO_MENT_2 = 1911;
	public const int TEXT_OPENNING_STEP_3_HERO_MENT_3 = 1912;
	public const int TEXT_OPENNING_STEP_3_HERO_MENT_4 = 1913;
	public const int TEXT_OPENNING_STEP_3_HERO_MENT_5 = 1914;
	public const int TEXT_OPENNING_STEP_3_FAIRY_MENT_1 = 1920;
	public const int TEXT_OPENNING_STEP_3_FAIRY_MENT_2 = 1921;
	public const int TEXT_OPENNING_STEP_3_FAIRY_MENT_3 = 1922;
	public const int TEXT_OPENNING_STEP_3_FAIRY_MENT_4 = 1923;
	public const int TEXT_OPENNING_STEP_3_FAIRY_MENT_5 = 1924;
	public const int TEXT_OPENNING_STEP_3_FAIRY_MENT_6 = 1925;
	public const int TEXT_OPENNING_STEP_3_FAIRY_MENT_7 = 1926;
	
	public const int TEXT_FREE_CONTINUE = 2000;
	public const int TEXT_SOUL_CONTINUE = 2001;
	public const int TEXT_GO_TO_TITLE = 2002;
	public const int TEXT_RESTART = 2003;
	public const int TEXT_RESTART_CONFIRM = 2004;
	public const int TEXT_SOUL_CONTINUE_CONFIRM = 2005;
	
	public const int TEXT_ITEM_SLOT_UNLOCK = 2100;
	public const int TEXT_ITEM_SLOT_UNLOCK_CONFIRM = 2101;
	
	public const int TEXT_GAME_EXIT = 2200;
	public const int TEXT_GAME_EXIT_CONFIRM = 2201;
	
	public const int TEXT_ADD_GET_GOLD = 2300;
	
	public const int TEXT_ITEM_OFF = 2400;
	public const int TEXT_ITEM_OFF_CONFIRM = 2401;
	
	public const int TEXT_FIELD_ENEMY_DESC_1 = 2500;
	public const int TEXT_FIELD_ENEMY_DESC_2 = 2501;
	public const int TEXT_FIELD_ENEMY_DESC_3 = 2502;
	public const int TEXT_FIELD_ENEMY_DESC_4 = 2503;
	public const int TEXT_FIELD_ENEMY_DESC_5 = 2504;
	public const int TEXT_FIELD_ENEMY_DESC_6 = 2505;
	public const int TEXT_FIELD_ENEMY_DESC_7 = 2506;
	public const int TEXT_FIELD_ENEMY_DESC_8 = 2507;
	
	public const int TEXT_FIELD_ENEMY_KILL_CNT = 2550;
	public const int TEXT_MONSTER_KILL_CNT = 2551;
	
	public const int TEXT_MONSTER_NAME_1 = 2560;
	public const int TEXT_MONSTER_NAME_2 = 2561;
	public const int TEXT_MONSTER_NAME_3 = 2562;
	public const int TEXT_MONSTER_NAME_4 = 2563;
	public const int TEXT_MONSTER_NAME_5 = 2564;
	public const int TEXT_MONSTER_NAME_6 = 2565;
	public const int TEXT_MONSTER_NAME_7 = 2566;
	public const int TEXT_MONSTER_NAME_8 = 2567;
	public const int TEXT_MONSTER_NAME_9 = 2568;
	public const int TEXT_MONSTER_NAME_10 = 2569;
	public const int TEXT_MONSTER_NAME_11 = 2570;
	public const int TEXT_MONSTER_NAME_12 = 2571;
	
	public const int TEXT_MONSTER_DESC_1 = 2580;
	public const int TEXT_MONSTER_DESC_2 = 2581;
	public const int TEXT_MONSTER_DESC_3 = 2582;
	public const int TEXT_MONSTER_DESC_4 = 2583;
	public const int TEXT_MONSTER_DESC_5 = 2584;
	public const int TEXT_MONSTER_DESC_6 = 2585;
	public const int TEXT_MONSTER_DESC_7 = 2586;
	public const int TEXT_MONSTER_DESC_8 = 2587;
	public const int TEXT_MONSTER_DESC_9 = 2588;
	public const int TEXT_MONSTER_DESC_10 = 2589;
	public const int TEXT_MONSTER_DESC_11 = 2590;
	public const int TEXT_MONSTER_DESC_12 = 2591;
	
	public const int TEXT_CASH_BILLING_TITLE = 2600;
	public const int TEXT_CASH_BILLING_PRICE_1 = 2601;
	public const int TEXT_CASH_BILLING_PRICE_2 = 2602;
	public const int TEXT_CASH_BILLING_PRICE_3 = 2603;
	public const int TEXT_CASH_BILLING_PRICE_4 = 2604;
	public const int TEXT_CASH_BILLING_PRICE_5 = 2605;
	public const int TEXT_CASH_BILLING_SOUL_1 = 2606;
	public const int TEXT_CASH_BILLING_SOUL_2 = 2607;
	public const int TEXT_CASH_BILLING_SOUL_3 = 2608;
	public const int TEXT_CASH_BILLING_SOUL_4 = 2609;
	public const int TEXT_CASH_BILLING_SOUL_5 = 2610;
	public const int TEXT_CASH_BILLING_FREE_1 = 2611;
	public const int TEXT_CASH_BILLING_FREE_2 = 2612;
	public const int TEXT_CASH_BILLING_FAIL = 2620;
	public const int TEXT_CASH_BILLING_SUCCESS = 2621;
	public const int TEXT_CASH_BILLING_SUCCESS_DESC = 2622;
	public const int TEXT_CASH_BILLING_FAIL_DESC = 2623;
	
	public const int TEXT_POST_SUCCESS = 2700;
	public const int TEXT_POST_FAIL = 2701;
	public const int TEXT_SHARE_SNS = 2702;
	public const int TEXT_SHARE_SNS_DESC = 2703;
	public const int TEXT_POST_SUCCESS_MENT = 2704;
	public const int TEXT_POST_FAIL_MENT = 2705;
	
	public const int TEXT_SNS_MENT_1 = 2710;
	public const int TEXT_SHARE_GET_ITEM = 2711;
	public const int TEXT_SHARE_THIS_GAME = 2720;
	
	public const int TEXT_GOOGLE_PLAY_GAME = 2800;
	public const int TEXT_SCORE_RANK = 2801;
	public const int TEXT_CLEAR_TIME_RANK = 2802;
	public const int TEXT_GOOGLE_PLAY_LOGIN_BUTTON = 2803;
	public const int TEXT_GOOGLE_PLAY_LOGIN_NOTICE = 2804;
	public const int TEXT_GOOGLE_PLAY_LOGOUT_BUTTON = 2805;
	
	public const int TEXT_ENDING_MENT_1 = 2900;
	public const int TEXT_ENDING_MENT_2 = 2901;
	
	public const int TEXT_FREE_GET_SOUL_DELAY_MENT = 3000;
	
	public const int TEXT_TREASURE_BOX = 3100;
	public const int TEXT_TREASURE_BOX_MENT = 3101;
	
	public const int TEXT_NEED_SOUL = 3200;
	public const int TEXT_NEED_SOUL_CONFIRM = 3201;
	
	public const int TEXT_NEW_ITEM_NOTICE = 3300;
	
	public const int TEXT_GO_ADVENTURE_MENT = 3400;
	
	public const int TEXT_FREE_CONTINUE_SKIP_NOTICE = 3500;
	
	public const int TEXT_OPTION = 3600;
	
	public const int TEXT_LANGUAGE = 3601;
	
	public const int TEXT_GAME_OVER_NOTICE_MENT = 3700;
	
	
	/// <summary>
	/// One builder shared through the singleton; callers should call ClearString before composing
	/// text, or the new text is appended to whatever the last user left.
	/// </summary>
	public System.Text.StringBuilder 	stringBuilder_ = new System.Text.StringBuilder();
	/// <summary>
	/// Allocated with the singleton, so it exists from first access and is never null unless
	/// reassigned through this public field.
	/// </summary>
	public HeroPlayeInfo 				myHeroInfo_g = new HeroPlayeInfo();
	/// <summary>
	/// Keyed by the TEXT_ ids above and read only through GetLocalText in this class.
	/// </summary>
	public Dictionary<int, string> 		localizeTextTable_g = new Dictionary<int, string>();
	/// <summary>
	/// Keyed by level. GetHeroNeedExp, GetHeroTotalExp and GetCurrentLevel index it directly, so a
	/// missing level throws KeyNotFoundException instead of returning a default.
	/// </summary>
	public Dictionary<int, HeroLevelInfo> 	heroLevelTable_g = new Dictionary<int, HeroLevelInfo>();
	public Dictionary<int, HeroResourceInfo> 	heroResourceTable_g = new Dictionary<int, HeroResourceInfo>();
	public Dictionary<int, HeroNPCInfo> 	heroNPCTable_g = new Dictionary<int, HeroNPCInfo>();
	public Dictionary<int, AdventureInfo> 	adventureTable_g = new Dictionary<int, AdventureInfo>();
	/// <summary>
	/// Keyed by level and read through GetMaxNpcInfo, which returns null for a missing key.
	/// </summary>
	public Dictionary<int, MaxNpcInfo> 	maxNpcTable_g = new Dictionary<int, MaxNpcInfo>();
	public Dictionary<int, QuestInfo>	questTable_g = new Dictionary<int, QuestInfo>();
	public Dictionary<int, AchievementInfo>	achievementTable_g = new Dictionary<int, AchievementInfo>();
	public Dictionary<int, ObjectInfo> 	objectTable_g = new Dictionary<int, ObjectInfo>();
	public Dictionary<int, ItemInfo> 	itemTable_g = new Dictionary<int, ItemInfo>();
	/// <summary>
	/// A list rather than a dictionary because entries are matched on two fields, type_ and level_,
	/// by the linear scan in GetStatusInfo.
	/// </summary>
	public List<StatusInfo> 			statusList_g = new List<StatusInfo>();
	public Dictionary<int, int> 			haveItemList_g = new Dictionary<int, int>();
	
	/// <summary>
	/// The private constructor makes Instance the only way to get an object, so every caller sees
	/// the same tables.
	/// </summary>
	private HeroGlobal() {}
	
	private static HeroGlobal instance = null;
    /// <summary>
    /// Created on the first get and cached in the static field; later reads return that same object
    /// with whatever the tables hold by then.
    /// </summary>
    public static HeroGlobal Instance
    {
        get {
            if (instance == null) {
                instance = new HeroGlobal();
            }
            return instance;
        }
    }
	
	/// <summary>
	/// Removing the full length from index 0 leaves the builder empty, so the next Append starts
	/// from nothing.
	/// </summary>
	public void ClearString(){
		
		
		stringBuilder_.Remove(0, stringBuilder_.Length);
	}
	
	/// <summary>
	/// Returns the first entry in list order whose type_ and level_ both match. If two entries
	/// share a pair, the later one is never returned. Returns null when none matches or the list is
	/// empty, so callers must check the result.
	/// </summary>
	public StatusInfo GetStatusInfo(int type, int level){
		
		StatusInfo temp = null;
		
		for(int i = 0; i < statusList_g.Count; i++){
			
			temp = statusList_g[i];
			
			if(temp.type_ == type && temp.level_ == level){
				
				return temp;
			}	
		}
		
		return null;
	}
	
	/// <summary>
	/// Checks the key first, so an unknown level gives null rather than an exception, unlike the
	/// hero level getters below.
	/// </summary>
	public MaxNpcInfo GetMaxNpcInfo(int level){
		
		if(maxNpcTable_g.ContainsKey(level) == true)
			return maxNpcTable_g[level];	
		
		return null;
	}
	
	/// <summary>
	/// A missing id returns the fixed string "none", so absent text shows on screen as that word
	/// instead of throwing or showing blank.
	/// </summary>
	public string GetLocalText(int textId){
		
		if(localizeTextTable_g.ContainsKey(textId) == true)
			return localizeTextTable_g[textId];	
		
		return "none";
	}
	
	/// <summary>
	/// A direct index, so a level not in heroLevelTable_g throws KeyNotFoundException.
	/// </summary>
	public int GetHeroNeedExp(int level){
		
		return heroLevelTable_g[level].needExp_;
	}
	
	public int GetHeroTotalExp(int level){
		
		return heroLevelTable_g[level].totalExp_;
	}
	
	/// <summary>
	/// Finds the level i whose band is totalExp_ of level i up to, but not including, totalExp_ of
	/// level i+1. For example, if level 2 needs a total of 100 and level 3 a total of 300, a
	/// totalExp of 150 gives 2. Testing level i reads key i+1 too, so the table needs keys from 1
	/// up to one past the level returned. Returns 1 when totalExp is below level 1's total.
	/// </summary>
	public int GetCurrentLevel(int totalExp){
	
		for(int i = 1; i < 100; i++){
			
			// Level 99 has no next entry to bound it, so any total at or above its own threshold
			// returns 99.
			if(i == 99){
				if(totalExp >= heroLevelTable_g[i].totalExp_)
					return i;		
			}	
			else{
				if(totalExp >= heroLevelTable_g[i].totalExp_ && totalExp < heroLevelTable_g[i+1].totalExp_)
					return i;	
			}
		}
		
		return 1;
	}
	
	/// <summary>
	/// Picks a field enemy's NPC id by three-level band. Random.Range with int arguments excludes the upper
	/// bound, so random is 0 to 99 and each cut point reads as a percentage. Levels up to 3 give id
	/// 1 at 80% and id 2 at 20%. The middle bands split 20/60/20 across three consecutive ids.
	/// </summary>
	public int GetCreateNpcId(int myLevel){
		
		// Random.Range with int bounds returns 0 to 99, and every branch's cut points cover that
		// whole range.
		int random = UnityEngine.Random.Range(0, 100);
		
		// Anything at or below 3, including zero or negative levels, uses this band.
		if(myLevel <= 3){
			
			if(random >= 0 && random < 80){
				return 1;	
			}
			else if(random >= 80){
				return 2;		
			}
		}
		else if(myLevel > 3 && myLevel <= 6){
			
			if(random >= 0 && random < 20){
				return 1;	
			}
			else if(random >= 20 && random < 80){
				return 2;		
			}
			else if(random >= 80){
				return 3;	
			}
		}
		else if(myLevel > 6 && myLevel <= 9){
			
			if(random >= 0 && random < 20){
				return 2;	
			}
			else if(random >= 20 && random < 80){
				return 3;		
			}
			else if(random >= 80){
				return 4;	
			}	
		}
		else if(myLevel > 9 && myLevel <= 12){
			
			if(random >= 0 && random < 20){
				return 3;	
			}
			else if(random >= 20 && random < 80){
				return 4;		
			}
			else if(random >= 80){
				return 5;	
			}	
		}
		else if(myLevel > 12 && myLevel <= 15){
			
			if(random >= 0 && random < 20){
				return 4;	
			}
			else if(random >= 20 && random < 80){
				return 5;		
			}
			else if(random >= 80){
				return 6;	
			}	
		}
		else if(myLevel > 15 && myLevel <= 18){
			
			if(random >= 0 && random < 20){
				return 5;	
			}
			else if(random >= 20 && random < 80){
				return 6;		
			}
			else if(random >= 80){
				return 7;	
			}	
		}
		else if(myLevel > 18 && myLevel <= 21){
			
			if(random >= 0 && random < 20){
				return 6;	
			}
			else if(random >= 20 && random < 80){
				return 7;		
			}
			else if(random >= 80){
				return 8;	
			}
		}
		else if(myLevel > 21 && myLevel <= 24){
			
			if(random >= 0 && random < 20){
				return 6;	
			}
			else if(random >= 20 && random < 80){
				return 7;		
			}
			else if(random >= 80){
				return 8;	
			}
		}
		else if(myLevel > 24 && myLevel <= 27){
			
			// From level 25 only ids 7 and 8 remain: an even 50/50 split for 25 to 27, then 45/55
			// above 27.
			if(random >= 0 && random < 50){
				return 7;	
			}
			else if(random >= 50){
				return 8;		
			}
		}
		else if(myLevel > 27){
			
			if(random >= 0 && random < 45){
				return 7;	
			}
			else if(random >= 45){
				return 8;		
			}
		}
		
		
		// C# requires a return on every path. The bands above cover every int level and each
		// returns for all values from 0 to 99, so this is reached only if those ranges are
		// changed.
		return 1;
	}
	
	/// <summary>
	/// Maps the level band straight to an id, with no roll affecting the result. Each band from 4
	/// to 18 returns the top id of the matching GetCreateNpcId band, for example 3 for levels 4 to
	/// 6. Levels 19 to 24 both give 8. Levels up to 3 and above 24 return 0.
	/// </summary>
	public int GetStrongNpcId(int myLevel){
		
		int random = UnityEngine.Random.Range(0, 100);
		
		if( myLevel <= 3){
			return 0;
		}
		else if(myLevel > 3 && myLevel <= 6){
			return 3;	
		}
		else if(myLevel > 6 && myLevel <= 9){
			return 4;		
		}
		else if(myLevel > 9 && myLevel <= 12){
			return 5;		
		}
		else if(myLevel > 12 && myLevel <= 15){
			return 6;		
		}
		else if(myLevel > 15 && myLevel <= 18){
			return 7;		
		}
		else if(myLevel > 18 && myLevel <= 21){
			return 8;		
		}
		else if(myLevel > 21 && myLevel <= 24){
			return 8;
		}
		else if(myLevel > 24){
			return 0;		
		}
		
		// Every int level falls into one of the branches above, so this return is reached only if
		// those bands change.
		return 1;
	}
	
	/// <summary>
	/// Returns a quest id for the level band. In most bands a roll picks a special id instead of
	/// the normal one.
	/// </summary>
	public int GetQuestId(int myLevel){
		
		bool isSpecialQuest = false;
		// Range(0,10) yields 0 to 9, so values 0 to 3 make a special quest with a 40% chance.
		int random = UnityEngine.Random.Range(0,10);

		if(random < 4){
			isSpecialQuest = true;	
		}
		
		// Levels up to 3 always return quest 1 and ignore the roll.
		if(myLevel <= 3){
			
			return 1;	
		}
		else if(myLevel > 3 && myLevel <= 6){
			
			// In the banded cases, each special id is the normal id plus 7, running from 9 to 14
			// for normal ids 2 to 7.
			if(isSpecialQuest)
				return 9;
			else
				return 2;	
		}
		else if(myLevel > 6 && myLevel <= 9){
			
			if(isSpecialQuest)
				return 10;
			else
				return 3;	
		}
		else if(myLevel > 9 && myLevel <= 12){
			
			if(isSpecialQuest)
				return 11;
			else
				return 4;	
		}
		else if(myLevel > 12 && myLevel <= 15){
			
			if(isSpecialQuest)
				return 12;
			else
				return 5;	
		}
		else if(myLevel > 15 && myLevel <= 18){
			
			if(isSpecialQuest)
				return 13;
			else
				return 6;	
		}
		else if(myLevel > 18 && myLevel <= 21){
			
			if(isSpecialQuest)
				return 14;
			else
				return 7;	
		}
		else if(myLevel > 21 && myLevel <= 24){
			
			if(isSpecialQuest)
				return 14;
			else
				return 7;	
		}
		else if(myLevel > 24 && myLevel <= 27){
			
			return 8;	
		}
		else if(myLevel > 27){
			
			return 8;	
		}
		
		// Each int level is handled above, so this fallback runs only if the bands are edited.
		return 1;
	}

}
