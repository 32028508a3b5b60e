/*
 * Awards numbered achievement titles from game events. Each public SetType method either
 * increments a PlayerPrefs counter or takes a value from the caller, then compares it with fixed
 * values and calls UpdateTitle for each match, so callers only report events. UpdateTitle acts
 * only while the AchievementClear pref for the id is zero. It then grants experience through
 * statusManager_, may make the title the shown one, and displays a completion banner through
 * uiMainManager_. It dereferences both manager fields, so they must be assigned before any SetType
 * call.
 */
using UnityEngine;
using System.Text;

public class AchievementManager : MonoBehaviour {

	public StatusManager statusManager_;
	public HeroGameUIMainManager uiMainManager_;

	void Awake() {

	}

	public void SetType1() {

		// GetInt returns 0 for a missing key, so the first call stores 1. The checks are not
		// exclusive: at a count of 50, title 1 is scheduled and titles 2 and 3 are requested in
		// this same call.
		int generationCnt = PlayerPrefs.GetInt("GenerationCnt");
		generationCnt++;
		PlayerPrefs.SetInt("GenerationCnt", generationCnt);

		if (generationCnt >= 1) {
			// Invoke finds the method by its name, so renaming WaitUpdateTitle1 stops title 1 from
			// being awarded. It runs one second later, after any of titles 2 to 5 requested by
			// this call.
			Invoke("WaitUpdateTitle1", 1f);
		}
		if (generationCnt >= 10) {
			UpdateTitle(2);
		}
		if (generationCnt >= 50) {
			UpdateTitle(3);
		}
		if (generationCnt >= 100) {
			UpdateTitle(4);
		}
		if (generationCnt >= 200) {
			UpdateTitle(5);
		}
		
	}

	public void SetType2() {

		int successCnt = PlayerPrefs.GetInt("ContinueAdventureSuccessCnt");
		successCnt++;
		PlayerPrefs.SetInt("ContinueAdventureSuccessCnt", successCnt);

		if (successCnt >= 5) {
			UpdateTitle(6);
		}
		if (successCnt >= 10) {
			UpdateTitle(7);
		}
	}

	/// <summary>
	/// Maps adventure ids 1 to 12 to even title ids, paired with the odd ids SetType4 uses for the
	/// same adventure (adventure 5 gives 14 here and 15 there). Ids 4 and 9 return without a title,
	/// and an id outside 1 to 12 keeps the default of 1.
	/// </summary>
	public void SetType3(int adventureId) {

		int titleId = 1;

		if (adventureId == 1) {
			titleId = 8;
		}
		else if (adventureId == 2) {
			titleId = 10;
		}
		else if (adventureId == 3) {
			titleId = 12;
		}
		else if (adventureId == 4) {
			return;
		}
		else if (adventureId == 5) {
			titleId = 14;
		}
		else if (adventureId == 6) {
			titleId = 16;
		}
		else if (adventureId == 7) {
			titleId = 18;
		}
		else if (adventureId == 8) {
			titleId = 20;
		}
		else if (adventureId == 9) {
			return;
		}
		else if (adventureId == 10) {
			titleId = 22;
		}
		else if (adventureId == 11) {
			titleId = 24;
		}
		else if (adventureId == 12) {
			titleId = 26;
		}

		UpdateTitle(titleId);		
	}

	/// <summary>
	/// Same mapping as SetType3 shifted up by one, so adventure 1 gives 9 and adventure 12 gives
	/// 27.
	/// </summary>
	public void SetType4(int adventureId) {

		int titleId = 1;
		
		if (adventureId == 1) {
			titleId = 9;
		}
		else if (adventureId == 2) {
			titleId = 11;
		}
		else if (adventureId == 3) {
			titleId = 13;
		}
		else if (adventureId == 4) {
			return;
		}
		else if (adventureId == 5) {
			titleId = 15;
		}
		else if (adventureId == 6) {
			titleId = 17;
		}
		else if (adventureId == 7) {
			titleId = 19;
		}
		else if (adventureId == 8) {
			titleId = 21;
		}
		else if (adventureId == 9) {
			return;
		}
		else if (adventureId == 10) {
			titleId = 23;
		}
		else if (adventureId == 11) {
			titleId = 25;
		}
		else if (adventureId == 12) {
			titleId = 27;
		}

		UpdateTitle(titleId);		
	}

	public void SetType5() {

		int playCnt = PlayerPrefs.GetInt("PlayAdventureCnt");
		playCnt++;
		PlayerPrefs.SetInt("PlayAdventureCnt", playCnt);

		if (playCnt >= 1000) {
			UpdateTitle(28);
		}
	}

	public void SetType6() {

		int failCnt = PlayerPrefs.GetInt("FieldUnitFailCnt");
		failCnt++;
		PlayerPrefs.SetInt("FieldUnitFailCnt", failCnt);

		if (failCnt >= 10) {
			UpdateTitle(29);
		}
	}

	public void SetType7() {

		int clearCnt = PlayerPrefs.GetInt("FieldUnitClearCnt");
		clearCnt++;
		PlayerPrefs.SetInt("FieldUnitClearCnt", clearCnt);

		if (clearCnt >= 100) {
			UpdateTitle(30);
		}
		if (clearCnt >= 500) {
			UpdateTitle(31);
		}
		if (clearCnt >= 800) {
			UpdateTitle(32);
		}
		if (clearCnt >= 1000) {
			UpdateTitle(33);
		}
		if (clearCnt >= 5000) {
			UpdateTitle(34);
		}
	}

	public void SetType8() {

		int screenShotCnt = PlayerPrefs.GetInt("ScreenShotCnt");
		screenShotCnt++;
		PlayerPrefs.SetInt("ScreenShotCnt", screenShotCnt);
		
		if (screenShotCnt >= 10) {
			UpdateTitle(35);
		}
		if (screenShotCnt >= 50) {
			UpdateTitle(36);
		}
	}

	/// <summary>
	/// Reads the stored balance without changing it, so every call at or above 1000000 requests
	/// title 37, and UpdateTitle's cleared check decides whether anything happens.
	/// </summary>
	public void SetType9() {
		
		int myGold = PlayerPrefs.GetInt("MyGold");

		if (myGold >= 1000000) {
			UpdateTitle(37);
		}
	}
	
	/// <summary>
	/// Like SetType9, this only reads MySoul; BillingManager.AddCash is one place that raises it.
	/// </summary>
	public void SetType10() {
		
		int mySoul = PlayerPrefs.GetInt("MySoul");
		
		if (mySoul >= 10000) {
			UpdateTitle(38);
		}
	}
	
	public void SetType11() {
		
		UpdateTitle(39);
	}

	public void SetType12() {
		
		UpdateTitle(40);
	}

	/// <summary>
	/// All three levels are checked, so a level of 99 requests titles 41, 42 and 43 together.
	/// </summary>
	public void SetType13(int level) {

		if (level >= 30) {
			UpdateTitle(41);
		}
		if (level >= 60) {
			UpdateTitle(42);
		}
		if (level >= 99) {
			UpdateTitle(43);
		}
	}

	/// <summary>
	/// Exact matches only: 1, 3, 6 and 10 each request one title, while values such as 2 or 7 award
	/// nothing.
	/// </summary>
	public void SetType14(int buildUp) {

		if (buildUp == 1) {
			UpdateTitle(44);
		}
		if (buildUp == 3) {
			UpdateTitle(45);
		}
		if (buildUp == 6) {
			UpdateTitle(46);
		}
		if (buildUp == 10) {
			UpdateTitle(47);
		}
	}

	/// <summary>
	/// With a count of 30, titles 48 to 51 are all requested in one call; each later failure
	/// requests them again.
	/// </summary>
	public void SetType15() {

		int failCnt = PlayerPrefs.GetInt("BuildUpFailCnt");
		failCnt++;
		PlayerPrefs.SetInt("BuildUpFailCnt", failCnt);

		if (failCnt >= 5) {
			UpdateTitle(48);
		}
		if (failCnt >= 10) {
			UpdateTitle(49);
		}
		if (failCnt >= 20) {
			UpdateTitle(50);
		}
		if (failCnt >= 30) {
			UpdateTitle(51);
		}
		if (failCnt >= 50) {
			UpdateTitle(52);
		}
		if (failCnt >= 100) {
			UpdateTitle(53);
		}
	}

	public void SetType16() {

		int feverCnt = PlayerPrefs.GetInt("FeverTimeCnt");
		feverCnt++;
		PlayerPrefs.SetInt("FeverTimeCnt", feverCnt);
		
		if (feverCnt >= 10) {
			UpdateTitle(54);
		}
		if (feverCnt >= 100) {
			UpdateTitle(55);
		}
	}

	public void SetType17() {

		int cnt = PlayerPrefs.GetInt("HeartGetCnt");
		cnt++;
		PlayerPrefs.SetInt("HeartGetCnt", cnt);
		
		if (cnt >= 100) {
			UpdateTitle(56);
		}
		if (cnt >= 200) {
			UpdateTitle(57);
		}
		if (cnt >= 300) {
			UpdateTitle(58);
		}
	}

	public void SetType18() {
		
		int cnt = PlayerPrefs.GetInt("QuestSuccessCnt");
		cnt++;
		PlayerPrefs.SetInt("QuestSuccessCnt", cnt);
		
		if (cnt >= 50) {
			UpdateTitle(59);
		}
		if (cnt >= 100) {
			UpdateTitle(60);
		}
	}

	/// <summary>
	/// Target of the delayed Invoke in SetType1; it takes no arguments because Invoke cannot pass
	/// any.
	/// </summary>
	private void WaitUpdateTitle1() {
		UpdateTitle(1);
	}

	private void UpdateTitle(int titleId) {
		HeroGlobal.Instance.ClearString();
		// AppendFormat returns the shared builder itself, so key is the same object that is reused
		// for the title text below; its string must be taken now, before that reuse overwrites it.
		StringBuilder key = HeroGlobal.Instance.stringBuilder_.AppendFormat("AchievementClear{0}", titleId);
		int isClear = PlayerPrefs.GetInt(key.ToString());

		if (isClear == 0) {
			statusManager_.AddAchievementAddExp(titleId);
			// While UsedAchievementTitle is 0, each newly cleared title replaces AchievementTitle
			// and the player info is redrawn.
			int current = PlayerPrefs.GetInt("UsedAchievementTitle");
			if (current == 0) {
				PlayerPrefs.SetInt("AchievementTitle", titleId);
				uiMainManager_.gameUIManager_.UpdateMyInfo();
			}
			string title = string.Empty;
			// Without a table entry the banner is still shown, but with an empty title string.
			if (HeroGlobal.Instance.achievementTable_g.ContainsKey(titleId)) {
				AchievementInfo info = HeroGlobal.Instance.achievementTable_g[titleId];
				HeroGlobal.Instance.ClearString();
				title = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} {1}", info.name_, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ACHIEVEMENT_COMPLETE)).ToString();
			}
			uiMainManager_.ShowComplteAchievementTitle(title);
		}
	}
}
