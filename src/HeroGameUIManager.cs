/*
 * Drives the main play screen's HUD: soul, gold, score, level and experience gauge, heart bars,
 * equipped item icons and the adventure button, all read from PlayerPrefs and the HeroGlobal
 * tables. Awake caches the heart bar positions and wires every button through one shared 0.3
 * second debounce flag, and Start hooks the Tapjoy currency callbacks that move Tapjoy balance
 * into the local soul count. FixedUpdate animates gold and score counters toward targets set by
 * UpdateMyGold and UpdateMyScore, and only while mainManager_.bStart_ is set does it run three
 * timers: a treasure box roll, a quest appearance delay and a quest countdown. A quest runs as a
 * cycle: StartQuest arms the start timer, the timer launches a quest object,
 * CompleteQuestScrollMove begins the countdown, and expiry or completion re-arms the start timer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class HeroGameUIManager : MonoBehaviour
{
	public HeroGameMainManager mainManager_;
	public HeroGameUIMainManager mainUIManager_;
	public ScreenShotUIManager screenShotUIManager_;
	public RankUIManager rankUIManager_;
	public LevelUpUIManager levelUpUIManager_;
	public HeroUnitManager unitManager_;
	public LevelUpEffectControl levelUpEffectObj_;
	public ObjectControl questObj_;
	public GameObject achievementTitleButton_;
	public UIPlayTween blinkLowTween_;
	public TweenAlpha blinkLowAlpha_;
	public UILabel generationHeroText_;
	public UILabel heroClassText_;
	public UILabel soulCntText_;
	public UILabel goldText_;
	public UILabel adventureButtonText_;
	public UILabel buildUpButtonText_;
	public UILabel guideBookButtonText_;
	public UILabel getFreeSoulButtonText_;
	public GameObject achievementButton_;
	public GameObject screenShotButton_;
	public GameObject optionButton_;
	public GameObject adventureButton_;
	public GameObject buildUpButton_;
	public GameObject guideBookButton_;
	public GameObject getFreeSoulButton_;
	public GameObject cashButton_;
	public UISprite adventureButtonSprite_;
	public UISprite adventureNewSprite_;
	public UISlider expGageBar_;
	public UISprite[] hpBar_;
	public GameObject[] hpSlotBar_;
	public GameObject snsNewIcon_;
	public UILabel questText_;
	public UILabel questResultText_;
	public UILabel questRewardResultText_;
	public UIPlayTween questResultTween_;
	public UIPlayTween questTextTween_;
	public UIPlayTween thunderEffect1Tween_;
	public UIPlayTween thunderEffect2Tween_;
	public UILabel levelText_;
	public UILabel scoreText_;
	public UILabel[] itemBuildUpText_;
	public UISprite questImageIcon_;
	public UISprite feverTimeGage_;
	public UISprite[] itemIconSlots_;
	public UISprite bossIcon_;
	public QuestScrollMoveControl questScrollMoveControl_;
	public UIPlayTween feverTimeGageTween_;
	public UIPlayTween questImageIconTween_;
	public FeverStartEffectControl feverStartEffect_;
	public HeartAppearEffectControl heartAppearEffect_;
	public SpriteEffectControl feverTouchEffect_;
	public SpriteEffectControl upgradeReadyEffect_;
	public TreasureBoxControl treasureBoxControl_;

	/// <summary>
	/// Shared scratch buffer; every user clears it with Remove(0, Length) before appending, so text
	/// from one label never leaks into the next.
	/// </summary>
	public System.Text.StringBuilder stringBuilder_ = new System.Text.StringBuilder();
	public List<int> gainExpList_ = new List<int>();
	/// <summary>
	/// Resting local positions of the 16 heart bars, captured in Awake; the HP refresh code puts
	/// each shown bar back here because the bars can be moved elsewhere.
	/// </summary>
	private Vector3[] hpBarOriginPosition_ = new Vector3[16];
	/// <summary>
	/// Spawn point of the fever start effect; CreateFeverStartEffect resets y to 100 on every call.
	/// </summary>
	private Vector3 feverStartEffectPosition_ = new Vector3(300, 100, 0);
	/// <summary>
	/// Reused as scratch for effect placement: the quest object spawn point in FixedUpdate and the
	/// level-up effect point in UpdateBattlePower.
	/// </summary>
	public Vector3 effectPosition_ = new Vector3(0, 0, 0);
	public Vector3 upgradeIconPosition_ = new Vector3(-40, 30, 0);
	
	public SimpleTimer questStartTimer_;
	public SimpleTimer questLimitTimer_;
	public SimpleTimer treasureBoxTimer_;
	/// <summary>
	/// Seconds between treasure box rolls.
	/// </summary>
	private float treasureBoxInterval_;
	/// <summary>
	/// Seconds before a new quest object appears; rerolled after each launch.
	/// </summary>
	private float questStartInterval_;
	private float questLimitInterval_;
	/// <summary>
	/// Remaining quest time in countdown ticks, one tick per questLimitInterval_; it is formatted
	/// as minutes and seconds.
	/// </summary>
	private int questLimitTime_;
	/// <summary>
	/// Arms the quest appearance timer; cleared once a quest object is launched.
	/// </summary>
	private bool bQuestStartTimer_;
	/// <summary>
	/// True while a quest countdown runs; cleared on timeout or completion so each ending is
	/// handled once.
	/// </summary>
	public bool bQuestLimitTimer_;
	public int questProgressCnt_;
	public QuestInfo selectedQuestInfo_;

	/// <summary>
	/// The exp, gold and score groups each hold an active flag, a lerp parameter that grows from 0,
	/// and the start and end values for FixedUpdate's counter animation.
	/// </summary>
	private bool bGainExpEffect_;
	private float fGainExpTime_;
	private int startExp_;
	private int endExp_;
	private int needExp_;

	private bool bGainGoldEffect_;
	private float fGainGoldTime_;
	private int startGold_;
	private int endGold_;

	private bool bGainScoreEffect_;
	private float fGainScoreTime_;
	private int startScore_;
	private int endScore_;
	
	private void Awake()
	{
		// The three timers are created on this object at runtime, so no scene setup is needed for
		// them.
		questStartTimer_ = gameObject.AddComponent<SimpleTimer>();
		questLimitTimer_ = gameObject.AddComponent<SimpleTimer>();
		treasureBoxTimer_ = gameObject.AddComponent<SimpleTimer>();
		treasureBoxInterval_ = 60.0f;
		// Random.Range with ints excludes the upper bound, giving -10 to 9 and so a delay of 20 to
		// 39 seconds.
		questStartInterval_ = 30.0f + UnityEngine.Random.Range(-10, 10);
		questLimitInterval_ = 1;
		// Placeholder only: the countdown stays off until CompleteQuestScrollMove loads the
		// quest's own limit.
		questLimitTime_ = 6000;
		bQuestStartTimer_ = false;
		bQuestLimitTimer_ = false;
		
		generationHeroText_.text = string.Empty;
		heroClassText_.text = string.Empty;
		soulCntText_.text = string.Empty;
		goldText_.text = string.Empty;
		questText_.text = string.Empty;
		scoreText_.text = string.Empty;

		buildUpButtonText_.text = HeroGlobal.Instance.GetLocalText((int)E_TEXTINDEX.BUTTON_BUILDUP);
		guideBookButtonText_.text = HeroGlobal.Instance.GetLocalText((int)E_TEXTINDEX.BUTTON_GUIDEBOOK);
		getFreeSoulButtonText_.text = HeroGlobal.Instance.GetLocalText((int)E_TEXTINDEX.BUTTON_FREESOUL);

		// Each listener is nulled before the handler is added so the button ends up with exactly
		// one handler, even if Awake's wiring is repeated.
		UIEventListener.Get(achievementButton_).onClick = null;
		UIEventListener.Get(achievementButton_).onClick += AchievementButton;
		UIEventListener.Get(screenShotButton_).onClick = null;
		UIEventListener.Get(screenShotButton_).onClick += ScreenShotButton;
		UIEventListener.Get(optionButton_).onClick = null;
		UIEventListener.Get(optionButton_).onClick += OptionButton;
		UIEventListener.Get(adventureButton_).onClick = null;
		UIEventListener.Get(adventureButton_).onClick += AdventureButton;
		UIEventListener.Get(buildUpButton_).onClick = null;
		UIEventListener.Get(buildUpButton_).onClick += BuildUpButton;
		UIEventListener.Get(guideBookButton_).onClick = null;
		UIEventListener.Get(guideBookButton_).onClick += GuideBookButton;
		UIEventListener.Get(getFreeSoulButton_).onClick = null;
		UIEventListener.Get(getFreeSoulButton_).onClick += GetFreeSoulButton;
		UIEventListener.Get(cashButton_).onClick = null;
		UIEventListener.Get(cashButton_).onClick += CashButton;
		UIEventListener.Get(achievementTitleButton_).onClick = null;
		UIEventListener.Get(achievementTitleButton_).onClick += AchievementTitleButton;

		// Buttons start enabled; each handler sets this flag and clears it through EnableButton
		// 0.3 seconds later, so a double tap opens one panel.
		bDisableButton_ = false;

		// hpBar_ must hold at least 16 entries, as must hpSlotBar_ for the refresh loops.
		for(int i = 0; i < 16; ++i)
		{
			hpBarOriginPosition_[i] = hpBar_[i].gameObject.transform.localPosition;
		}

		// The overlays and quest widgets start hidden and are shown by their own effect or tween
		// calls.
		blinkLowTween_.gameObject.SetActive(false);
		feverStartEffect_.gameObject.SetActive(false);
		feverTimeGageTween_.gameObject.SetActive(false);
		questImageIconTween_.gameObject.SetActive(false);
		questScrollMoveControl_.gameObject.SetActive(false);
	}

	private void Start()
	{
		// These subscriptions are removed in OnDisable.
		TapjoyUnity.Tapjoy.OnViewDidClose += HandleViewDidClose;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
		
		// The first quest appearance timer is armed 5 seconds after Start; later quests re-arm it
		// themselves.
		Invoke("StartQuest", 5.0f);
		// Requests the Tapjoy balance at once; the answer arrives in
		// HandleGetCurrencyBalanceResponse.
		UpdateTapjoySoul();
	}

	public void StartGame()
	{
		// Begins the first 60 second treasure box interval.
		treasureBoxTimer_.Start();
	}
	
	public void UpdateTapjoySoul()
	{
		TapjoyUnity.Tapjoy.GetCurrencyBalance();
	}
	
	private void OnDisable()
	{
		TapjoyUnity.Tapjoy.OnViewDidClose -= HandleViewDidClose;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
	}

	/// <summary>
	/// After a Tapjoy view closes, shows the soul popup and asks for the balance again, so currency
	/// earned in that view reaches the local count.
	/// </summary>
	public void HandleViewDidClose(int viewType)
	{
		//Soul 팝업 띄우기
		mainUIManager_.ShowTapjoyPopup();

		//타파조이 정보 업데이트
		UpdateTapjoySoul();
	}
	
	/// <summary>
	/// Adds the whole Tapjoy balance to the locally saved soul count and then spends that amount on
	/// Tapjoy, which empties the remote balance so the next query cannot add it twice. Example:
	/// MySoul 120 and balance 30 store 150 and spend 30. A zero or negative balance changes
	/// nothing.
	/// </summary>
	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		if (balance > 0)
		{
			int mySoul = PlayerPrefs.GetInt("MySoul");
			mySoul += balance;
			PlayerPrefs.SetInt("MySoul", mySoul);
			UpdateMyMoney();
			TapjoyUnity.Tapjoy.SpendCurrency(balance);
		}
	}
	
	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
	}
	
	public void HandleSpendCurrencyResponse(string currencyName, int balance)
	{
	}
	
	public void HandleSpendCurrencyResponseFailure(string error)
	{
	}

	/// <summary>
	/// Reapplies localized button captions, for use after the language changes, and refreshes every
	/// info label.
	/// </summary>
	public void ResetText()
	{
		buildUpButtonText_.text = HeroGlobal.Instance.GetLocalText((int)E_TEXTINDEX.BUTTON_BUILDUP);
		guideBookButtonText_.text = HeroGlobal.Instance.GetLocalText((int)E_TEXTINDEX.BUTTON_GUIDEBOOK);
		getFreeSoulButtonText_.text = HeroGlobal.Instance.GetLocalText((int)E_TEXTINDEX.BUTTON_FREESOUL);

		UpdateMyInfo();
	}
	
	private void FixedUpdate()
	{
		if (bGainExpEffect_)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step. At rate 2 the lerp
			// parameter reaches 1 after half a second.
			fGainExpTime_ += Time.deltaTime * 2.0f;
			int exp = (int)Mathf.Lerp (startExp_, endExp_, fGainExpTime_);

			// Mathf.Lerp clamps its parameter to 0..1, so the value lands exactly on the end value
			// and the flag clears.
			if (exp >= endExp_)
			{
				bGainExpEffect_ = false;
			}
		}

		if (bGainGoldEffect_)
		{
			// Rate 5 finishes the gold count in 0.2 seconds. Example: from 1000 to 2000 with a
			// 0.02 s step, the parameter is 0.1 and the label shows 1,100 Gold, using the current
			// culture's group separator from N0.
			fGainGoldTime_ += Time.deltaTime * 5.0f;
			int gold = (int)Mathf.Lerp (startGold_, endGold_, fGainGoldTime_);
			
			if (gold >= endGold_)
			{
				bGainGoldEffect_ = false;
			}
			
			// The label is written on the step that ends the effect too, so the final value is
			// shown.
			stringBuilder_.Remove(0, stringBuilder_.Length);
			goldText_.text = stringBuilder_.AppendFormat("{0} Gold", gold.ToString("N0")).ToString();
		}

		if (bGainScoreEffect_)
		{
			// Rate 4 finishes the score count in 0.25 seconds.
			fGainScoreTime_ += Time.deltaTime * 4.0f;
			int score = (int)Mathf.Lerp (startScore_, endScore_, fGainScoreTime_);
			
			if (score >= endScore_)
			{
				bGainScoreEffect_ = false;
			}
			
			stringBuilder_.Remove(0, stringBuilder_.Length);
			scoreText_.text = stringBuilder_.AppendFormat("{0}", score.ToString("N0")).ToString();
		}

		// The counter animations above keep running after game over, but the treasure box and
		// quest timers stop until bStart_ is set again.
		if (!mainManager_.bStart_)
		{
			return;
		}

		// When the interval is up but a fever, heart effect, open box or cut-in/result/build-up
		// panel blocks it, the timer isn't restarted, so the roll is retried every step until the
		// screen is clear.
		if (treasureBoxTimer_.GetCurrentTime() >= treasureBoxInterval_)
		{
			if (!unitManager_.bFeverTime_ &&
				!heartAppearEffect_.bShow_ &&
				!treasureBoxControl_.bShow_ &&
				!mainUIManager_.adventureUIManager_.cutInUIManager_.bShowUI_ &&
				!mainUIManager_.adventureUIManager_.cutInUIManager_.adventureResultUIManager_.bShow_ &&
				!mainUIManager_.adventureUIManager_.cutInUIManager_.adventureResultUIManager_.itemBuildUpUIManager_.bShow_)
			{
				treasureBoxTimer_.Start();
				
				// Range(0, 100) yields 0 to 99, so 40 of 100 values show the box: a 40 percent
				// chance per interval.
				if(UnityEngine.Random.Range(0, 100) < 40)
				{
					treasureBoxControl_.ShowTreasureBox();
				}
			}
		}

		if (bQuestStartTimer_)
		{
			if (questStartTimer_.GetCurrentTime() >= questStartInterval_)
			{
				// Same blocking checks as the treasure box, minus the box itself; when blocked,
				// the launch waits for the next clear step.
				if (!unitManager_.bFeverTime_ &&
					!heartAppearEffect_.bShow_ &&
					!mainUIManager_.adventureUIManager_.cutInUIManager_.bShowUI_ &&
					!mainUIManager_.adventureUIManager_.cutInUIManager_.adventureResultUIManager_.bShow_ &&
					!mainUIManager_.adventureUIManager_.cutInUIManager_.adventureResultUIManager_.itemBuildUpUIManager_.bShow_)
				{
					// Disarming first makes one launch per arming; the next arming comes from
					// DismissQuestObject, a timeout, completion or ResetGameInfo.
					bQuestStartTimer_ = false;
					questStartInterval_ = 30.0f + UnityEngine.Random.Range(-10, 10);
					// The quest object enters at local position (350, 230, 0) and moves left.
					effectPosition_.x = 350;
					effectPosition_.y = 230;
					effectPosition_.z = 0;
					questObj_.myTransform_.localPosition = effectPosition_;
					questObj_.SetObjectInfo((int)E_OBJECTTYPE.QUEST, ObjectControl.MOVE_LEFT);
					mainManager_.PlaySound((int)E_SNDINDEX.QUEST_EFFECT);
				}
			}
		}

		if (bQuestLimitTimer_)
		{
			// During fever a tick takes two seconds, so the countdown runs at half speed.
			if (unitManager_.bFeverTime_)
			{
				questLimitInterval_ = 2.0f;
			}
			else
			{
				questLimitInterval_ = 1.0f;
			}

			if (questLimitTimer_.GetCurrentTime() >= questLimitInterval_)
			{
				// Restarting here rather than subtracting drops any overshoot, so a tick is never
				// shorter than the interval.
				questLimitTimer_.Start();
				questLimitTime_--;


				// On timeout the count is clamped to 0 for display, the countdown stops, the text
				// tweens out after 0.1 s and the next quest's start timer is armed.
				if (questLimitTime_ < 0)
				{
					questLimitTime_ = 0;
					bQuestLimitTimer_ = false;

					Invoke("DismissQuestText", 0.1f);
					bQuestStartTimer_ = true;
					questStartTimer_.Start();
				}
				
				// Hours are dropped by the modulo 3600. Example: 75 ticks give minutes 1 and
				// seconds 15, shown as 01:15 followed by the quest name and progress such as 2/5.
				int minutes = (questLimitTime_ % 3600) / 60;
				int seconds = (questLimitTime_ % 3600) % 60;

				stringBuilder_.Remove(0, stringBuilder_.Length);

				// Single digits get a leading zero by hand, so both fields are always at least two
				// wide.
				if (minutes > 9)
				{
					stringBuilder_.AppendFormat("{0}:", minutes);
				}
				else
				{
					stringBuilder_.AppendFormat("0{0}:", minutes);
				}
				
				if (seconds > 9)
				{
					stringBuilder_.AppendFormat("{0} {1} {2}/{3}", seconds, selectedQuestInfo_.name_, questProgressCnt_, selectedQuestInfo_.cnt_);
				}
				else
				{
					stringBuilder_.AppendFormat("0{0} {1} {2}/{3}", seconds, selectedQuestInfo_.name_, questProgressCnt_, selectedQuestInfo_.cnt_);
				}

				questText_.text = stringBuilder_.ToString();
			}
			
			//완료 했음.
			if (selectedQuestInfo_.cnt_ <= questProgressCnt_)
			{
				bQuestLimitTimer_ = false;

				// Redraws the text once so the final progress count is shown before the text
				// tweens out.
				int minutes = (questLimitTime_ % 3600) / 60;
				int seconds = (questLimitTime_ % 3600) % 60;

				stringBuilder_.Remove(0, stringBuilder_.Length);

				if (minutes > 9)
				{
					stringBuilder_.AppendFormat("{0}:", minutes);
				}
				else
				{
					stringBuilder_.AppendFormat("0{0}:", minutes);
				}
				
				if (seconds > 9)
				{
					stringBuilder_.AppendFormat("{0} {1} {2}/{3}", seconds, selectedQuestInfo_.name_, questProgressCnt_, selectedQuestInfo_.cnt_);
				}
				else
				{
					stringBuilder_.AppendFormat("0{0} {1} {2}/{3}", seconds, selectedQuestInfo_.name_, questProgressCnt_, selectedQuestInfo_.cnt_);
				}

				questText_.text = stringBuilder_.ToString();

				Invoke("DismissQuestText", 0.1f);
				bQuestStartTimer_ = true;
				questStartTimer_.Start();
				// The soul reward is granted 0.5 s later in ClearQuest, after the text starts
				// tweening out.
				Invoke("ClearQuest", 0.5f);
			}
		}
	}

	/// <summary>
	/// Shows the upgrade-ready sprite effect at upgradeIconPosition_ when the shop reports an
	/// affordable upgrade; BuildUpButton dismisses it.
	/// </summary>
	public void CheckEnableUpgrade()
	{
		if (mainUIManager_.shopUIManager_.CheckEnableUpgrade())
		{
			upgradeReadyEffect_.CreateEffect(upgradeIconPosition_, "upg_", (int)E_SPRITETYPE.EFFECT_UPGRADE, 0.3f, false);
		}
	}
	
	//구매 버튼 클릭
	public void CashButton(GameObject button)
	{
		if (bDisableButton_)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);

		
		// Passes this object to the billing panel.
		mainUIManager_.billingUIManager_.SetEnableUI(this.gameObject);
	}
	
	//구매 성공
	public void OnCompletePurchased()
	{
		UpdateMyMoney();
	}
	
	private void DismissQuestText()
	{
		questTextTween_.Play(false);
		questImageIconTween_.Play(false);
	}

	/// <summary>
	/// Cancels any running quest countdown and hides its text, then re-arms the start timer so a
	/// new quest can appear later.
	/// </summary>
	public void ResetGameInfo()
	{
		questLimitTime_ = 0;
		bQuestLimitTimer_ = false;
		questTextTween_.Play(false);
		questImageIconTween_.Play(false);
		bQuestStartTimer_ = true;
		questStartTimer_.Start();
	}

	private void StartQuest()
	{
		bQuestStartTimer_ = true;
		questStartTimer_.Start();
	}

	//게임 실패시
	public void SetGameOver(float delayTime)
	{
		// Clearing bStart_ halts the treasure box and quest timers in FixedUpdate; the game over
		// panel opens after delayTime.
		mainManager_.bStart_ = false;
		blinkLowTween_.gameObject.SetActive(false);
		unitManager_.ResetFeverTime();
		unitManager_.mainManager_.PlayBgm((int)E_SNDINDEX.FEVERTIME_BGM);

		Invoke("ShowGameOverUI", delayTime);
	}

	private void ShowGameOverUI()
	{
		mainUIManager_.gameOverUIManager_.SetEnableUI();
	}

	//모험 버튼 업데이트
	public void UpdateAdevntureButton()
	{
		// Picks the adventure label, sprite and boss marker from the highest adventure id in
		// PlayerPrefs; an id missing from the table leaves them unchanged.
		int adventureId = PlayerPrefs.GetInt("MaxAdventure");
		AdventureInfo adventure = null;
		
		if (HeroGlobal.Instance.adventureTable_g.ContainsKey(adventureId))
		{
			adventure = HeroGlobal.Instance.adventureTable_g[adventureId];
		}
		
		if (adventure != null)
		{
			adventureButtonText_.text = adventure.name_;
			
			int imageId = 1;
			
			// Maps ids to sprite numbers by skipping 4 and 9, the ids that get a boss marker
			// below. Examples: 3 gives 3, 6 gives 5, 10 gives 8.
			if (adventureId <= 3)
			{
				imageId = adventureId;
			}
			else if (adventureId > 3 && adventureId <= 8)
			{
				imageId = adventureId - 1;
			}
			else if (adventureId > 8)
			{
				imageId = adventureId - 2;
			}
			
			// The format prefixes a literal 0, which only fits single digits; id 12 would map to
			// 10 and is named directly instead.
			if (adventureId == 12)
			{
				adventureButtonSprite_.spriteName = "adventure_10";
			}
			else
			{
				stringBuilder_.Remove(0, stringBuilder_.Length);
				adventureButtonSprite_.spriteName = stringBuilder_.AppendFormat("adventure_0{0}", imageId).ToString();
			}

			if (adventureId == 4 || adventureId == 9)
			{
				bossIcon_.gameObject.SetActive(true);
				bossIcon_.spriteName = "boss_m";
			}
			else if (adventureId == 12)
			{
				bossIcon_.gameObject.SetActive(true);
				bossIcon_.spriteName = "boss_l";
			}
			else
			{
				bossIcon_.gameObject.SetActive(false);
			}
		}

		//모험 가능 여부 체크
		if (HeroGlobal.Instance.myHeroInfo_g.level_ == 1)
		{
			adventureNewSprite_.gameObject.SetActive(false);
			adventureButtonSprite_.color = Color.gray;
			adventureButtonText_.color = Color.gray;
		}
		else
		{
			adventureNewSprite_.gameObject.SetActive(true);
			adventureButtonSprite_.color = Color.white;
			adventureButtonText_.color = Color.yellow;
		}

	}
	
	//내 정보를 업데이트
	public void UpdateMyInfo()
	{
		int firstPlay = PlayerPrefs.GetInt("FirstPlay");
		
		// The flag is saved before the achievement call, so this runs once per run (NewStartGame clears it).
		if (firstPlay == 0)
		{
			PlayerPrefs.SetInt("FirstPlay", 1);
			
			mainManager_.achievementManager_.SetType1();
		}
		
		//정령
		stringBuilder_.Remove(0, stringBuilder_.Length);
		// Soul and gold come straight from PlayerPrefs, which also ends any counter animation
		// display.
		soulCntText_.text = stringBuilder_.AppendFormat("{0} Soul", PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();
		
		//골드
		stringBuilder_.Remove(0, stringBuilder_.Length);
		goldText_.text = stringBuilder_.AppendFormat("{0} Gold", PlayerPrefs.GetInt("MyGold").ToString("N0")).ToString();
		
		//칭호 (업적에서 가져옴)
		string achieveTitle = string.Empty;
		
		int myAchieveTitle = PlayerPrefs.GetInt("AchievementTitle");
		
		// Title id 0 and ids missing from the achievement table both show a dash.
		if (myAchieveTitle == 0)
		{
			achieveTitle = "-";
		}
		else if (HeroGlobal.Instance.achievementTable_g.ContainsKey(myAchieveTitle))
		{
			AchievementInfo achievementInfo = HeroGlobal.Instance.achievementTable_g[myAchieveTitle];
			achieveTitle = achievementInfo.name_;
		}
		else
		{
			achieveTitle = "-";
		}
		
		stringBuilder_.Remove(0, stringBuilder_.Length);
		generationHeroText_.text = stringBuilder_.AppendFormat("{0}", achieveTitle).ToString();
		
		//클래스/계급 (모험단계에서 가져옴)
		int adventureId = PlayerPrefs.GetInt("MaxAdventure");
		
		if (HeroGlobal.Instance.adventureTable_g.ContainsKey(adventureId))
		{
			AdventureInfo adventure = HeroGlobal.Instance.adventureTable_g[adventureId];
			
			heroClassText_.text = adventure.heroNick_;
		}
		else
		{
			heroClassText_.text = "-";
		}

		// The saved battle power serves as total experience for the gauge.
		int myBattlePower = PlayerPrefs.GetInt("BattlePower");
		int lastLevel = 99;
		int needExp = 0;
		int gaugeExp = 0;
		
		// At the level cap of 99 there is no next level, so the current level's requirement is
		// used instead.
		if (HeroGlobal.Instance.myHeroInfo_g.level_ == lastLevel)
		{
			needExp = HeroGlobal.Instance.GetHeroNeedExp(HeroGlobal.Instance.myHeroInfo_g.level_);
		}
		else
		{
			needExp = HeroGlobal.Instance.GetHeroNeedExp(HeroGlobal.Instance.myHeroInfo_g.level_ + 1);
		}
		
		// The gauge shows progress within the current level. Example: if GetHeroTotalExp(3) is
		// 500, the next-level requirement is 200 and battle power is 600, the fill is 100 / 200 =
		// 0.5. At level 1 the whole battle power counts.
		if (HeroGlobal.Instance.myHeroInfo_g.level_ == 1)
		{
			gaugeExp = myBattlePower;
		}
		else
		{
			gaugeExp = myBattlePower - HeroGlobal.Instance.GetHeroTotalExp(HeroGlobal.Instance.myHeroInfo_g.level_);
		}

		float myGaugeValue = (float)gaugeExp / (float)needExp;

		expGageBar_.value = myGaugeValue;

		// All 16 slots and bars are hidden first so shrinking counts leave none visible.
		// GetAddMaxHp gives the empty slots shown and hp_ the filled bars; neither may exceed 16.
		for (int i = 0; i < 16; ++i)
		{
			hpBar_[i].gameObject.SetActive(false);
			hpSlotBar_[i].SetActive(false);
		}

		for (int i = 0; i < unitManager_.statusManager_.GetAddMaxHp(); ++i)
		{
			hpSlotBar_[i].SetActive(true);
		}

		for (int i = 0; i < HeroGlobal.Instance.myHeroInfo_g.hp_; ++i)
		{
			hpBar_[i].gameObject.SetActive(true);
			// Restores the bar to its Awake position, since bars can be moved away from their
			// slots.
			hpBar_[i].gameObject.transform.localPosition = hpBarOriginPosition_[i];
		}

		UpdateAdevntureButton();

		//한판시도시 최고 점수
		int score = PlayerPrefs.GetInt("MyScore");

		stringBuilder_.Remove(0, stringBuilder_.Length);
		scoreText_.text = stringBuilder_.AppendFormat("{0}", score.ToString("N0")).ToString();
		
		stringBuilder_.Remove(0, stringBuilder_.Length);
		levelText_.text = stringBuilder_.AppendFormat("Lv.{0}", HeroGlobal.Instance.myHeroInfo_g.level_).ToString();

		UpdateItemIcon();
	}

	/// <summary>
	/// Refreshes only the class label, with the same lookup as UpdateMyInfo.
	/// </summary>
	public void UpdateClassName()
	{
		int adventureId = PlayerPrefs.GetInt("MaxAdventure");
		
		if (HeroGlobal.Instance.adventureTable_g.ContainsKey(adventureId))
		{
			AdventureInfo adventure = HeroGlobal.Instance.adventureTable_g[adventureId];
			heroClassText_.text = adventure.heroNick_;
		}
		else
		{
			heroClassText_.text = "-";
		}
	}
	
	/// <summary>
	/// Fills the three equipped item slots from EquipItem1 to EquipItem3; id 0 hides a slot, and an
	/// unknown nonzero id leaves the slot as it was.
	/// </summary>
	public void UpdateItemIcon()
	{
		ItemInfo itemInfo = null;
		int itemId = PlayerPrefs.GetInt("EquipItem1");
		
		if (itemId != 0)
		{
			if (HeroGlobal.Instance.itemTable_g.ContainsKey(itemId))
			{
				itemInfo = HeroGlobal.Instance.itemTable_g[itemId];
				
				itemIconSlots_[0].gameObject.SetActive(true);
				itemIconSlots_[0].spriteName = itemInfo.iconName_;

				// haveItemList_g must hold every equipped id. A build-up of 1 shows no badge and n
				// shows +(n-1), so 3 shows +2.
				int itemBuildup = HeroGlobal.Instance.haveItemList_g[itemId];

				if (itemBuildup == 1)
				{
					itemBuildUpText_[0].text = string.Empty;
				}
				else
				{
					// This uses HeroGlobal's shared builder, cleared through ClearString, not this
					// class's buffer.
					HeroGlobal.Instance.ClearString();
					itemBuildUpText_[0].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", itemBuildup-1).ToString();
				}
			}
		}
		else
		{
			itemIconSlots_[0].gameObject.SetActive(false);
		}
		
		itemId = PlayerPrefs.GetInt("EquipItem2");
		
		if (itemId != 0)
		{
			if (HeroGlobal.Instance.itemTable_g.ContainsKey(itemId))
			{
				itemInfo = HeroGlobal.Instance.itemTable_g[itemId];
				
				itemIconSlots_[1].gameObject.SetActive(true);
				itemIconSlots_[1].spriteName = itemInfo.iconName_;

				int itemBuildup = HeroGlobal.Instance.haveItemList_g[itemId];

				if (itemBuildup == 1)
				{
					itemBuildUpText_[1].text = string.Empty;
				}
				else
				{
					HeroGlobal.Instance.ClearString();
					itemBuildUpText_[1].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", itemBuildup-1).ToString();
				}
			}
		}
		else
		{
			itemIconSlots_[1].gameObject.SetActive(false);
		}
		
		itemId = PlayerPrefs.GetInt("EquipItem3");
		
		if (itemId != 0)
		{
			if (HeroGlobal.Instance.itemTable_g.ContainsKey(itemId))
			{
				itemInfo = HeroGlobal.Instance.itemTable_g[itemId];
				
				itemIconSlots_[2].gameObject.SetActive(true);
				itemIconSlots_[2].spriteName = itemInfo.iconName_;

				int itemBuildup = HeroGlobal.Instance.haveItemList_g[itemId];

				if (itemBuildup == 1)
				{
					itemBuildUpText_[2].text = string.Empty;
				}
				else
				{
					HeroGlobal.Instance.ClearString();
					itemBuildUpText_[2].text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", itemBuildup-1).ToString();
				}
			}
		}
		else
		{
			itemIconSlots_[2].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Starts the gold count animation in FixedUpdate; a new call restarts it from startGold.
	/// </summary>
	public void UpdateMyGold(int startGold, int endGold)
	{
		//골드 획득 연출
		bGainGoldEffect_ = true;
		fGainGoldTime_ = 0f;
		
		startGold_ = startGold;
		endGold_ = endGold;
	}

	/// <summary>
	/// Same as UpdateMyGold for the score label.
	/// </summary>
	public void UpdateMyScore(int startScore, int endScore)
	{
		//점수 획득 연출
		bGainScoreEffect_ = true;
		fGainScoreTime_ = 0f;
		
		startScore_ = startScore;
		endScore_ = endScore;
	}
	
	//정령과 골드를 업데이트
	public void UpdateMyMoney()
	{
		//정령
		stringBuilder_.Remove(0, stringBuilder_.Length);
		soulCntText_.text = stringBuilder_.AppendFormat("{0} Soul", PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();
		
		//골드
		stringBuilder_.Remove(0, stringBuilder_.Length);
		goldText_.text = stringBuilder_.AppendFormat("{0} Gold", PlayerPrefs.GetInt("MyGold").ToString("N0")).ToString();

		// Runs the achievement checks SetType9 and SetType10 after each soul or gold refresh.
		mainManager_.achievementManager_.SetType9();
		mainManager_.achievementManager_.SetType10();
	}

	//골드 획득 이펙트 생성
	public void CreateGainGoldEffect(Vector3 targetPosition, string battleText, Color textColor)
	{
		// Each effect factory here may return null, and then nothing is shown.
		BattleTextEffectControl effect = mainManager_.resourceManager_.CreateGainGoldEffect();
		
		if (effect != null)
		{
			effect.myTransform_.localPosition = targetPosition;
			effect.SetBattleText(battleText, textColor, false);
		}
	}

	//Heart 획득 이펙트 생성
	public void CreateGainHeartEffect(Vector3 targetPosition)
	{
		BattleTextEffectControl effect = mainManager_.resourceManager_.CreateGainHeartEffect();
		
		if (effect != null)
		{
			effect.myTransform_.localPosition = targetPosition;
			effect.SetBattleText(string.Empty, Color.white, false);
		}
	}

	//전투 글씨 이펙트 생성
	public void CreateBattleTextEffect(Vector3 targetPosition, string battleText, Color textColor)
	{
		BattleTextEffectControl effect = mainManager_.resourceManager_.CreateBattleTextEffect();
		
		if (effect != null)
		{
			effect.myTransform_.localPosition = targetPosition;
			effect.SetBattleText(battleText, textColor, false);
		}
	}

	//전투 글씨 이펙트 생성	경험치 획득 구분값
	public void CreateBattleTextEffectGainExp(Vector3 targetPosition, string battleText, Color textColor)
	{
		BattleTextEffectControl effect = mainManager_.resourceManager_.CreateBattleTextEffect();
		
		if (effect != null)
		{
			effect.myTransform_.localPosition = targetPosition;
			effect.SetBattleText(battleText, textColor, true);
		}
	}

	//경험치 획득시 Ball 이펙트 생성
	public void CreateExpGainEffect(GameObject pReceiver, string strExp, int gainExp)
	{
		// Unlike the fever variant, the ball starts at the player's current local position and
		// passes 1.0 rather than 0.5.
		EffectExpGainBallControl effect = mainManager_.resourceManager_.CreateExpGainEffect();
		
		if (effect != null)
		{
			effect.CreateEffect(unitManager_.playerUnit_.myTransform_.localPosition, "OnExpMoveEffectComplete1", "OnExpMoveEffectComplete2", 1.0f, pReceiver, strExp, gainExp);
		}
	}
	
	//점프 터치시 Ball 이펙트 생성
	public void CreateFeverGainEffect(Vector3 startPosition, GameObject pReceiver, int touchCnt)
	{
		EffectExpGainBallControl effect = mainManager_.resourceManager_.CreateFeverGainEffect();
		
		if (effect != null)
		{
			effect.CreateEffect(startPosition, "OnFeverMoveEffectComplete1", "OnFeverMoveEffectComplete2", 0.5f, pReceiver, "1", touchCnt);
		}
	}

	/// <summary>
	/// Same heart refresh as in UpdateMyInfo, without the other labels.
	/// </summary>
	public void UpdateMyHp()
	{
		for (int i = 0; i < 16; ++i)
		{
			hpBar_[i].gameObject.SetActive(false);
			hpSlotBar_[i].SetActive(false);
		}

		for (int i = 0; i < unitManager_.statusManager_.GetAddMaxHp(); ++i)
		{
			hpSlotBar_[i].SetActive(true);
		}
		
		for (int i = 0; i < HeroGlobal.Instance.myHeroInfo_g.hp_; ++i)
		{
			hpBar_[i].gameObject.SetActive(true);
			hpBar_[i].gameObject.transform.localPosition = hpBarOriginPosition_[i];
		}
	}

	//배틀 파워 (경험치) 증가
	public void UpdateBattlePower(int battlePower, int gainExp)
	{
		//경험치 획득 연출
		bGainExpEffect_ = true;
		fGainExpTime_ = 0f;

		startExp_ = battlePower - gainExp;
		endExp_ = battlePower;

		// A gain can cross several levels at once; the level jumps straight to the new value and
		// the level-up effects play once.
		int level = HeroGlobal.Instance.GetCurrentLevel(battlePower);

		if (level > HeroGlobal.Instance.myHeroInfo_g.level_)
		{
			HeroGlobal.Instance.myHeroInfo_g.level_ = level;
			// A level up refills hp_ to the current maximum and saves it as HP before the heart
			// bars are redrawn.
			HeroGlobal.Instance.myHeroInfo_g.hp_ = unitManager_.statusManager_.GetAddMaxHp();
			mainManager_.achievementManager_.SetType13(HeroGlobal.Instance.myHeroInfo_g.level_);
			PlayerPrefs.SetInt("HP", HeroGlobal.Instance.myHeroInfo_g.hp_);

			UpdateMyHp();

			effectPosition_ = unitManager_.playerUnit_.myTransform_.localPosition;
			// The level-up effect appears 50 units above the player.
			effectPosition_.y += 50;
			
			levelUpEffectObj_.myTransform_.localPosition = effectPosition_ ;
			levelUpEffectObj_.CreateEffect();
			mainManager_.PlaySound((int)E_SNDINDEX.LEVELUP_EFFECT);

			//레벨을 업데이트
			stringBuilder_.Remove(0, stringBuilder_.Length);
			levelText_.text = stringBuilder_.AppendFormat("Lv.{0}", HeroGlobal.Instance.myHeroInfo_g.level_).ToString();

			UpdateAdevntureButton();

			// Runs after the level is raised so the unit manager's change works from the new
			// level.
			unitManager_.ChangeNotStrongNpc();

			TapjoyUnity.Tapjoy.SetUserLevel(HeroGlobal.Instance.myHeroInfo_g.level_);
		}

		int lastLv = 99;

		int needExp = 0;
		int gaugeExp = 0;

		// Same gauge math as UpdateMyInfo, run after any level change so the fill is measured
		// within the new level.
		if (HeroGlobal.Instance.myHeroInfo_g.level_ == lastLv)
		{
			needExp = HeroGlobal.Instance.GetHeroNeedExp(HeroGlobal.Instance.myHeroInfo_g.level_);
		}
		else
		{
			needExp = HeroGlobal.Instance.GetHeroNeedExp(HeroGlobal.Instance.myHeroInfo_g.level_ + 1);
		}

		if (HeroGlobal.Instance.myHeroInfo_g.level_ == 1)
		{
			gaugeExp = battlePower;
		}
		else
		{
			gaugeExp = battlePower - HeroGlobal.Instance.GetHeroTotalExp(HeroGlobal.Instance.myHeroInfo_g.level_);
		}

		float gageValue = (float)gaugeExp / (float)needExp;

		expGageBar_.value = gageValue;
	}
	
	//업적 버튼
	public void AchievementButton(GameObject button)
	{
		if (bDisableButton_)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);
		
		rankUIManager_.SetEnableUI();
	}
	
	//스크린샷 버튼
	public void ScreenShotButton(GameObject button)
	{
		if (bDisableButton_)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);
		
		mainManager_.PlaySound((int)E_SNDINDEX.BUTTON_EFFECT);
		
		// A short overlay blink marks the capture; the capture itself runs 0.2 s later, the same
		// as the blink's live time.
		ShowBlinkLow(0.1f, 0.2f);

		//안읽음 표시는 숨김
		snsNewIcon_.SetActive(false);
		
		Invoke("MakeScreenShot", 0.2f);
	}
	
	private void MakeScreenShot()
	{
		mainManager_.socialManager_.MakeScreenShot(this.gameObject);
	}

	/// <summary>
	/// Opens the screenshot panel once the capture is reported ready.
	/// </summary>
	public void OnReadyScreenShot()
	{
		screenShotUIManager_.SetEnableUI();
	}
	
	//옵션 버튼
	public void OptionButton(GameObject button)
	{
		if (bDisableButton_)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);
		
		mainUIManager_.optionControl_.SetEnableUI();
	}
	
	//모험 버튼
	public void AdventureButton(GameObject button)
	{
		if (bDisableButton_)
		{
			return;
		}

		// Checked before the debounce is set, so a refused tap at level 1 does not lock the other
		// buttons.
		if (HeroGlobal.Instance.myHeroInfo_g.level_ == 1)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);
		
		mainManager_.PlaySound((int)E_SNDINDEX.BUTTON_EFFECT);
		// Fever is reset before the adventure panel opens, and the new badge is hidden once the
		// panel opens.
		unitManager_.ResetFeverTime();
		
		mainUIManager_.adventureUIManager_.SetEnableUI();
		adventureNewSprite_.gameObject.SetActive(false);
	}
	
	//빌드업 버튼
	public void BuildUpButton(GameObject button)
	{
		if (bDisableButton_)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);

		// Clears the upgrade-ready effect when the shop opens.
		upgradeReadyEffect_.DismissEffect();
		mainUIManager_.shopUIManager_.SetEnableUI();
	}
	
	//도감 버튼
	public void GuideBookButton(GameObject button)
	{
		if (bDisableButton_)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);
		
		mainUIManager_.achievementUIManager_.SetEnableUI();
	}

	//프리 버튼
	public void GetFreeSoulButton(GameObject button)
	{
		if (bDisableButton_)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);

		// Opens the Tapjoy offer wall; closing it triggers HandleViewDidClose, which fetches the
		// earned balance.
		TapjoyUnity.Tapjoy.ShowOffers();
	}
	
	//칭호 버튼
	public void AchievementTitleButton(GameObject button)
	{
		if (bDisableButton_)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);

		mainUIManager_.achievementUIManager_.achievementTitleUIManager_.SetEnableUI();
	}
	
	//퀘스트 터치
	public void TouchQuestObject(Vector3 position)
	{
		// Moves the quest scroll toward the touched point; CompleteQuestScrollMove runs when that
		// move ends.
		questScrollMoveControl_.MoveDown(position);
	}
	
	//퀘스트 이동 완료
	public void CompleteQuestScrollMove()
	{
		// The quest is chosen by the hero's level. When its id isn't in the table, no countdown
		// starts and nothing here re-arms the start timer.
		int questId = HeroGlobal.Instance.GetQuestId(HeroGlobal.Instance.myHeroInfo_g.level_);
		
		if (HeroGlobal.Instance.questTable_g.ContainsKey(questId))
		{
			selectedQuestInfo_ = HeroGlobal.Instance.questTable_g[questId];
			// Progress starts at 0 and is read against cnt_ in FixedUpdate's completion check.
			questProgressCnt_ = 0;
			
			questLimitTime_ = selectedQuestInfo_.limitTime_;
			int minutes = (questLimitTime_ % 3600) / 60;
			int seconds = (questLimitTime_ % 3600) % 60;
			stringBuilder_.Remove(0, stringBuilder_.Length);
			
			if (minutes > 9)
			{
				stringBuilder_.AppendFormat("{0}:", minutes);
			}
			else
			{
				stringBuilder_.AppendFormat("0{0}:", minutes);
			}
			
			if (seconds > 9)
			{
				stringBuilder_.AppendFormat("{0} {1} {2}/{3}", seconds, selectedQuestInfo_.name_, questProgressCnt_, selectedQuestInfo_.cnt_);
			}
			else
			{
				stringBuilder_.AppendFormat("0{0} {1} {2}/{3}", seconds, selectedQuestInfo_.name_, questProgressCnt_, selectedQuestInfo_.cnt_);
			}
			
			questText_.text = stringBuilder_.ToString();
			bQuestLimitTimer_ = true;
			questLimitTimer_.Start();
			questTextTween_.Play(true);
			questImageIconTween_.Play(true);

			// heroNPCTable_g must contain the quest's targetId_; its image name plus _Stand1 gives
			// the quest icon sprite.
			HeroNPCInfo npc = HeroGlobal.Instance.heroNPCTable_g[selectedQuestInfo_.targetId_];
			
			stringBuilder_.Remove(0, stringBuilder_.Length);
			questImageIcon_.spriteName = stringBuilder_.AppendFormat("{0}_Stand1", npc.imageFileName_).ToString();
		}
	}
	
	//퀘스트 사라짐
	public void DismissQuestObject()
	{
		// Re-arms the appearance timer when the quest object leaves without starting a quest, so
		// another one gets its random delay.
		bQuestStartTimer_ = true;
		questStartTimer_.Start();
	}

	//퀘스트 완료 (성공)
	private void ClearQuest()
	{
		// Adds the quest's soul reward to the saved count, refreshes the labels, shows the reward
		// text and hides it one second later.
		int mySoul = PlayerPrefs.GetInt("MySoul");
		mySoul += selectedQuestInfo_.getSoul_;
		PlayerPrefs.SetInt("MySoul", mySoul);
		UpdateMyMoney();

		mainManager_.achievementManager_.SetType18();

		questResultText_.text = HeroGlobal.Instance.GetLocalText((int)E_TEXTINDEX.QUEST_RESULT);
		HeroGlobal.Instance.ClearString();
		questRewardResultText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}", selectedQuestInfo_.getSoul_).ToString();
		questResultTween_.Play(true);
		mainManager_.PlaySound((int)E_SNDINDEX.BUILDUP_COMPLETE_S_EFFECT);

		Invoke("DismissQuestResult", 1f);
	}
	
	private void DismissQuestResult()
	{
		questResultTween_.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Cancelling first means repeated calls extend the blink: only the latest liveTime decides
	/// when the overlay hides.
	/// </summary>
	public void ShowBlinkLow(float duration, float liveTime)
	{
		blinkLowAlpha_.duration = duration;
		blinkLowTween_.Play(true);
		CancelInvoke("DismissBlinkRow");
		Invoke("DismissBlinkRow", liveTime);
	}
	
	private void DismissBlinkRow()
	{
		blinkLowTween_.gameObject.SetActive(false);
	}
	
	public void CreateFeverStartEffect()
	{
		feverStartEffectPosition_.y = 100;
		feverStartEffect_.CreateEffect(feverStartEffectPosition_, "fever_start", (int)E_SPRITETYPE.EFFECT_FEVER_START);
	}
	
	/// <summary>
	/// Shared debounce flag for all HUD buttons; set by each handler and cleared 0.3 s later by
	/// EnableButton.
	/// </summary>
	private bool bDisableButton_;
	private void EnableButton()
	{
		bDisableButton_ = false;
	}
}
