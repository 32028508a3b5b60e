using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the field: starts a new or continued run, spawns the enemies, the field objects and the
/// hearts, and keeps fever time.
/// </summary>
public class HeroUnitManager : MonoBehaviour {
	
	public const int OBJECT_FEVER = 1;
	public const int MAX_FEVER_TOUCH = 5;
	public const float DEFALT_FEVER_PLAY_TIME = 12.0f;
	// Enemy spawn interval is this divided by the allowed count: 3 allowed gives one every 3.3 s.
	public const float NPC_CREATE_TIME = 10.0f;
	public const int STRONG_NPC_RATE = 10;
	public const float OBJECT_INTERVAL = 5.0f;
	public const float HEART_INTERVAL = 20.0f;
	public const int HEART_RATE = 50;
	public const float THUNDER_TIME = 0.5f;
	// ObjectControl parks a finished object at x 2000; anything past this is off the field.
	public const float OBJECT_PARK_X = 1000.0f;
	
	public HeroGameMainManager mainManager_;
	public HeroGameUIManager gameUIManager_;
	public StatusManager statusManager_;
	public PlayerUnitControl playerUnit_;
	
	public GameObject enemyPrefab_;
	public Transform enemyParent_;
	// objectControls_[i] shows field object id i + 1; the quest object belongs to HeroGameUIManager.
	public ObjectControl[] objectControls_;
	
	public bool bFeverTime_;
	public bool bFeverReady_;
	public float feverPlayTime_;
	
	public SimpleTimer npcCreateTimer_;
	private float npcCreateInterval_;
	private int fieldNpcCnt_;
	private List<EnemyUnitControl> enemyList_ = new List<EnemyUnitControl>();
	
	public SimpleTimer objectTimer_;
	public SimpleTimer heartTimer_;
	public SimpleTimer feverTimer_;
	
	private Vector3 spawnPosition_ = new Vector3(0, 0, 0);
	private Vector3 feverTouchEffectPosition_ = new Vector3(0, -200, 0);
	
	void Awake(){
		npcCreateTimer_ = gameObject.AddComponent<SimpleTimer>();
		objectTimer_ = gameObject.AddComponent<SimpleTimer>();
		heartTimer_ = gameObject.AddComponent<SimpleTimer>();
		feverTimer_ = gameObject.AddComponent<SimpleTimer>();
		
		feverPlayTime_ = DEFALT_FEVER_PLAY_TIME;
		bFeverTime_ = false;
		bFeverReady_ = false;
	}
	
	void Start(){
		for(int i = 0; i < objectControls_.Length; i++){
			objectControls_[i].DestroyObject();
		}
	}
	
	void FixedUpdate(){
		if(!mainManager_.bStart_){
			return;
		}
		
		if(bFeverTime_){
			float restTime = feverPlayTime_ - feverTimer_.GetCurrentTime();
			gameUIManager_.feverTimeGage_.fillAmount = restTime / feverPlayTime_;
			if(restTime <= 0f){
				ResetFeverTime();
			}
		}
		
		if(npcCreateTimer_.GetCurrentTime() >= npcCreateInterval_){
			npcCreateTimer_.Start();
			if(fieldNpcCnt_ < HeroGlobal.Instance.myHeroInfo_g.maxEnemyCnt_){
				CreateNpc();
			}
		}
		
		if(objectTimer_.GetCurrentTime() >= OBJECT_INTERVAL){
			objectTimer_.Start();
			CreateObject();
		}
		
		if(heartTimer_.GetCurrentTime() >= HEART_INTERVAL){
			heartTimer_.Start();
			// A heart comes only while there is HP to heal.
			if(!gameUIManager_.heartAppearEffect_.bShow_ &&
				HeroGlobal.Instance.myHeroInfo_g.hp_ < statusManager_.GetAddMaxHp() &&
				Random.Range(0, 100) < HEART_RATE){
				gameUIManager_.heartAppearEffect_.ShowHeart(GetFieldPosition());
				mainManager_.PlaySound(HeroGameMainManager.SOUND_HEART_APPEAR);
			}
		}
	}
	
	public void NewStartGame(){
		HeroPlayeInfo myInfo = HeroGlobal.Instance.myHeroInfo_g;
		mainManager_.bStart_ = false;
		
		PlayerPrefs.SetInt("BattlePower", 0);
		PlayerPrefs.SetInt("MyGold", 0);
		PlayerPrefs.SetInt("MyScore", 0);
		// Each run starts its adventures over from the first, and counts as a new generation
		// when UpdateMyInfo below sees FirstPlay 0.
		PlayerPrefs.SetInt("MaxAdventure", 1);
		PlayerPrefs.SetInt("FirstPlay", 0);
		myInfo.level_ = 1;
		
		LoadGameInfo();
		
		// A new hero: head from the first resource, body from the one the wear level has reached.
		HeroResourceInfo headInfo = HeroGlobal.Instance.heroResourceTable_g[1];
		HeroResourceInfo bodyInfo = headInfo;
		int wearId = PlayerPrefs.GetInt("LevelStatusUpHP") + 1;
		if(HeroGlobal.Instance.heroResourceTable_g.ContainsKey(wearId)){
			bodyInfo = HeroGlobal.Instance.heroResourceTable_g[wearId];
		}
		myInfo.headImageName_ = (headInfo.partsFileName_[0] + Random.Range(0, headInfo.partsRange_[0])).ToString();
		myInfo.bodyImageName_ = (bodyInfo.partsFileName_[1] + Random.Range(0, bodyInfo.partsRange_[1])).ToString();
		PlayerPrefs.SetString("HeadImageName", myInfo.headImageName_);
		PlayerPrefs.SetString("BodyImageName", myInfo.bodyImageName_);
		
		myInfo.hp_ = statusManager_.GetAddMaxHp();
		PlayerPrefs.SetInt("HP", myInfo.hp_);
		
		UpdateNpcCreateInterval();
		gameUIManager_.UpdateMyInfo();
		mainManager_.uiMainManager_.openingUIManager_.SetEnableUI();
	}
	
	public void ContinueGame(){
		HeroPlayeInfo myInfo = HeroGlobal.Instance.myHeroInfo_g;
		
		// Level 1 stands in until the level table is loaded.
		myInfo.level_ = 1;
		myInfo.hp_ = PlayerPrefs.GetInt("HP");
		myInfo.headImageName_ = PlayerPrefs.GetString("HeadImageName");
		myInfo.bodyImageName_ = PlayerPrefs.GetString("BodyImageName");
		
		LoadGameInfo();
		myInfo.level_ = HeroGlobal.Instance.GetCurrentLevel(PlayerPrefs.GetInt("BattlePower"));
		
		UpdateNpcCreateInterval();
		gameUIManager_.UpdateMyInfo();
		OnOpenningEnd();
	}
	
	void LoadGameInfo(){
		// Owned items are read first, since the labels ReloadTable refreshes look them up; the
		// soul-skill levels come before them, so an HP item does not cut HP to a cap without them.
		statusManager_.LoadStatusUp();
		statusManager_.itemManager_.LoadItemList();
		mainManager_.ReloadTable();
		statusManager_.InitStatus();
	}
	
	public void OnOpenningEnd(){
		mainManager_.uiMainManager_.itemEquipUIManager_.SetEnableUI(true);
	}
	
	public void StartGame(){
		mainManager_.bStart_ = true;
		gameUIManager_.StartGame();
		playerUnit_.SetUnitInfo(1);
		mainManager_.PlayBgm(HeroGameMainManager.BGM_MAIN);
		
		npcCreateTimer_.Start();
		objectTimer_.Start();
		heartTimer_.Start();
	}
	
	// The allowed count is MaxNpcTable's row for the "MaxNpc" stage, one past the shop's upgrades.
	public void UpdateNpcCreateInterval(){
		int stage = PlayerPrefs.GetInt("LevelStatusUpNpc") + 1;
		if(HeroGlobal.Instance.GetMaxNpcInfo(stage) != null){
			PlayerPrefs.SetInt("MaxNpc", stage);
		}
		
		MaxNpcInfo maxNpcInfo = HeroGlobal.Instance.GetMaxNpcInfo(PlayerPrefs.GetInt("MaxNpc"));
		HeroGlobal.Instance.myHeroInfo_g.maxEnemyCnt_ = maxNpcInfo.maxCnt_;
		npcCreateInterval_ = NPC_CREATE_TIME / maxNpcInfo.maxCnt_;
	}
	
	void CreateNpc(){
		int level = HeroGlobal.Instance.myHeroInfo_g.level_;
		int npcId = HeroGlobal.Instance.GetCreateNpcId(level);
		bool bStrong = false;
		
		// Now and then, with no strong enemy about, the level's strong enemy comes instead.
		if(!HasStrongNpc() && Random.Range(0, 100) < STRONG_NPC_RATE){
			int strongId = HeroGlobal.Instance.GetStrongNpcId(level);
			if(HeroGlobal.Instance.heroNPCTable_g.ContainsKey(strongId)){
				npcId = strongId;
				bStrong = true;
			}
		}
		
		// An enemy the hero's level has not opened yet gives way to the first one.
		if(!bStrong && HeroGlobal.Instance.heroNPCTable_g[npcId].openLevel_ > level){
			npcId = 1;
		}
		
		EnemyUnitControl enemy = null;
		for(int i = 0; i < enemyList_.Count; i++){
			if(!enemyList_[i].gameObject.activeSelf){
				enemy = enemyList_[i];
				break;
			}
		}
		
		if(enemy == null){
			GameObject enemyObj = Instantiate(enemyPrefab_) as GameObject;
			enemyObj.name = enemyPrefab_.name;
			enemyObj.transform.parent = enemyParent_;
			enemy = enemyObj.GetComponent<EnemyUnitControl>();
			enemy.playerUnit_ = playerUnit_;
			enemyList_.Add(enemy);
		}
		
		enemy.gameObject.SetActive(true);
		enemy.SetUnitInfo(HeroGlobal.Instance.heroNPCTable_g[npcId], bStrong, GetFieldPosition());
		fieldNpcCnt_ ++;
	}
	
	bool HasStrongNpc(){
		for(int i = 0; i < enemyList_.Count; i++){
			if(enemyList_[i].bActivated_ && enemyList_[i].bStrong_){
				return true;
			}
		}
		return false;
	}
	
	Vector3 GetFieldPosition(){
		spawnPosition_.x = Random.Range(-250, 250);
		spawnPosition_.y = Random.Range(-150, 120);
		return spawnPosition_;
	}
	
	public void KillNPC(){
		fieldNpcCnt_ --;
		if(fieldNpcCnt_ < 0){
			fieldNpcCnt_ = 0;
		}
	}
	
	public void ClearAllEnemy(){
		for(int i = 0; i < enemyList_.Count; i++){
			enemyList_[i].CancelInvoke();
			enemyList_[i].bActivated_ = false;
			enemyList_[i].gameObject.SetActive(false);
		}
		fieldNpcCnt_ = 0;
	}
	
	// On level up, strong enemies that are no longer the level's strong enemy turn normal.
	public void ChangeNotStrongNpc(){
		int strongId = HeroGlobal.Instance.GetStrongNpcId(HeroGlobal.Instance.myHeroInfo_g.level_);
		for(int i = 0; i < enemyList_.Count; i++){
			if(enemyList_[i].bActivated_ && enemyList_[i].bStrong_ && enemyList_[i].npcInfo_.id_ != strongId){
				enemyList_[i].SetStrong(false);
			}
		}
	}
	
	// Thunder: every enemy on the field dies and pays what a won fight pays.
	public void KillFieldAllNpc(){
		HeroPlayeInfo myInfo = HeroGlobal.Instance.myHeroInfo_g;
		gameUIManager_.thunderEffect1Tween_.Play(true);
		gameUIManager_.thunderEffect2Tween_.Play(true);
		Invoke("DismissThunderEffect", THUNDER_TIME);
		
		int gainExp = 0;
		int gainGold = 0;
		int gainScore = 0;
		for(int i = 0; i < enemyList_.Count; i++){
			EnemyUnitControl enemy = enemyList_[i];
			if(!enemy.bActivated_){
				continue;
			}
			
			HeroNPCInfo npc = enemy.npcInfo_;
			HeroGlobal.Instance.ClearString();
			string killKey = HeroGlobal.Instance.stringBuilder_.AppendFormat("EnemyKillCnt{0}", npc.id_).ToString();
			PlayerPrefs.SetInt(killKey, PlayerPrefs.GetInt(killKey) + 1);
			mainManager_.achievementManager_.SetType7();
			
			int exp = npc.getExp_ + (int)(npc.getExp_ * (statusManager_.GetAddExpPercent() / 100f));
			int gold = 0;
			if((int)(npc.goldDropRate_ * 10f) + statusManager_.GetGoldDropRateUp() >= Random.Range(0, 1001)){
				gold = npc.getGold_ + (int)(npc.getGold_ * (statusManager_.achievementAddGold_ / 100f));
			}
			// Strong enemies pay double, four times at 1 HP.
			if(enemy.bStrong_){
				int multiple = (myInfo.hp_ == 1) ? 4 : 2;
				exp *= multiple;
				gold *= multiple;
			}
			gainExp += exp;
			gainGold += gold;
			gainScore += npc.getScore_;
			
			if(gameUIManager_.bQuestLimitTimer_ && gameUIManager_.selectedQuestInfo_.type_ == 0 && gameUIManager_.selectedQuestInfo_.targetId_ == npc.id_){
				gameUIManager_.questProgressCnt_++;
			}
			
			enemy.SetDieUnit();
			KillNPC();
		}
		
		if(gainExp == 0 && gainScore == 0){
			return;
		}
		
		HeroGlobal.Instance.ClearString();
		gameUIManager_.CreateExpGainEffect(playerUnit_.gameObject, HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", gainExp).ToString(), gainExp);
		
		int myGold = PlayerPrefs.GetInt("MyGold");
		PlayerPrefs.SetInt("MyGold", myGold + gainGold);
		gameUIManager_.UpdateMyGold(myGold, myGold + gainGold);
		mainManager_.achievementManager_.SetType9();
		gameUIManager_.CheckEnableUpgrade();
		
		int myScore = PlayerPrefs.GetInt("MyScore");
		PlayerPrefs.SetInt("MyScore", myScore + gainScore);
		gameUIManager_.UpdateMyScore(myScore, myScore + gainScore);
		if(myScore + gainScore > PlayerPrefs.GetInt("HighScore")){
			PlayerPrefs.SetInt("HighScore", myScore + gainScore);
			PlayerPrefs.SetString("HighScoreHeadImage", myInfo.headImageName_ + "_Head_Stand1");
			PlayerPrefs.SetString("HighScoreBodyImage", myInfo.bodyImageName_ + "_Body_Stand1");
		}
	}
	
	void DismissThunderEffect(){
		gameUIManager_.thunderEffect1Tween_.Play(false);
		gameUIManager_.thunderEffect2Tween_.Play(false);
	}
	
	void CreateObject(){
		for(int i = 0; i < objectControls_.Length; i++){
			int objectId = i + 1;
			ObjectControl objectControl = objectControls_[i];
			
			if(objectId == (int)E_OBJECTTYPE.QUEST || objectControl.myTransform_.localPosition.x < OBJECT_PARK_X){
				continue;
			}
			if(objectId == OBJECT_FEVER && (bFeverTime_ || bFeverReady_)){
				continue;
			}
			// Items that raise the fever rate make the fever object come more often.
			float appearRate = HeroGlobal.Instance.objectTable_g[objectId].appearRate_ + (objectId == OBJECT_FEVER ? statusManager_.GetFeverRateUp() : 0);
			if(Random.Range(0f, 100f) >= appearRate){
				continue;
			}
			
			// Walkers enter at the edge they walk away from; jumpers place themselves.
			int direction = Random.Range(ObjectControl.MOVE_LEFT, ObjectControl.MOVE_RIGHT + 1);
			spawnPosition_.x = (direction == ObjectControl.MOVE_LEFT) ? 350 : -350;
			spawnPosition_.y = Random.Range(-150, 120);
			objectControl.myTransform_.localPosition = spawnPosition_;
			objectControl.SetObjectInfo(objectId, direction);
		}
	}
	
	public bool OnTouchObject(ObjectControl objectControl){
		if(objectControl.myTransform_.localPosition.x >= OBJECT_PARK_X){
			return false;
		}
		
		if(objectControl.objectId_ == OBJECT_FEVER){
			if(bFeverTime_){
				return false;
			}
			
			objectControl.touchCnt_ ++;
			// The first touch brings up the empty gauge; each touch sends a ball to fill it.
			if(objectControl.touchCnt_ == 1){
				bFeverReady_ = true;
				gameUIManager_.feverTimeGage_.fillAmount = 0f;
				gameUIManager_.feverTimeGageTween_.Play(true);
			}
			gameUIManager_.CreateFeverGainEffect(objectControl.myTransform_.localPosition, gameObject, objectControl.touchCnt_);
			return true;
		}
		
		if(objectControl.objectId_ == (int)E_OBJECTTYPE.QUEST){
			gameUIManager_.TouchQuestObject(objectControl.myTransform_.localPosition);
			return true;
		}
		
		if(HeroGlobal.Instance.objectTable_g.ContainsKey(objectControl.objectId_)){
			// Other objects say their line.
			CreateBattleTextEffect(objectControl.myTransform_.localPosition, HeroGlobal.Instance.objectTable_g[objectControl.objectId_].ment_, Color.white);
			return true;
		}
		return false;
	}
	
	void OnFeverMoveEffectComplete1(string text){
		HeroGlobal.Instance.ClearString();
		CreateBattleTextEffect(gameUIManager_.feverTimeGage_.transform.localPosition, HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", text).ToString(), Color.yellow);
	}
	
	void OnFeverMoveEffectComplete2(int touchCnt){
		// Balls that land after the object left or fever began add nothing.
		if(!bFeverReady_){
			return;
		}
		
		gameUIManager_.feverTimeGage_.fillAmount = (float)touchCnt / MAX_FEVER_TOUCH;
		if(touchCnt >= MAX_FEVER_TOUCH){
			StartFeverTime();
		}
	}
	
	void StartFeverTime(){
		bFeverReady_ = false;
		bFeverTime_ = true;
		feverTimer_.Start();
		
		gameUIManager_.feverTimeGage_.fillAmount = 1f;
		gameUIManager_.CreateFeverStartEffect();
		gameUIManager_.feverTouchEffect_.CreateEffect(feverTouchEffectPosition_, "fever_touch", 2, 0.2f, false, 0f, true);
		mainManager_.SetBgmSpeed(1.5f);
		mainManager_.achievementManager_.SetType16();
	}
	
	public void ResetFeverTime(){
		bFeverTime_ = false;
		bFeverReady_ = false;
		
		gameUIManager_.feverTimeGage_.fillAmount = 0f;
		gameUIManager_.feverTimeGageTween_.Play(false);
		gameUIManager_.feverTouchEffect_.DismissEffect();
		mainManager_.SetBgmSpeed(1f);
	}
	
	public void SetPlayerHpUp(int upHp){
		HeroPlayeInfo myInfo = HeroGlobal.Instance.myHeroInfo_g;
		myInfo.hp_ += upHp;
		if(myInfo.hp_ > statusManager_.GetAddMaxHp()){
			myInfo.hp_ = statusManager_.GetAddMaxHp();
		}
		PlayerPrefs.SetInt("HP", myInfo.hp_);
		
		playerUnit_.SetHpUpText(upHp);
		gameUIManager_.UpdateMyHp();
	}
	
	public void CreateBattleTextEffect(Vector3 targetPosition, string battleText, Color textColor){
		gameUIManager_.CreateBattleTextEffect(targetPosition, battleText, textColor);
	}
	
	public void CreateBattleTextEffectGainExp(Vector3 targetPosition, string battleText, Color textColor){
		gameUIManager_.CreateBattleTextEffectGainExp(targetPosition, battleText, textColor);
	}
}
