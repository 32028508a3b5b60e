/*
 * Plain data holders, one per game table, that LoadTable fills row by row before adding them to
 * HeroGlobal, keyed by id_ except for StatusInfo. Each constructor sets every field to a default,
 * and the loader then copies CSV values over most of them. An object built here but never filled
 * reads only these defaults. The fields carry no logic, and the meaning of each number comes from
 * the table column it is copied from.
 */
using UnityEngine;

/// <summary>
/// LoadTable copies all five fields from a HeroLevelTable row, with needExp_ and totalExp_ taken
/// from separate columns rather than one being computed from the other.
/// </summary>
public class HeroLevelInfo{
	public int id_;
	//１レベルアップに必要な経験値
	public int needExp_;
	//トータルで稼いだ経験値量
	public int totalExp_;
	//パワー追加率
	public float addPowerRate_;
	//冒険クリアスコア
	public int adventureClearScore_;


	public HeroLevelInfo(){
		id_                = 0;
		needExp_           = 0;
		totalExp_          = 0;
		addPowerRate_      = 0.0f;
		adventureClearScore_ = 0;
	}
}

//リソース情報
public class HeroResourceInfo{
	//リソースID
	public int id_;
	//リソース名
	public string name_;
	//リソースに使用されるファイル
	public System.Collections.Generic.List<int> partsFileName_ = new System.Collections.Generic.List<int>();
	//リソースで用いるファイルの範囲
	public System.Collections.Generic.List<int> partsRange_    = new System.Collections.Generic.List<int>();
	
	/// <summary>
	/// The field initializers create both lists before this body runs, so the Clear calls act on
	/// empty lists and a new object always starts with no parts.
	/// </summary>
	public HeroResourceInfo(){
		id_   = 0;
		name_ = string.Empty;
		partsFileName_.Clear();
		partsRange_.Clear();
	}
}



//NPC　情報
public class HeroNPCInfo{
	//ID
	public int id_;
	//名前
	public string name_;
	//獲得経験値
	public int getExp_;
	//獲得ゴールド
	public int getGold_;
	//獲得スコア
	public int getScore_;
	//ゴールドドロップ率
	public float goldDropRate_;
	//開放されるレベル
	public int openLevel_;
	//画像ファイル名
	public string imageFileName_;
	//勝率
	public float winRate_;
	
	/// <summary>
	/// LoadTable overwrites every field set here, so its NPC table entries never keep these
	/// defaults.
	/// </summary>
	public HeroNPCInfo(){
		id_            = 0;
		name_          = string.Empty;
		getExp_        = 0;
		getGold_       = 0;
		getScore_      = 0;
		goldDropRate_  = 0.0f;
		openLevel_     = 999999;
		imageFileName_ = string.Empty;
		winRate_       = 0.0f;
	}
	
}

//冒険　情報
public class AdventureInfo{
	//ID
	public int id_;
	//名前
	public string name_;
	//相手の名前
	public string heroNick_;
	//説明
	public string desc_;
	//獲得ゴールド
	public int getGold_;
	//獲得クリアスコア
	public int getClearScore_;
	//戦うモンスターの画像
	public int monsterIndex_;
	//戦うモンスターの数
	public int monsterCnt_;
	//モンスターの初期体力
	public int monsterHp_;
	//成功率
	public float successRate_;
	//挑戦ゴールドコスト
	public int enterGold_;
	//挑戦魂コスト
	public int enterSoul_;
	
	/// <summary>
	/// All twelve fields are replaced from the AdventureTable row when LoadTable builds this
	/// object.
	/// </summary>
	public AdventureInfo(){
		id_            = 0;
		name_          = string.Empty;
		heroNick_      = string.Empty;
		desc_          = string.Empty;
		getGold_       = 0;
		getClearScore_ = 0;
		monsterIndex_ = 0;
		monsterCnt_   = 0;
		monsterHp_    = 0;
		successRate_  = 0.0f;
		enterGold_    = 0;
		enterSoul_    = 0;
	}
	
	
}

//MaxNPC　情報
public class MaxNpcInfo{
	//対象ID
	public int id_;
	//名前
	public string name_;
	//Max数
	public int maxCnt_;
	//開放に必要なゴールド
	public int needGold_;
	
	/// <summary>
	/// LoadTable copies only id_, maxCnt_ and needGold_ from MaxNpcTable, so name_ keeps this empty
	/// default in loaded entries.
	/// </summary>
	public MaxNpcInfo(){
		id_       = 0;
		name_     = string.Empty;
		maxCnt_   = 0;
		needGold_ = 999999;
	}
}

//クエスト　情報
public class QuestInfo{
	//ID
	public int id_;
	//名前
	public string name_;
	//説明
	public string desc_;
	//獲得魂の量
	public int getSoul_;
	//目的タイプ
	public int type_;
	//対象ID
	public int targetId_;
	//目標カウント
	public int cnt_;
	//制限時間
	public int limitTime_;
	
	/// <summary>
	/// The loader replaces targetId_, cnt_ and limitTime_ along with the rest, so these non-zero
	/// defaults do not carry into questTable_g.
	/// </summary>
	public QuestInfo(){
		id_         = 0;
		name_       = string.Empty;
		desc_       = string.Empty;
		getSoul_    = 0;
		type_       = 0;
		targetId_   = 1;
		cnt_        = 5;
		limitTime_  = 60;
	}
}

//Achievement　情報
public class AchievementInfo{
	//アチーブメントID
	public int id_;
	//名前
	public string name_;
	//説明
	public string desc_;
	//達成タイプ
	public int type_;
	//達成数値
	public int value_;
	//報酬経験値
	public int bonusExp_;
	//報酬ボーナスゴールド
	public int bonusGold_;
	
	public AchievementInfo(){
		id_         = 0;
		name_       = string.Empty;
		desc_       = string.Empty;
		type_       = 1;
		value_      = 1;
		bonusExp_   = 0;
		bonusGold_  = 0;
	}
}

//オブジェクト　情報
public class ObjectInfo{
	//ID
	public int id_;
	//名前
	public string name_;
	//台詞
	public string ment_;
	//出現タイプ
	public int type_;
	//移動タイプ
	public int moveType_;
	//スピード
	public float speed_;
	//リソースファイル名
	public string resourceFileName_;
	//アニメーションフレーム数
	public int frameCnt_;
	//アニメーション速度
	public float frameSpeed_;
	//出現率
	public float appearRate_;

	
	/// <summary>
	/// speed_, frameSpeed_ and appearRate_ are floats copied unchanged from the ObjectTable row.
	/// </summary>
	public ObjectInfo(){
		id_           = 0;
		name_         = string.Empty;
		ment_         = string.Empty;
		type_         = 0;
		moveType_     = 0;
		speed_        = 0.0f;
		resourceFileName_ = string.Empty;
		frameCnt_     = 0;
		frameSpeed_   = 0.0f;
		appearRate_   = 0.0f;
	}
}

//アイテム　情報
public class ItemInfo{
	//ID
	public int id_;
	//名前
	public string name_;
	//説明
	public string desc_;
	//ビルドアップで使用できるか
	public bool bBuildUp_;
	//初期値
	public float defaltValue_;
	//増分値
	public float addValue_;
	//取得冒険ID
	public int getAdventureId_;
	//ドロップ率
	public float dropRate_;
	//アイコン名
	public string iconName_;
	
	/// <summary>
	/// getAdventureId_ has a non-zero default here, but LoadTable always overwrites it with the
	/// row's GetAdventureId.
	/// </summary>
	public ItemInfo(){
		id_          = 0;
		name_        = string.Empty;
		desc_        = string.Empty;
		bBuildUp_    = false;
		defaltValue_ = 0.0f;
		addValue_    = 0.0f;
		getAdventureId_ = 10;
		dropRate_    = 0.0f;
		iconName_    = string.Empty;
	}
}

//ステータス情報
public class StatusInfo{
	//ID
	public int id_;
	//対応ステータス
	public int type_;
	//レベル
	public int level_;
	//能力値
	public float value_;
	//消費ゴールド
	public int spendGold_;

	/// <summary>
	/// These objects go into a list rather than a table keyed by id_, unlike the other info types.
	/// </summary>
	public StatusInfo(){
		id_         = 0;
		type_       = 0;
		level_      = 0;
		value_    = 0.0f;
		spendGold_  = 0;
	}
}
