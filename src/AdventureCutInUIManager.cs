/*
 * Runs the battle cut-in for one adventure stage. SetEnableUI sets the background, the hero's four
 * walk frames, the potion count and the HP bar, then spawns the stage's monsters and walks the
 * hero in. Each round starts in OnMonsterMoveEnd, which only acts for the monster whose index
 * equals monsterProgress_. A round rolls 0–1000 against the stage's success rate. A win hits the
 * front monster, and DestroyMonster then removes it or NextBattle repeats the round. A loss costs
 * HP and can end in a game-over popup. Clearing the last monster records progress and score, picks
 * an item or gold reward, and opens the result UI. FixedUpdate animates the hero's frames and
 * drives the straight-line walks set up by SetEnableUI and DestroyMonster.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class AdventureCutInUIManager : MonoBehaviour {
	public AdventureUIManager adventureUIManager_;
	public AdventureResultUIManager adventureResultUIManager_;
	public PopupControl popupControl_;

	public UIPlayTween cutInTween_;
	public UIPlayTween dialogTween_;

	public UIPlayTween successTween_;
	public UIPlayTween failTween_;

	public UILabel successText_;
	public UILabel failText_;
	public UILabel dialogText_;
	public UILabel potionCntText_;
	public UILabel progressText_;

	public UISprite bgImage_;
	public UISprite[] unitSprites_;
	public UISprite potionSprite_;

	public GameObject pParent_;
	public GameObject[] monsterObj_;

	public GameObject potionUseButton_;

	public GameObject playerUnit_;

	/// <summary>
	/// Shared scratch buffer that is emptied with Remove(0, Length) before every format, so each
	/// string starts clean.
	/// </summary>
	public StringBuilder stringBuilder_ = new StringBuilder();

	/// <summary>
	/// Number of monsters spawned for the current stage; the stage is cleared when monsterProgress_
	/// reaches it.
	/// </summary>
	private int maxMonsterCnt_;
	/// <summary>
	/// Monsters destroyed so far; it is also the only monster index that OnMonsterMoveEnd reacts
	/// to.
	/// </summary>
	private int monsterProgress_;

	/// <summary>
	/// Length of the hero animation cycle; headSpriteNames_ and bodySpriteNames_ need at least this
	/// many entries, and SetEnableUI fills them.
	/// </summary>
	public const int MAX_FRAME_CNT = 4;

	public List<int> dropItemList_ = new List<int>();

	/// <summary>
	/// monsterList_ and monsterGameObjList_ are filled in the same order, so index 0 of each is the
	/// current front monster; DestroyMonster removes from both together.
	/// </summary>
	public List<MonsterControl> monsterList_ = new List<MonsterControl>();
	public List<GameObject> monsterGameObjList_ = new List<GameObject>();

	public Transform myTransform_;

	public UISprite[] hpBar_;
	public GameObject[] hpSlotBar_;
	public UISlider hpGageBar_;

	private Vector3 movePosition_ = new Vector3(0, 0, 0);

	/// <summary>
	/// Pip positions captured in Awake so that UpdateHpBar can put each pip back in place.
	/// </summary>
	private Vector3[] hpBarOriginPosition_ = new Vector3[16];

	/// <summary>
	/// The hero walks from x 350 to x 25 (x 50 on boss stages) at the start and to x -400 after a
	/// clear; y stays at 50.
	/// </summary>
	private Vector3 playerStartPosition_ = new Vector3(350, 50, 0);
	private Vector3 playerCenterPosition_ = new Vector3(25, 50, 0);
	private Vector3 playerEndPosition_ = new Vector3(-400, 50, 0);
	private Vector3 playerBossCenterPosition_ = new Vector3(50, 50, 0);
	private Vector3 emotionEffectPosition_ = new Vector3(-10, 75, 0);

	public SpriteEffectControl hitEffect_;
	public UIPlayTween hitScaleEffect_;

	/// <summary>
	/// Slots for monster movement: [5] is the spawn point, [0] is where a hit on the monster is
	/// drawn, and the move calls read up to index i+3, so six entries are required.
	/// </summary>
	public Vector3[] monsterPosition_ = new Vector3[6];
	private Vector3 monsterBossPosition_ = new Vector3(-50, 50, 0);

	/// <summary>
	/// monsterMoveSpeed_ is used when the line advances after a kill; monsterMoveFirstSpeed_ is
	/// used for the slower opening approach.
	/// </summary>
	private float monsterMoveSpeed_;
	private float monsterMoveFirstSpeed_;

	public SimpleTimer frameTimer_;
	private float frameInterval_;
	private int frameCnt_;

	public string[] headSpriteNames_;
	public string[] bodySpriteNames_;

	/// <summary>
	/// Gates the frame animation, and makes OnMonsterMoveEnd ignore callbacks after DismissUI.
	/// </summary>
	public bool bShowUI_;
	private bool bMoveState_;
	private bool bSuccess_;

	/// <summary>
	/// Potion button cooldown; set for 0.5 seconds per use and cleared by EnableButton.
	/// </summary>
	private bool bDisableButton_;

	private int selectedAdventureId_;

	/// <summary>
	/// When bResultGetItem_ is true, resultValue_ is an item id; otherwise it is a gold amount.
	/// Both are handed to the result UI.
	/// </summary>
	private bool bResultGetItem_;
	private int resultValue_;

	/// <summary>
	/// Walk progress from 0 to 1, advanced by deltaTime * moveSpeed_; at 0.5 a walk lasts about two
	/// seconds.
	/// </summary>
	private float moveLerpTime_;
	private Vector2 moveStartPosition_;
	private Vector2 moveEndPosition_;
	private float moveSpeed_;

	void Awake() {
		bShowUI_ = false;
		bMoveState_ = false;
		bDisableButton_ = false;

		// The timer is created here, so any SimpleTimer assigned in the inspector is replaced.
		frameTimer_ = gameObject.AddComponent<SimpleTimer>();
		frameCnt_ = 0;
		frameInterval_ = 0.2f;
		moveSpeed_ = 0.5f;
		monsterMoveSpeed_ = 5.0f;
		monsterMoveFirstSpeed_ = 0.5f;
		myTransform_ = playerUnit_.transform;

		// hpBar_ must hold at least 16 pips; their starting positions are saved for UpdateHpBar.
		for (int i=0; i<16; i++) {
			hpBarOriginPosition_[i] = hpBar_[i].gameObject.transform.localPosition;
		}

		//@ 포션 버튼 이벤트 추가
		UIEventListener.Get(potionUseButton_).onClick = null;
		// Setting onClick to null first drops any earlier handler, so the button calls only
		// PotionUseButton.
		UIEventListener.Get(potionUseButton_).onClick += PotionUseButton;
	}

	public void ResetText() {
	}

	void FixedUpdate() {
		// Every 0.2 seconds while the UI is shown, the timer restarts and the head and body
		// sprites step through frames 0, 1, 2, 3 and back to 0.
		if (frameTimer_.GetCurrentTime() >= frameInterval_ && bShowUI_) {
			frameTimer_.Start();
			unitSprites_[0].spriteName = headSpriteNames_[frameCnt_];
			unitSprites_[1].spriteName = bodySpriteNames_[frameCnt_];
			frameCnt_++;
			if (frameCnt_ >= MAX_FRAME_CNT) {
				frameCnt_ = 0;
			}
		}

		if (bMoveState_) {
			// Inside FixedUpdate, Time.deltaTime is the fixed step; at 0.02 s and speed 0.5, t
			// gains 0.01 per step and reaches 1 after 100 steps.
			moveLerpTime_ += Time.deltaTime * moveSpeed_;

			// Mathf.Lerp clamps t to [0,1], so once t passes 1 the position equals the end point
			// exactly and the equality checks below end the walk. movePosition_.z stays 0.
			float xPos = Mathf.Lerp(moveStartPosition_.x, moveEndPosition_.x, moveLerpTime_);
			float yPos = Mathf.Lerp(moveStartPosition_.y, moveEndPosition_.y, moveLerpTime_);
			movePosition_.x = xPos;
			movePosition_.y = yPos;
			myTransform_.localPosition = movePosition_;

			if (myTransform_.localPosition.x == moveEndPosition_.x) {
				if (myTransform_.localPosition.y == moveEndPosition_.y) {
					bMoveState_ = false;
				}
			}
		}
	}

	public void SetEnableUI(AdventureInfo adventure) {
		cutInTween_.Play (true);
		dialogTween_.Play (true);

		bShowUI_ = true;

		bDisableButton_ = false;

		selectedAdventureId_ = adventure.id_;

		stringBuilder_.Remove(0, stringBuilder_.Length);

		// Stages 4, 9 and 12 show "BOSS" instead of a count and use the boss positions; other
		// stages show the full count, such as "5/5".
		if (adventure.id_ == 4 || adventure.id_ == 9 || adventure.id_ == 12) {
			progressText_.text = "BOSS";
		}
		else {
			progressText_.text = stringBuilder_.AppendFormat ("{0}/{1}", adventure.monsterCnt_, adventure.monsterCnt_).ToString ();
		}

		// Background index: ids up to 3 map to themselves, 4–8 map to id-1 and 9 and above map to
		// id-2. For example, id 4 gives AdventureBg3 (the same as id 3) and id 10 gives
		// AdventureBg8.
		int bgIndex = 1;
		if (adventure.id_ <= 3) {
			bgIndex = adventure.id_;
		}
		else if (adventure.id_ > 3 && adventure.id_ <= 8) {
			bgIndex = adventure.id_ - 1;
		}
		else if (adventure.id_ > 8) {
			bgIndex = adventure.id_ - 2;
		}
		stringBuilder_.Remove(0, stringBuilder_.Length);
		bgImage_.spriteName = stringBuilder_.AppendFormat("AdventureBg{0}", bgIndex).ToString();

		string stageKey = string.Empty;
		// Marks this stage's monster as seen by writing 1 under the key MonsterKnown{id}.
		HeroGlobal.Instance.ClearString();
		stageKey = HeroGlobal.Instance.stringBuilder_.AppendFormat("MonsterKnown{0}", adventure.id_).ToString();
		PlayerPrefs.SetInt(stageKey, 1);

		stringBuilder_.Remove(0, stringBuilder_.Length);
		// Frames 0 and 2 both use the Left1 pose, so the cycle plays Left1, Left2, Left1, Left3.
		headSpriteNames_[0] = stringBuilder_.AppendFormat("{0}_Head_Left1", HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
		stringBuilder_.Remove(0, stringBuilder_.Length);
		bodySpriteNames_[0] = stringBuilder_.AppendFormat("{0}_Body_Left1", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_).ToString();

		stringBuilder_.Remove(0, stringBuilder_.Length);
		headSpriteNames_[1] = stringBuilder_.AppendFormat("{0}_Head_Left2", HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
		stringBuilder_.Remove(0, stringBuilder_.Length);
		bodySpriteNames_[1] = stringBuilder_.AppendFormat("{0}_Body_Left2", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_).ToString();

		stringBuilder_.Remove(0, stringBuilder_.Length);
		headSpriteNames_[2] = stringBuilder_.AppendFormat("{0}_Head_Left1", HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
		stringBuilder_.Remove(0, stringBuilder_.Length);
		bodySpriteNames_[2] = stringBuilder_.AppendFormat("{0}_Body_Left1", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_).ToString();

		stringBuilder_.Remove(0, stringBuilder_.Length);
		headSpriteNames_[3] = stringBuilder_.AppendFormat("{0}_Head_Left3", HeroGlobal.Instance.myHeroInfo_g.headImageName_).ToString();
		stringBuilder_.Remove(0, stringBuilder_.Length);
		bodySpriteNames_[3] = stringBuilder_.AppendFormat("{0}_Body_Left3", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_).ToString();

		dialogText_.textEx = adventure.desc_;

		// PlayerPrefs.GetInt returns 0 when the key is missing, which shows "+0" and the empty
		// potion sprite.
		int potionCnt = PlayerPrefs.GetInt("PotionCnt");
		HeroGlobal.Instance.ClearString();
		potionCntText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", potionCnt).ToString();

		if (potionCnt == 0) {
			potionSprite_.spriteName = "potion_bg";
		}
		else {
			potionSprite_.spriteName = "potion";
		}
		// Hides any hit effect left from a previous battle.
		hitEffect_.gameObject.SetActive(false);

		UpdateHpBar();

		monsterProgress_ = 0;

		// Starts the walk-in from the start position toward the centre or boss centre; FixedUpdate
		// moves the hero.
		bMoveState_ = true;
		myTransform_.localPosition = playerStartPosition_;
		moveLerpTime_ = 0;
		moveStartPosition_.x = playerStartPosition_.x;
		moveStartPosition_.y = playerStartPosition_.y;
		if (adventure.id_ == 4 || adventure.id_ == 9 || adventure.id_ == 12) {
			moveEndPosition_.x = playerBossCenterPosition_.x;
			moveEndPosition_.y = playerBossCenterPosition_.y;
		}
		else {
			moveEndPosition_.x = playerCenterPosition_.x;
			moveEndPosition_.y = playerCenterPosition_.y;
		}

		// Destroys monsters left from an earlier run before new ones are spawned.
		ClearObj();

		//@ 메모리 확보를 위해서 unload, GC 호출
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		maxMonsterCnt_ = adventure.monsterCnt_;

		for (int i=0; i<maxMonsterCnt_; i++) {
			// Each monster is a fresh copy of monsterObj_[monsterIndex_], parented under pParent_
			// and then reset to unit scale.
			GameObject temp =  Instantiate(monsterObj_[adventure.monsterIndex_], Vector3.zero, Quaternion.identity) as GameObject;
			temp.transform.parent = pParent_.transform;

			//@ 크기 원래 상태로
			temp.transform.localScale = new Vector3(1, 1, 1);

			MonsterControl monsterControl = temp.GetComponentInChildren<MonsterControl>();

			// Each monster receives its creation index i, the spawn slot, the stage HP and this
			// manager; the index i is what OnMonsterMoveEnd later compares with monsterProgress_.
			monsterControl.CreateMonster(i, monsterPosition_[5], adventure.monsterHp_, this);
			monsterList_.Add(monsterControl);
			monsterGameObjList_.Add(temp);
		}
		// An Invoke with a zero delay runs MoveMonsterFirstTime later instead of inline.
		Invoke("MoveMonsterFirstTime", 0);

		adventureUIManager_.unitManager_.mainManager_.achievementManager_.SetType5();
	}

	/// <summary>
	/// Uses one potion for +1 HP. It does nothing when no potions remain, when the hero is at 0 HP,
	/// when HP already equals GetAddMaxHp, or during the 0.5-second cooldown.
	/// </summary>
	public void PotionUseButton(GameObject button) {
		int potionCnt = PlayerPrefs.GetInt("PotionCnt");
		if (potionCnt <= 0) {
			return;
		}

		if(HeroGlobal.Instance.myHeroInfo_g.hp_ == 0)
		{
			return;
		}

		if(adventureUIManager_.unitManager_.statusManager_.GetAddMaxHp() == HeroGlobal.Instance.myHeroInfo_g.hp_)
		{
			return;
		}

		//@ 현재 투약 가능한지 체크
		if (bDisableButton_) {
			return;
		}

		//@ 버튼 비활성화
		bDisableButton_ = true;

		// EnableButton clears the cooldown after half a second, so rapid taps spend at most one
		// potion per half second.
		Invoke ("EnableButton", 0.5f);

		potionCnt--;
		if (potionCnt < 0) {
			potionCnt = 0;
		}
		PlayerPrefs.SetInt("PotionCnt", potionCnt);

		HeroGlobal.Instance.ClearString();
		potionCntText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat ("+{0}", potionCnt).ToString ();
		// The sprite only changes to the empty look when the count reaches zero; otherwise it
		// stays as set by SetEnableUI.
		if (potionCnt == 0) {
			potionSprite_.spriteName = "potion_bg";
		}

		HeroGlobal.Instance.myHeroInfo_g.hp_ += 1;

		// The new HP is saved right away, so it persists even if the battle ends early.
		PlayerPrefs.SetInt("HP", HeroGlobal.Instance.myHeroInfo_g.hp_);

		UpdateHpBar();

		adventureUIManager_.uiMainManager_.gameUIManager_.UpdateMyHp();
	}

	/// <summary>
	/// Only the first three monsters move at the start, each toward slot i+3 at the slow opening
	/// speed. On boss stages they use monsterBossPosition_ in place of slot i.
	/// </summary>
	void MoveMonsterFirstTime() {
		AdventureInfo adventure = HeroGlobal.Instance.adventureTable_g[selectedAdventureId_];

		for (int i=0; i<monsterList_.Count; i++) {
			if (i >= 3) {
				break;
			}
			if (adventure.id_ == 4 || adventure.id_ == 9 || adventure.id_ == 12) {
				monsterList_[i].MoveMonster(monsterBossPosition_, monsterPosition_[i + 3], monsterMoveFirstSpeed_);
			}
			else {
				monsterList_[i].MoveMonster(monsterPosition_[i], monsterPosition_[i + 3], monsterMoveFirstSpeed_);
			}
		}
	}

	/// <summary>
	/// Acts only for the front monster: after k kills, the front monster was created with index k.
	/// NextBattle also calls this method directly with monsterProgress_.
	/// </summary>
	public void OnMonsterMoveEnd(int index) {
		if (!bShowUI_) {
			return;
		}

		if (index == monsterProgress_) {
			AdventureInfo adventure = HeroGlobal.Instance.adventureTable_g[selectedAdventureId_];


			// The rate is per-mille. For example, successRate_ 60 plus a bonus of 20 gives 620,
			// and Random.Range(0, 1001) returns 0–1000, so the hero wins on 621 of 1001 rolls. A
			// total of 1000 or more always wins.
			int successRate = (int)(adventure.successRate_ * 10);

			adventureUIManager_.unitManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_ADVENTURE_HIT);
			int winRateUp = adventureUIManager_.unitManager_.statusManager_.GetAdventureWinRate();
			successRate += winRateUp;
			if (successRate >= UnityEngine.Random.Range(0, 1001)) {
				// On a win the hero steps 20 units away for 0.1 s, then MoveFowardPlayer brings it
				// back by 20 units.
				float xPos = myTransform_.localPosition.x;
				xPos += 20;
				iTween.MoveTo(playerUnit_,iTween.Hash("isLocal",true , "x", xPos, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCirc));
				Invoke("MoveFowardPlayer", 0.1f);

				hitEffect_.CreateEffect(monsterPosition_[0], "effect2_", 1, 0.1f);
				hitScaleEffect_.Play(true);

				// A true result from AttackDemage leads to DestroyMonster; otherwise the same
				// monster is fought again after 0.5 s.
				if (monsterList_[0].AttackDemage() == true) {
					Invoke("DestroyMonster", 0.5f);
				}
				else {
					Invoke("NextBattle", 0.5f);
				}
			}
			else {
				monsterList_[0].MoveBackBattleWin();

				hitEffect_.CreateEffect(myTransform_.localPosition, "effect2_", 1, 0.1f);
				hitScaleEffect_.Play(true);

				// Damage per lost round: 2 HP on stages 4 and 9, 3 HP on stage 12, and 1 HP
				// elsewhere.
				if (selectedAdventureId_ == 4 || selectedAdventureId_ == 9) {
					HeroGlobal.Instance.myHeroInfo_g.hp_ -= 2;
				}
				else if(selectedAdventureId_ == 12){
					HeroGlobal.Instance.myHeroInfo_g.hp_ -= 3;
				}
				else {
					HeroGlobal.Instance.myHeroInfo_g.hp_ -= 1;
				}

				if (HeroGlobal.Instance.myHeroInfo_g.hp_ <= 0) {
					HeroGlobal.Instance.myHeroInfo_g.hp_ = 0;
					PlayerPrefs.SetInt("HP", HeroGlobal.Instance.myHeroInfo_g.hp_);

					adventureUIManager_.uiMainManager_.gameUIManager_.UpdateMyHp();

					// The slot index is maxHp - hp - 1, which is the pip just emptied; at 0 HP
					// with a maximum of 5, it is slot 4.
					iTween.ShakePosition(hpSlotBar_[adventureUIManager_.unitManager_.statusManager_.GetAddMaxHp() - HeroGlobal.Instance.myHeroInfo_g.hp_ - 1], iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
					float xPos = myTransform_.localPosition.x;
					xPos += 20;
					iTween.MoveTo(playerUnit_,iTween.Hash("isLocal",true , "x", xPos, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCirc));

					// The bar refresh waits 0.35 s so that the 0.3 s slot shake can play first.
					Invoke("UpdateHpBar", 0.35f);
					Invoke("ShakePlayer", 0.3f);

					bSuccess_ = false;
					// A defeat resets the saved success streak and the complete flag, then stops
					// the music; the return ends the battle with no further rounds.
					PlayerPrefs.SetInt("ContinueAdventureSuccessCnt", 0);
					PlayerPrefs.SetInt("CompleteGame", 0);

					adventureUIManager_.unitManager_.mainManager_.achievementManager_.SetType4(adventure.id_);

					adventureUIManager_.unitManager_.mainManager_.StopBgm();

					Invoke("ShowGameOverPopup", 1.0f);
					return;
				}
				else {
					PlayerPrefs.SetInt("HP", HeroGlobal.Instance.myHeroInfo_g.hp_);

					adventureUIManager_.uiMainManager_.gameUIManager_.UpdateMyHp();

					// With a maximum of 5 and 3 HP left, the index is 1. The check skips the shake
					// when HP exceeds the maximum and the index would be negative.
					if (adventureUIManager_.unitManager_.statusManager_.GetAddMaxHp() - HeroGlobal.Instance.myHeroInfo_g.hp_ - 1 >= 0) {
						iTween.ShakePosition(hpSlotBar_[adventureUIManager_.unitManager_.statusManager_.GetAddMaxHp() - HeroGlobal.Instance.myHeroInfo_g.hp_ - 1], iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
					}
					Invoke("UpdateHpBar", 0.35f);

					float xPos = myTransform_.localPosition.x;
					xPos += 20;
					iTween.MoveTo(playerUnit_,iTween.Hash("isLocal",true , "x", xPos, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCirc));
					Invoke("MoveFowardHittedPlayer", 0.1f);
					// The next round starts 0.7 s later, after the 0.1 s recoil and the return
					// move.
					Invoke("NextBattle", 0.7f);
				}
			}
		}
	}

	void ShowGameOverPopup() {
		// The confirm and cancel handlers are passed as method-name strings together with this
		// GameObject, so renaming OnGameOverConfirm means updating this string.
		popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GAME_OVER), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GAME_OVER_CONFIRM), gameObject, true, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL),
			"OnGameOverConfirm", "OnCancelButton");
	}

	public void OnGameOverConfirm() {
		DismissUI();
		adventureUIManager_.unitManager_.mainManager_.uiMainManager_.gameUIManager_.SetGameOver(0.0f);
	}

	/// <summary>
	/// Reads the position at call time and moves 20 units toward negative x over 0.4 s, undoing the
	/// earlier step back.
	/// </summary>
	void MoveFowardPlayer() {
		float xPos = myTransform_.localPosition.x;
		xPos -= 20;
		iTween.MoveTo(playerUnit_,iTween.Hash("isLocal",true , "x", xPos, "time", 0.4f, "easetype", iTween.EaseType.easeInOutCirc));
	}

	void MoveFowardHittedPlayer() {
		float xPos = myTransform_.localPosition.x;
		xPos -= 20;
		iTween.MoveTo(playerUnit_,iTween.Hash("isLocal",true , "x", xPos, "time", 0.4f, "easetype", iTween.EaseType.easeInOutCirc));
	}

	void DestroyMonster() {
		// The kill is counted before the lists shrink, so the progress text and the clear check
		// below see the new total.
		monsterProgress_++;

		if (monsterList_.Count > 0) {
			if (monsterList_[0] != null) {
				// Both the MonsterControl's object and the spawned root are destroyed; the
				// matching list entries are removed so that index 0 becomes the next monster.
				Destroy(monsterList_[0].gameObject);
				monsterList_[0] = null;
				monsterList_.RemoveAt(0);
			}

			if (monsterGameObjList_[0] != null) {
				Destroy(monsterGameObjList_[0]);
				monsterGameObjList_[0] = null;
				monsterGameObjList_.RemoveAt(0);
			}
		}

		stringBuilder_.Remove(0, stringBuilder_.Length);
		// Shows remaining over total; for example, 2 kills out of 5 gives "3/5", and the last kill
		// shows "Clear!!!".
		if (maxMonsterCnt_ - monsterProgress_ == 0) {
			//@ 성공
			progressText_.text = "Clear!!!";
		}
		else {
			progressText_.text = stringBuilder_.AppendFormat ("{0}/{1}", maxMonsterCnt_ - monsterProgress_, maxMonsterCnt_).ToString ();
		}

		// 몬스터 카운트 증가
		string stageKey = string.Empty;
		HeroGlobal.Instance.ClearString();
		// Per-stage kill counter stored under the key MonsterKillCnt{id}, incremented once per
		// kill.
		stageKey = HeroGlobal.Instance.stringBuilder_.AppendFormat("MonsterKillCnt{0}", selectedAdventureId_).ToString();
		int recordKillCnt = PlayerPrefs.GetInt(stageKey);
		recordKillCnt++;
		PlayerPrefs.SetInt(stageKey, recordKillCnt);

		//@ 성공 결과 처리
		if (maxMonsterCnt_ == monsterProgress_) {
			//@ 클리어 추가
			int maxAdventure = PlayerPrefs.GetInt("MaxAdventure");
			// Clearing the final adventure sets GameClear. Clearing the stage equal to
			// MaxAdventure unlocks the next one. Replaying a lower stage changes neither.
			if (selectedAdventureId_ == HeroGlobal.MAX_ADVENTURE) {
				//@ 다 깼으므로 게임 클리어~
				PlayerPrefs.SetInt("GameClear", 1);

				// The clear-time record keeps the shortest play time, with the hero who set it.
				int clearTime = adventureUIManager_.unitManager_.mainManager_.playTime_;
				int bestClearTime = PlayerPrefs.GetInt("BestClearTime");
				// A stored 0 means no record yet; otherwise only a shorter time replaces the
				// record.
				if (bestClearTime == 0 || clearTime < bestClearTime) {
					PlayerPrefs.SetInt("BestClearTime", clearTime);
					PlayerPrefs.SetString("HighClearHeadImage", HeroGlobal.Instance.myHeroInfo_g.headImageName_ + "_Head_Stand1");
					PlayerPrefs.SetString("HighClearBodyImage", HeroGlobal.Instance.myHeroInfo_g.bodyImageName_ + "_Body_Stand1");
				}
			}
			else if(selectedAdventureId_ == maxAdventure){
				maxAdventure++;
				PlayerPrefs.SetInt("MaxAdventure", maxAdventure);

				adventureUIManager_.uiMainManager_.gameUIManager_.UpdateAdevntureButton();
			}

			//@ 마왕 등급 변경
			adventureUIManager_.uiMainManager_.gameUIManager_.UpdateClassName();

			AdventureInfo adventure = HeroGlobal.Instance.adventureTable_g[selectedAdventureId_];
			HeroLevelInfo heroLevelInfo = HeroGlobal.Instance.heroLevelTable_g[HeroGlobal.Instance.myHeroInfo_g.level_];
			// Score gain is the stage's clear score times the hero level's multiplier; for
			// example, 10 × 3 adds 30. UpdateMyScore receives the old and new totals.
			int addScore = adventure.getClearScore_ * heroLevelInfo.adventureClearScore_;
			int defaultScore =  PlayerPrefs.GetInt("MyScore");
			PlayerPrefs.SetInt("MyScore", defaultScore + addScore);
			adventureUIManager_.uiMainManager_.mainManager_.unitManager_.mainManager_.uiMainManager_.gameUIManager_.UpdateMyScore(defaultScore, defaultScore + addScore);

			// Starts the walk-out from the hero's current spot to the end position.
			bMoveState_ = true;
			moveLerpTime_ = 0;
			moveStartPosition_.x = myTransform_.localPosition.x;
			moveStartPosition_.y = myTransform_.localPosition.y;
			moveEndPosition_.x = playerEndPosition_.x;
			moveEndPosition_.y = playerEndPosition_.y;

			AdventureInfo adventureTemp = HeroGlobal.Instance.adventureTable_g[selectedAdventureId_];
			ItemInfo item = null;
			dropItemList_.Clear();

			// GenerationCnt gates some items: item 8 needs 15, item 9 needs 2, item 11 needs 3,
			// item 13 needs 5 and item 15 needs 10. The same gates are repeated in both stage-12
			// loops below.
			int generationCnt = PlayerPrefs.GetInt("GenerationCnt");

			for (int i=0; i<HeroGlobal.Instance.itemTable_g.Count; i++) {
				// The item table is read by keys 1 to Count, so item ids must run contiguously
				// from 1.
				item = HeroGlobal.Instance.itemTable_g[i + 1];
				if (item.id_ == 8 && generationCnt < 15) {
					continue;
				}

				if (item.id_ == 9 && generationCnt < 2) {
					continue;
				}

				if (item.id_ == 11 && generationCnt < 3) {
					continue;
				}

				if (item.id_ == 13 && generationCnt < 5) {
					continue;
				}

				if (item.id_ == 15 && generationCnt < 10) {
					continue;
				}

				if (selectedAdventureId_ == item.getAdventureId_) {
					dropItemList_.Add(item.id_);
				}
			}

			// One candidate is chosen uniformly, then its dropRate_ × 10 plus the drop bonus is
			// rolled against 0–1000, as in the battle roll.
			if (dropItemList_.Count > 0) {
				int itemId = dropItemList_ [UnityEngine.Random.Range (0, dropItemList_.Count)];

				item = HeroGlobal.Instance.itemTable_g[itemId];

				int successRate = (int)(item.dropRate_ * 10);
				int dropRateUp = adventureUIManager_.unitManager_.statusManager_.GetItemDropRateUp();
				successRate += dropRateUp;
				if (successRate >= UnityEngine.Random.Range(0, 1001)) {
					bResultGetItem_ = true;
					resultValue_ = itemId;

					int itemCnt = 0;
					// A non-stackable item already owned (count 1) becomes gold. On stage 12 the
					// reward is instead redrawn from the stackable items of other stages that are
					// still under 11 copies.
					if (!item.bBuildUp_) {
						itemCnt = HeroGlobal.Instance.haveItemList_g[itemId];

						if (itemCnt == 1) {
							bResultGetItem_ = false;
							resultValue_ = adventureTemp.getGold_;

							if(selectedAdventureId_ == 12)
							{
								dropItemList_.Clear();
								for (int i=0; i<HeroGlobal.Instance.itemTable_g.Count; i++) {
									item = HeroGlobal.Instance.itemTable_g[i + 1];
									if (item.getAdventureId_ == 0) {
										continue;
									}

									if (item.getAdventureId_ == 12) {
										continue;
									}

									if (!item.bBuildUp_) {
										continue;
									}

									itemCnt = HeroGlobal.Instance.haveItemList_g[item.id_];
									if (itemCnt >= 11) {
										continue;
									}

									if (item.id_ == 8 && generationCnt < 15) {
										continue;
									}

									if (item.id_ == 9 && generationCnt < 2) {
										continue;
									}

									if (item.id_ == 11 && generationCnt < 3) {
										continue;
									}

									if (item.id_ == 13 && generationCnt < 5) {
										continue;
									}

									if (item.id_ == 15 && generationCnt < 10) {
										continue;
									}

									dropItemList_.Add(item.id_);
								}

								if (dropItemList_.Count > 0) {
									bResultGetItem_ = true;
									resultValue_ = dropItemList_ [UnityEngine.Random.Range (0, dropItemList_.Count)];
								}

							}
						}
					}

					// The 11-copy cap is checked against itemId, the first pick; reaching it turns
					// the reward into gold.
					itemCnt = HeroGlobal.Instance.haveItemList_g[itemId];
					if (itemCnt >= 11) {
						bResultGetItem_ = false;
						resultValue_ = adventureTemp.getGold_;
					}
				}
				else {
					// A failed roll gives gold, except on stage 12, where any eligible stackable
					// item from the same pool is awarded instead.
					bResultGetItem_ = false;
					resultValue_ = adventureTemp.getGold_;

					if(selectedAdventureId_ == 12)
					{
						dropItemList_.Clear();
						for (int i=0; i<HeroGlobal.Instance.itemTable_g.Count; i++) {
							item = HeroGlobal.Instance.itemTable_g[i + 1];
							if (item.getAdventureId_ == 0) {
								continue;
							}

							if (item.getAdventureId_ == 12) {
								continue;
							}

							if (!item.bBuildUp_) {
								continue;
							}

							int itemCnt = HeroGlobal.Instance.haveItemList_g[item.id_];
							if (itemCnt >= 11) {
								continue;
							}

							if (item.id_ == 8 && generationCnt < 15) {
								continue;
							}

							if (item.id_ == 9 && generationCnt < 2) {
								continue;
							}

							if (item.id_ == 11 && generationCnt < 3) {
								continue;
							}

							if (item.id_ == 13 && generationCnt < 5) {
								continue;
							}

							if (item.id_ == 15 && generationCnt < 10) {
								continue;
							}

							dropItemList_.Add(item.id_);
						}

						if (dropItemList_.Count > 0) {
							bResultGetItem_ = true;
							resultValue_ = dropItemList_ [UnityEngine.Random.Range (0, dropItemList_.Count)];
						}

					}
				}
			}
			else {
				// With no candidates for this stage, the reward is gold, except on stages 4 and 9,
				// which draw from fixed lists filtered by AddItem; there, item 9 needs
				// generationCnt above 1.
				bResultGetItem_ = false;
				resultValue_ = adventureTemp.getGold_;

				if (selectedAdventureId_ == 4 || selectedAdventureId_ == 9) {
					dropItemList_.Clear();

					if (selectedAdventureId_ == 4) {
						AddItem(6);
						AddItem(12);
						AddItem(14);					
					} 
					else if(selectedAdventureId_ == 9) {
						AddItem(2);
						AddItem(3);
						AddItem(4);
						AddItem(6);
						AddItem(7);
						if (generationCnt > 1) {
							AddItem(9);
						}
						AddItem(12);
						AddItem(14);
					}

					if (dropItemList_.Count > 0) {
						int itemId = dropItemList_ [UnityEngine.Random.Range (0, dropItemList_.Count)];
						bResultGetItem_ = true;
						resultValue_ = itemId;
					}
					else {
						bResultGetItem_ = false;
						resultValue_ = adventureTemp.getGold_;
					}
				}
			}

			adventureUIManager_.unitManager_.mainManager_.achievementManager_.SetType2();
			adventureUIManager_.unitManager_.mainManager_.achievementManager_.SetType3(adventureTemp.id_);
			adventureUIManager_.unitManager_.mainManager_.StopBgm();
			adventureUIManager_.unitManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_ADVENTURE_END);
			// The result UI opens after a 2-second delay.
			Invoke("SetResultUI", 2.0f);
		}
		else {
			// If monsters remain, the line moves up after 0.1 s.
			Invoke("MoveNextMonster", 0.1f);
		}
	}

	/// <summary>
	/// Adds an item only while fewer than 11 copies are owned.
	/// </summary>
	void AddItem(int itemId) {
		int itemCnt = HeroGlobal.Instance.haveItemList_g[itemId];
		if (itemCnt < 11) {
			dropItemList_.Add(itemId);
		}
	}

	void SetResultUI() {
		adventureResultUIManager_.SetEnableUI(bResultGetItem_, resultValue_, false);
	}

	void NextBattle() {
		// Re-enters the round with the current progress, so the index check passes without waiting
		// for a monster to move.
		OnMonsterMoveEnd(monsterProgress_);
	}

	void MoveNextMonster() {
		// Moves at most three remaining monsters one slot forward at the fast speed. The new front
		// monster's creation index equals monsterProgress_, so if it reports arrival through
		// OnMonsterMoveEnd, that report starts the next round.
		for (int i=0; i<monsterList_.Count; i++) {
			if (i >= 3) {
				break;
			}
			monsterList_[i].MoveMonster(monsterPosition_[i], monsterPosition_[i + 1], monsterMoveSpeed_);
		}
	}

	void ShakePlayer() {
		iTween.ShakePosition(playerUnit_, iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCirc));
	}

	void ClearObj() {
		// Null checks skip entries that were already cleared; both lists end up empty.
		for (int i=0; i<monsterList_.Count; i++) {
			if (monsterList_[i] != null) {
				Destroy(monsterList_[i].gameObject);
			}
			monsterList_[i] = null;
		}
		monsterList_.Clear();

		for (int i=0; i<monsterGameObjList_.Count; i++) {
			if (monsterGameObjList_[i] != null) {
				Destroy(monsterGameObjList_[i]);
			}
			monsterGameObjList_[i] = null;
		}
		monsterGameObjList_.Clear();
	}

	void UpdateHpBar() {
		// All 16 pips and slots are hidden first, so the maximum HP must not exceed 16.
		for (int i=0; i<16; i++) {
			hpBar_[i].gameObject.SetActive(false);
			hpSlotBar_[i].SetActive(false);
		}

		for (int i=0; i<adventureUIManager_.unitManager_.statusManager_.GetAddMaxHp(); i++) {
			hpSlotBar_[i].SetActive(true);
		}

		// Filled pips are shown from the high end. For example, with a maximum of 5 and 3 HP, pips
		// 4, 3 and 2 show and pips 0–1 stay empty; the break stops at index 0 when HP exceeds the
		// maximum.
		for (int i=adventureUIManager_.unitManager_.statusManager_.GetAddMaxHp() - 1; i >= adventureUIManager_.unitManager_.statusManager_.GetAddMaxHp() - HeroGlobal.Instance.myHeroInfo_g.hp_; i--) {
			if (i < 0) {
				break;
			}
			hpBar_[i].gameObject.SetActive(true);
			hpBar_[i].gameObject.transform.localPosition = hpBarOriginPosition_[i];
		}

		// The gauge is HP over the maximum, for example 3/5 = 0.6.
		hpGageBar_.value = (float)HeroGlobal.Instance.myHeroInfo_g.hp_ / (float)adventureUIManager_.unitManager_.statusManager_.GetAddMaxHp();
	}

	public void DismissUI() {
		// Pending Invoke calls are not cancelled here. A late NextBattle reaches OnMonsterMoveEnd,
		// which returns because bShowUI_ is false.
		ClearObj();

		bShowUI_ = false;
		cutInTween_.Play (false);
		dialogTween_.Play (false);
		successTween_.gameObject.SetActive (false);
		failTween_.gameObject.SetActive (false);

		adventureUIManager_.DismissUI();
	}

	void EnableButton() {
		bDisableButton_ = false;
	}
}
