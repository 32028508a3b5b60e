//ゲームの列挙: 値は HeroGlobal のテキストID、HeroGameMainManager のサウンド/BGM番号、オブジェクトID、ステータスタイプ

public enum E_TEXTINDEX {
	/// <summary>
	/// Each member's value is a HeroGlobal text id, so casting it to int gives the key that
	/// GetLocalText takes.
	/// </summary>
	BUTTON_BUILDUP = HeroGlobal.TEXT_BUILD_UP,
	BUTTON_GUIDEBOOK = HeroGlobal.TEXT_GUIDE_BOOK,
	BUTTON_FREESOUL = HeroGlobal.TEXT_GET_FREE_SOUL,
	QUEST_RESULT = HeroGlobal.TEXT_RESULT_SUCCESS_QUEST,
}

public enum eText_Local {
	ACHIEVEMENT_NO6 = HeroGlobal.TEXT_GUIDE_BOOK,
	ACHIEVEMENT_NO8 = HeroGlobal.TEXT_ACHIEVEMENT_TITLE,
	ACHIEVEMENT_NO11 = HeroGlobal.TEXT_ITEM_BOOK,
	/// <summary>
	/// ACHIEVEMENT_NO12 has the same value as TEXT_EQUIP_BOOK, the id EquipBookUIManager uses for
	/// its title.
	/// </summary>
	ACHIEVEMENT_NO12 = HeroGlobal.TEXT_EQUIP_BOOK,
	ACHIEVEMENT_NO13 = HeroGlobal.TEXT_ENEMY_BOOK,
	ACHIEVEMENT_NO14 = HeroGlobal.TEXT_MONSTER_BOOK,
	ACHIEVEMENT_NO28 = HeroGlobal.TEXT_ADD_GET_EXP,
	ACHIEVEMENT_NO30 = HeroGlobal.TEXT_HIGH_SCORE,
	ACHIEVEMENT_NO31 = HeroGlobal.TEXT_CLEAR_TIME,
	ACHIEVEMENT_NO32 = HeroGlobal.TEXT_ADD_GET_GOLD,
}

public enum eText_System {
	CLOSE = HeroGlobal.TEXT_CLOSE,
}

//ObjectControl のオブジェクトID (1 フィーバー, 4 クエスト)
public enum E_OBJECTTYPE {
	/// <summary>
	/// HeroUnitManager never spawns id 4 in CreateObject, and sends a touch on it to
	/// TouchQuestObject.
	/// </summary>
	QUEST = 4,
}

//クエスト完了音とゲームオーバーBGMはこの列挙でしか鳴らない
public enum E_SNDINDEX {
	/// <summary>
	/// Each value is the HeroGameMainManager sound or BGM number on its right, one for one.
	/// </summary>
	BUTTON_EFFECT = HeroGameMainManager.SOUND_SELECT,
	QUEST_EFFECT = HeroGameMainManager.SOUND_QUEST_TOUCH,
	LEVELUP_EFFECT = HeroGameMainManager.SOUND_LEVEL_UP,
	BUILDUP_COMPLETE_S_EFFECT = HeroGameMainManager.SOUND_QUEST_CLEAR,
	FEVERTIME_BGM = HeroGameMainManager.BGM_GAME_OVER,
}

public enum eSoundList {
	BUTTON = HeroGameMainManager.SOUND_SELECT,
}

public enum BgmType {
	BGM_4 = HeroGameMainManager.BGM_OPENING,
}

//スプライトエフェクトのフレーム数
public enum E_SPRITETYPE {
	/// <summary>
	/// Both members equal 4, so they compare equal. As a frame count for FeverStartEffectControl, 4
	/// shows frames 1 to 4 for 0.1 s each.
	/// </summary>
	EFFECT_FEVER_START = 4,
	EFFECT_UPGRADE = 4,
}

//StatusManager/ShopUIManager のステータスタイプ
public enum StatusUpType {
	PowerUp = 1,
	HP = 2,
	Lucky = 4,
}
