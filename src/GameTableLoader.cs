/*
 * Fills the shared HeroGlobal tables from CSV reader components on the same GameObject, choosing
 * localized files by a language suffix. LoadSavedLanguage picks the suffix from the PlayerPrefs
 * key "Lanuage" or, when that holds 0, from the device language, and then calls LoadTable.
 * LoadTable loads eleven tables in a fixed sequence. Six of them append the suffix to their base
 * file name, and five read one fixed file for every language. Each global table is cleared just
 * before it is refilled, so a second call replaces contents rather than merging them.
 */
using UnityEngine;
//テーブルデータ読み込みクラス
public class GameTableLoader : MonoBehaviour {
	/// <summary>
	/// Loads the tables in the language the game uses: the saved "Lanuage", else the system language.
	/// </summary>
	public void LoadSavedLanguage()
	{
		// PlayerPrefs.GetInt returns 0 when the key was never saved, so 0 means no stored choice
		// and the device language decides; ids 1 to 13 each pick a suffix directly.
		int langId	= PlayerPrefs.GetInt("Lanuage");
		if(langId == 0)
		{
			// The SystemLanguage value is compared by its enum name; Korean here and a saved
			// langId of 1 pass the same suffix to LoadTable.
			if(Application.systemLanguage.ToString().CompareTo("Korean") == 0)
			{
				LoadTable ("");
			}
			else if(Application.systemLanguage.ToString().CompareTo("English") == 0)
			{
				LoadTable ("_Eng");
			}
			else if(Application.systemLanguage.ToString().CompareTo("French") == 0)
			{
				LoadTable ("_Fra");
			}
			else if(Application.systemLanguage.ToString().CompareTo("German") == 0)
			{
				LoadTable ("_Ger");
			}
			else if(Application.systemLanguage.ToString().CompareTo("Italian") == 0)
			{
				LoadTable ("_Ita");
			}
			else if(Application.systemLanguage.ToString().CompareTo("Spanish") == 0)
			{
				LoadTable ("_Esp");
			}
			else if(Application.systemLanguage.ToString().CompareTo("Portuguese") == 0)
			{
				LoadTable ("_Por");
			}
			else if(Application.systemLanguage.ToString().CompareTo("Japanese") == 0)
			{
				LoadTable ("_Jpn");
			}
// 둘다 AppStore에서는 Chinese Simplified Chinese로 잡히나 Play Store에서는 Chinese로 잡힘.
            else if(Application.systemLanguage.ToString().CompareTo("Chinese") == 0)
            {
				LoadTable ("_Chn");
            }
            else if(Application.systemLanguage.ToString().CompareTo("ChineseSimplified") == 0)
            {
				LoadTable ("_Chn");
            }
			else if(Application.systemLanguage.ToString().CompareTo("ChineseTraditional") == 0)
			{
				// ChineseTraditional gets its own suffix, so only the two values above share
				// "_Chn".
				LoadTable ("_Tpe");
			}
			else if(Application.systemLanguage.ToString().CompareTo("Russian") == 0)
			{
				LoadTable ("_Rus");
			}
			else if(Application.systemLanguage.ToString().CompareTo("Indonesian") == 0)
			{
				LoadTable ("_Ina");
			}
			else
			{
				// Any device language not listed above falls back to the English tables.
				LoadTable ("_Eng");
			}
		}
		else if(langId == 1)
		{
			LoadTable ("");
		}
		else if(langId == 2)
		{
			LoadTable ("_Eng");
		}
		else if(langId == 3)
		{
			LoadTable ("_Fra");
		}
		else if(langId == 4)
		{
			LoadTable ("_Ger");
		}
		else if(langId == 5)
		{
			LoadTable ("_Ita");
		}
		else if(langId == 6)
		{
			LoadTable ("_Esp");
		}
		else if(langId == 7)
		{
			LoadTable ("_Por");
		}
		else if(langId == 8)
		{
			LoadTable ("_Jpn");
		}
        else if(langId == 9)
        {
			// A saved 9 maps to the same suffix as the Chinese and ChineseSimplified device
			// languages.
			LoadTable ("_Chn");
        }
        else if(langId == 10)
		{
			LoadTable ("_Tpe");
		}
		else if(langId == 11)
		{
			LoadTable ("_Rus");
		}
		else if(langId == 12)
		{
			LoadTable ("_Ina");
		}
		else if(langId == 13)
		{
			// The device-language branch has no Thai case, so the "_Tha" tables load only when 13
			// has been saved.
			LoadTable ("_Tha");
		}
        else
        {
			// Covers negative ids and ids above 13.
			LoadTable ("_Eng");
        }
	}

	/// <summary>
	/// Each block follows the same order: clear the global table, fetch the reader component, call
	/// LoadData with the file name, then copy GetDataSize rows from GetData into new info objects
	/// and add them to the matching HeroGlobal table. GetComponent returns null when a component is
	/// missing from this GameObject, and the LoadData call after it then throws. If any step
	/// throws, earlier tables keep what was loaded, the current one may be partly filled, and later
	/// ones keep their previous contents.
	/// </summary>
	public void LoadTable(string nationString) {
	//int型保存用変数
	int size = 0;
	//string型保存用変数
	string fileName = string.Empty;

	//テキストテーブル読み込み
	HeroGlobal.Instance.ClearString();
	// The shared builder must be cleared first, or the name would be appended to the previous one.
	// For example, with nationString "_Jpn" the file read is "LocalizeTextTable_Jpn".
	fileName = HeroGlobal.Instance.stringBuilder_.AppendFormat("LocalizeTextTable{0}", nationString).ToString();
	
	// The text table is rebuilt from scratch on each call, so after a language switch no ids from
	// the old file remain.
	HeroGlobal.Instance.localizeTextTable_g.Clear();
	
	LocalizeTextTable localizeTextTable = this.GetComponent<LocalizeTextTable>();
	
	//CSV開く
	localizeTextTable.LoadData( fileName );
	//CSVサイズ取得
	size = localizeTextTable.GetDataSize();
	//CSVデータ取得
	LocalizeTextTable.DataEntity data = localizeTextTable.GetData();
	//CSVデータ↓
	for(int i=0;i<size;i++){
		// Rows are read by index up to GetDataSize, so that count must not exceed the length of
		// data.Texts.
		int      Id = data.Texts[i].Id;
		string TextString = data.Texts[i].TextString;
		
		//TextTableに保存
		HeroGlobal.Instance.localizeTextTable_g.Add(Id,TextString);
	}
	
	//レベルテーブル読み込み
	HeroGlobal.Instance.heroLevelTable_g.Clear();

	// The same file is read for every language, as with HeroResourceTable, MaxNpcTable,
	// ObjectTable and StatusTable.
	HeroLevelTable heroLevelTable = this.GetComponent<HeroLevelTable>();
	
	//CSV開く
	heroLevelTable.LoadData( "HeroLevelTable" );
	//CSVサイズ取得
	size = heroLevelTable.GetDataSize();
	//CSVデータ取得
	HeroLevelTable.DataEntity heroLevelData = heroLevelTable.GetData();
	//CSVデータ↓
	for(int i=0;i<size;i++){
		HeroLevelInfo heroLevelInfo = new HeroLevelInfo();
				
		heroLevelInfo.id_ = heroLevelData.Datas[i].Id;
		heroLevelInfo.needExp_ = heroLevelData.Datas[i].NeedExp;
		heroLevelInfo.totalExp_ = heroLevelData.Datas[i].TotalExp;
		heroLevelInfo.addPowerRate_ = heroLevelData.Datas[i].AddPower;
		heroLevelInfo.adventureClearScore_ = heroLevelData.Datas[i].AdventureClearScore;
				
		//テーブルに保存
		HeroGlobal.Instance.heroLevelTable_g.Add(heroLevelInfo.id_,heroLevelInfo);
	}
	
	//ヒーローリソーステーブル読み込み
	HeroGlobal.Instance.heroResourceTable_g.Clear();
	
	HeroResourceTable heroResourceTable = this.GetComponent<HeroResourceTable>();
	
	//CSV開く
	heroResourceTable.LoadData( "HeroResourceTable" );
	//CSVサイズ取得
	size = heroResourceTable.GetDataSize();
	//CSVデータ取得
	HeroResourceTable.DataEntity heroResourceData = heroResourceTable.GetData();
	//CSVデータ↓
	for(int i=0;i<size;i++){
		HeroResourceInfo heroResourceInfo = new HeroResourceInfo();
				
		heroResourceInfo.id_   = heroResourceData.Datas[i].Id;
		heroResourceInfo.name_ = heroResourceData.Datas[i].Name;
		// Each row adds exactly two entries to each list, so index 0 holds part 1 and index 1
		// holds part 2 in both partsFileName_ and partsRange_.
		heroResourceInfo.partsFileName_.Add(heroResourceData.Datas[i].Parts1FileName);
		heroResourceInfo.partsFileName_.Add(heroResourceData.Datas[i].Parts2FileName);
		
		heroResourceInfo.partsRange_.Add(heroResourceData.Datas[i].Parts1Range);
		heroResourceInfo.partsRange_.Add(heroResourceData.Datas[i].Parts2Range);
		//テーブルに保存
		HeroGlobal.Instance.heroResourceTable_g.Add(heroResourceInfo.id_,heroResourceInfo);
	}
	
	//NPCテーブル読み込み
	HeroGlobal.Instance.ClearString();
	// The builder is reset before every language-specific name; skipping the reset would produce a
	// name such as "LocalizeTextTable_JpnNPCTable_Jpn".
	fileName = HeroGlobal.Instance.stringBuilder_.AppendFormat("NPCTable{0}", nationString).ToString();
	
	HeroGlobal.Instance.heroNPCTable_g.Clear();
	
	NPCTable heroNPCTable = this.GetComponent<NPCTable>();
	
	//CSV開く
	heroNPCTable.LoadData( fileName );
	//CSVサイズ取得
	size = heroNPCTable.GetDataSize();
	//CSVデータ取得
	NPCTable.DataEntity heroNPCData = heroNPCTable.GetData();
	//CSVデータ↓
	for(int i=0;i<size;i++){
		HeroNPCInfo heroNPCInfo = new HeroNPCInfo();
				
		heroNPCInfo.id_            = heroNPCData.Datas[i].Id;
		heroNPCInfo.name_          = heroNPCData.Datas[i].Name;
		heroNPCInfo.getExp_        = heroNPCData.Datas[i].GetExp;
		heroNPCInfo.getGold_       = heroNPCData.Datas[i].GetGold;
		heroNPCInfo.getScore_      = heroNPCData.Datas[i].GetScore;
		heroNPCInfo.goldDropRate_  = heroNPCData.Datas[i].GoldDropRate;
		heroNPCInfo.openLevel_     = heroNPCData.Datas[i].OpenLevel;
		heroNPCInfo.imageFileName_ = heroNPCData.Datas[i].ImageFileName;
		// winRate_ comes from the column named Rate.
		heroNPCInfo.winRate_       = heroNPCData.Datas[i].Rate;
		//テーブルに保存
		HeroGlobal.Instance.heroNPCTable_g.Add(heroNPCInfo.id_,heroNPCInfo);
	}

	//冒険テーブル読み込み
	HeroGlobal.Instance.ClearString();
	fileName = HeroGlobal.Instance.stringBuilder_.AppendFormat("AdventureTable{0}", nationString).ToString();
	
	HeroGlobal.Instance.adventureTable_g.Clear();
	
	AdventureTable adventureTable = this.GetComponent<AdventureTable>();
	
	//CSV開く
	adventureTable.LoadData( fileName );
	//CSVサイズ取得
	size = adventureTable.GetDataSize();
	//CSVデータ取得
	AdventureTable.DataEntity adventureData = adventureTable.GetData();
	//CSVデータ↓
	for(int i=0;i<size;i++){
		AdventureInfo adventureInfo = new AdventureInfo();
				
		adventureInfo.id_           = adventureData.Datas[i].Id;
		adventureInfo.name_         = adventureData.Datas[i].Name;
		adventureInfo.heroNick_     = adventureData.Datas[i].HeroNick;
		adventureInfo.desc_         = adventureData.Datas[i].Desc1;
		adventureInfo.getGold_      = adventureData.Datas[i].GetGold;
		adventureInfo.getClearScore_ = adventureData.Datas[i].GetClearScore;
		// monsterIndex_ is an int filled from the column MonsterResourceName, and desc_ above is
		// filled from Desc1.
		adventureInfo.monsterIndex_ = adventureData.Datas[i].MonsterResourceName;
		adventureInfo.monsterCnt_   = adventureData.Datas[i].MonsterCnt;
		adventureInfo.monsterHp_     = adventureData.Datas[i].MonsterHp;
		adventureInfo.successRate_  = adventureData.Datas[i].SuccessRate;
		adventureInfo.enterGold_    = adventureData.Datas[i].EnterGold;
		adventureInfo.enterSoul_    = adventureData.Datas[i].EnterSoul;
		
		//テーブルに保存
		HeroGlobal.Instance.adventureTable_g.Add(adventureInfo.id_,adventureInfo);
	}
	
	//NPCMaxテーブル読み込み
	HeroGlobal.Instance.maxNpcTable_g.Clear();
	
	MaxNpcTable heroMaxNpcTable = this.GetComponent<MaxNpcTable>();
	
	//CSV開く
	heroMaxNpcTable.LoadData( "MaxNpcTable" );
	//CSVサイズ取得
	size = heroMaxNpcTable.GetDataSize();
	//CSVデータ取得
	MaxNpcTable.DataEntity heroMaxNpcData = heroMaxNpcTable.GetData();
	//CSVデータ↓
	for(int i=0;i<size;i++){
		MaxNpcInfo maxNpcInfo = new MaxNpcInfo();
				
		maxNpcInfo.id_       = heroMaxNpcData.Datas[i].Id;
		maxNpcInfo.maxCnt_   = heroMaxNpcData.Datas[i].MaxCnt;
		maxNpcInfo.needGold_ = heroMaxNpcData.Datas[i].NeedGold;
		
		//テーブルに保存
		HeroGlobal.Instance.maxNpcTable_g.Add(maxNpcInfo.id_,maxNpcInfo);
	}
	
	//クエストテーブル読み込み
	HeroGlobal.Instance.ClearString();
	fileName = HeroGlobal.Instance.stringBuilder_.AppendFormat("QuestTable{0}", nationString).ToString();
	
	HeroGlobal.Instance.questTable_g.Clear();
	
	QuestTable questTable = this.GetComponent<QuestTable>();
	
	//CSV開く
	questTable.LoadData( fileName );
	//CSVサイズ取得
	size = questTable.GetDataSize();
	//CSVデータ取得
	QuestTable.DataEntity questData = questTable.GetData();
	//CSVデータ↓
	for(int i=0;i<size;i++){
		QuestInfo questInfo = new QuestInfo();
				
		questInfo.id_           = questData.Datas[i].Id;
		questInfo.name_         = questData.Datas[i].Name;
		questInfo.desc_         = questData.Datas[i].Desc;
		questInfo.getSoul_      = questData.Datas[i].GetSoul;
		questInfo.type_         = questData.Datas[i].Type;
		questInfo.targetId_     = questData.Datas[i].TargetId;
		questInfo.cnt_          = questData.Datas[i].Cnt;
		questInfo.limitTime_    = questData.Datas[i].LimitTime;
		
		//テーブルに保存
		HeroGlobal.Instance.questTable_g.Add(questInfo.id_,questInfo);
	}
		
	//アチーブメントテーブル読み込み
	HeroGlobal.Instance.ClearString();
	fileName = HeroGlobal.Instance.stringBuilder_.AppendFormat("AchievementTable{0}", nationString).ToString();
	
	HeroGlobal.Instance.achievementTable_g.Clear();
	
	AchievementTable achievementTable = this.GetComponent<AchievementTable>();
	
	//CSV開く
	achievementTable.LoadData( fileName );
	//CSVサイズ取得
	size = achievementTable.GetDataSize();
	//CSVデータ取得
	AchievementTable.DataEntity achievementData = achievementTable.GetData();
	//CSVデータ↓
	for(int i=0;i<size;i++){
		AchievementInfo achievementInfo = new AchievementInfo();
				
		achievementInfo.id_         = achievementData.Datas[i].Id;
		achievementInfo.name_       = achievementData.Datas[i].Name;
		achievementInfo.desc_       = achievementData.Datas[i].Desc;
		// The source column is spelled Tpye.
		achievementInfo.type_       = achievementData.Datas[i].Tpye;
		achievementInfo.value_      = achievementData.Datas[i].Value;
		achievementInfo.bonusExp_   = achievementData.Datas[i].BonusExp;
		achievementInfo.bonusGold_  = achievementData.Datas[i].BonusGold;
		
		//テーブルに保存
		HeroGlobal.Instance.achievementTable_g.Add(achievementInfo.id_,achievementInfo);
	}
	
	//オブジェクトテーブル読み込み
	HeroGlobal.Instance.objectTable_g.Clear();
	
	ObjectTable objectTable = this.GetComponent<ObjectTable>();
	
	//CSV開く
	objectTable.LoadData( "ObjectTable" );
	//CSVサイズ取得
	size = objectTable.GetDataSize();
	//CSVデータ取得
	ObjectTable.DataEntity objectData = objectTable.GetData();
	//CSVデータ↓
	for(int i=0;i<size;i++){
		ObjectInfo objectInfo = new ObjectInfo();
				
		objectInfo.id_            = objectData.Datas[i].Id;
		objectInfo.name_          = objectData.Datas[i].Name;
		objectInfo.ment_          = objectData.Datas[i].Ment;
		objectInfo.type_          = objectData.Datas[i].Type;
		objectInfo.moveType_      = objectData.Datas[i].MoveType;
		objectInfo.speed_         = objectData.Datas[i].Speed;
		objectInfo.resourceFileName_ = objectData.Datas[i].ResourceFileName;
		objectInfo.frameCnt_      = objectData.Datas[i].FrameCnt;
		objectInfo.frameSpeed_    = objectData.Datas[i].FrameSpeed;
		objectInfo.appearRate_    = objectData.Datas[i].AppearRate;
		
		//テーブルに保存
		HeroGlobal.Instance.objectTable_g.Add(objectInfo.id_,objectInfo);
	}
	
	//アイテムテーブル読み込み
	HeroGlobal.Instance.ClearString();
	fileName = HeroGlobal.Instance.stringBuilder_.AppendFormat("ItemTable{0}", nationString).ToString();
	
	HeroGlobal.Instance.itemTable_g.Clear();
	
	ItemTable itemTable = this.GetComponent<ItemTable>();
	
	//CSV開く
	itemTable.LoadData( fileName );
	//CSVサイズ取得
	size = itemTable.GetDataSize();
	//CSVデータ取得
	ItemTable.DataEntity itemData = itemTable.GetData();
	//CSVデータ↓
	for(int i=0;i<size;i++){
		ItemInfo itemInfo = new ItemInfo();
				
		itemInfo.id_         = itemData.Datas[i].Id;
		itemInfo.name_       = itemData.Datas[i].Name;
		itemInfo.desc_       = itemData.Datas[i].Desc;
		//ビルドアップ用かどうか
		if(itemData.Datas[i].BuildUp == 0){
			itemInfo.bBuildUp_   = false;
		}
		else{
			itemInfo.bBuildUp_   = true;
		}
		itemInfo.defaltValue_ = itemData.Datas[i].DefaltValue;
		itemInfo.addValue_   = itemData.Datas[i].AddValue;
		itemInfo.getAdventureId_ = itemData.Datas[i].GetAdventureId;
		itemInfo.dropRate_   = itemData.Datas[i].DropRate;
		itemInfo.iconName_   = itemData.Datas[i].IconName;
		
		//テーブルに保存
		HeroGlobal.Instance.itemTable_g.Add(itemInfo.id_,itemInfo);
	}
	
	//ステータスリスト読み込み
	HeroGlobal.Instance.statusList_g.Clear();
	
	StatusTable statusTable = this.GetComponent<StatusTable>();
	
	//CSV開く
	statusTable.LoadData( "StatusTable" );
	//CSVサイズ取得
	size = statusTable.GetDataSize();
	//CSVデータ取得
	StatusTable.DataEntity statusData = statusTable.GetData();
	//CSVデータ↓
	for(int i=0;i<size;i++){
		// Status rows are appended in file order with no key, so rows sharing an id are all kept
		// and the list order matches the CSV.
		StatusInfo statusInfo = new StatusInfo();
				
		statusInfo.id_       = statusData.Datas[i].Id;
		statusInfo.type_     = statusData.Datas[i].Type;
		statusInfo.level_    = statusData.Datas[i].Level;
		statusInfo.value_    = statusData.Datas[i].Value;
		statusInfo.spendGold_ = statusData.Datas[i].SpendGold;
		
		//リストに保存
		HeroGlobal.Instance.statusList_g.Add(statusInfo);
		
		
	}
	}
}
