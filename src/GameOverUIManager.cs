/*
 * Runs the game-over screen. SetEnableUI shows it and offers three ways out: a free continue after
 * a rewarded ad, a paid continue costing SOUL_PRICE souls from the MySoul PlayerPrefs value, or a
 * fade back to the title scene. Both continue paths end in SetContinueGame, which restores the
 * hero and sets the saved game state, and then DismissUI, which hands the current UI back to the
 * main manager and resumes the main BGM. The button handlers share bDisableButton_. Each sets it
 * on entry and clears it later through an invoked EnableButton, so repeated taps are ignored for
 * that delay.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameOverUIManager : MonoBehaviour {
	public HeroGameUIMainManager	uiMainManager_ = null;
	
	//ポップアップ
	public PopupControl				popupControl_ = null;
	
	//画面演出用Tween
	public UIPlayTween				gameOverUITween_ = null;
	
	//ボタン
	public GameObject 				freeContinueButton_ = null;
	public GameObject 				soulContinueButton_ = null;
	public GameObject 				newGameButton_ = null;

	//テキスト
	public UILabel					freeContinueButtonText_ = null;
	public UILabel					soulContinueButtonText_ = null;
	public UILabel					newGameButtonText_		= null;
	public UILabel					soulPriceText_			= null;
	public UILabel					skipNoticeText_			= null;
	public UILabel					gameOverNoticeText_		= null;
	
	//ゴーストのTween
	public UIPlayTween				ghostTween_				= null;
	
	/// <summary>
	/// Soul cost of one paid continue. It is shown as the price label, compared against MySoul, and
	/// subtracted in OnSoulContinueConfirm.
	/// </summary>
	public const int				SOUL_PRICE = 100;
	
	/// <summary>
	/// Shared by all three button handlers. While true, every click is ignored until EnableButton
	/// runs or SetEnableUI resets it.
	/// </summary>
	private bool					bDisableButton_;

    //Ads
    private bool IsInterstisialsAdReady=false;
	
	//●Xボタンは効かせない
	public void OnBackKey(){}

	// Use this for initialization
	void Awake ()
    {
        // Ads are initialized only on platforms the SDK reports as supported. SetEnableUI later
        // checks ad readiness before it offers the free continue.
        if (Advertisement.isSupported)
        {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);

        }
        else
        {
        }

		bDisableButton_ = false;
		
		// Clearing onClick before adding leaves exactly one handler on each button, dropping any
		// that the listener already held.
		UIEventListener.Get(freeContinueButton_).onClick = null;
		UIEventListener.Get(freeContinueButton_).onClick += FreeContinueButton;
		
		UIEventListener.Get(soulContinueButton_).onClick = null;
		UIEventListener.Get(soulContinueButton_).onClick += SoulContinueButton;
		
		UIEventListener.Get(newGameButton_).onClick = null;
		UIEventListener.Get(newGameButton_).onClick += NewGameButton;
	
	}
    void OnInterstisialsLoaded()
    {
        IsInterstisialsAdReady = true;
    }
    void OnInterstisialsOpen()
    {
        IsInterstisialsAdReady = false;

    }
    void OnInterstisialsClosed()
    {
		SetContinueGame();
		DismissUI();
    }
	public void SetEnableUI()
	{
		uiMainManager_.SetCurrentUI(gameObject);
		
		gameOverUITween_.Play(true);
		ghostTween_.Play(true);
		
		// Buttons are re-enabled every time the screen opens, including a reopen after a purchase,
		// in case an earlier handler left them blocked.
		bDisableButton_ = false;
		
		//画面の初期表示
		freeContinueButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_FREE_CONTINUE);
		soulContinueButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SOUL_CONTINUE);
		newGameButtonText_.text		 = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GO_TO_TITLE);
		skipNoticeText_.text		 = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_FREE_CONTINUE_SKIP_NOTICE);
		
		// ClearString empties the shared builder so the price text does not carry text appended
		// earlier.
		HeroGlobal.Instance.ClearString();
		soulPriceText_.text			 = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}",SOUL_PRICE.ToString("N0")).ToString();
		
		gameOverNoticeText_.textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GAME_OVER_NOTICE_MENT);
		
        // The free continue needs a ready ad, and the final-stage check below can still hide it.
        // It is offered only when an ad is ready and MaxAdventure is not HeroGlobal.MAX_ADVENTURE.
        if (Advertisement.isReady())
		{
            //広告が可能であればボタンを有効に
			freeContinueButton_.SetActive(true);
		}
		else
		{
            //広告が出来なければボタンを無効に
			freeContinueButton_.SetActive(false);
		}
		
		// PlayerPrefs.GetInt returns 0 when MaxAdventure was never saved.
		int maxStage = PlayerPrefs.GetInt("MaxAdventure");

		//最終ステージはフリーコンティニュー不可能
		if(maxStage==HeroGlobal.MAX_ADVENTURE)
		{
			freeContinueButton_.SetActive(false);
		}
		
		//ゲームオーバーでスコアを送信
		if(GooglePlayConnection.state==GPConnectionState.STATE_CONNECTED)
		{
			// The score is read and submitted only while the Google Play connection reports
			// connected.
			int score = PlayerPrefs.GetInt("MyScore");
			GooglePlayManager.instance.SubmitScore("leaderboard_score",score);
		}
	}
	
	//タイトルへ移動
	public void NewGameButton(GameObject button)
	{
		if(bDisableButton_) {return;}
		
		bDisableButton_ = true;
		// Buttons stay blocked for five seconds, longer than the 0.6 s wait before the title scene
		// starts loading.
		this.Invoke("EnableButton",5.0f);
		
		// The 0.5 s fade completes just before GoSceneTitle is invoked at 0.6 s, so the scene
		// switch starts on a faded screen.
		uiMainManager_.fadeControl_.FadeOut(0.5f);
		
		//フェードアウト後にタイトルへ
		this.Invoke("GoSceneTitle",0.6f);
	}
	#region "scene load"
	void GoSceneTitle()
	{
		uiMainManager_.mainManager_.StopBgm();
		// The BGM is stopped before the asynchronous load of the title scene begins.
		Application.LoadLevelAsync("SceneHeroTitle");
	}
	#endregion
	
	public void FreeContinueButton(GameObject button)
	{
		if(bDisableButton_) {return;}
		
		bDisableButton_ = true;
		this.Invoke("EnableButton",0.3f);
		
        #region ShowAds
        
        ShowOptions o = new ShowOptions();
        o.pause = false;
        // The callback turns the ShowResult into its name and passes it to AdsEnd, where only a
        // finished view grants the continue.
        o.resultCallback = (result) =>
        {
            AdsEnd(result.ToString());
        };
        Advertisement.Show(null, o);
        #endregion
        
    }

    private void AdsEnd(string result)
    {
        // Enum names are compared as strings. A skipped or failed ad does nothing here, so the
        // game-over screen stays up and its buttons unblock after 0.3 s.
        if (result == ShowResult.Finished.ToString())
        {
            SetContinueGame();
            DismissUI();
        }
    }
	
	//魂でコンティニュー
	public void SoulContinueButton(GameObject button)
	{
		if(bDisableButton_) {return;}
		
		bDisableButton_ = true;
		this.Invoke("EnableButton",0.3f);
		
		//魂の所持数を取得
		int mySoul = PlayerPrefs.GetInt("MySoul");
		
        // Exactly SOUL_PRICE is enough: with 100 souls the confirm popup opens.
        if(mySoul>=SOUL_PRICE)
		{
			//魂が十分にあればポップアップ表示
			HeroGlobal.Instance.ClearString();
			string popupText = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}{1}",SOUL_PRICE,HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SOUL_CONTINUE_CONFIRM)).ToString();
			
			// The popup receives this object and two method names. Confirm leads to
			// OnSoulContinueConfirm; cancel leads to the empty OnCancelButton.
			popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SOUL_CONTINUE),popupText,this.gameObject,false,HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM),HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL),"OnSoulContinueConfirm","OnCancelButton");
		}
		else
		{
			//ソウル不足であればポップアップ表示
			HeroGlobal.Instance.ClearString();
			// With too few souls, confirming leads to OnSoulChargeConfirm, which opens the soul
			// shop instead of continuing.
			popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_NEED_SOUL),HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_NEED_SOUL_CONFIRM),this.gameObject,false,HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM),HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL),"OnSoulChargeConfirm","OnCancelButton");
			
		}
	}
	
	//魂でコンティニュー確認
	public void OnSoulContinueConfirm()
	{
		//魂の所持数を取得
		int mySoul = PlayerPrefs.GetInt("MySoul");
		//魂からコンティニュー代金を引く
		mySoul-=SOUL_PRICE;
		// The saved count is clamped at zero. For example, 150 souls become 50, and a result below
		// zero is stored as 0.
		if(mySoul<0) {mySoul=0;}
		
		//魂の所持数を保存
		PlayerPrefs.SetInt("MySoul",mySoul);

		//メニューパネルの魂額を更新
		uiMainManager_.gameUIManager_.UpdateMyMoney();
		
		// The continue state is set before the screen is dismissed and the main BGM restarts.
		SetContinueGame();
		
		DismissUI();
	}
	
	//キャンセル
	public void OnCancelButton(){}
	
	//魂ショップへ移動
	public void OnSoulChargeConfirm()
	{
		// The game-over screen is hidden first, and the billing screen receives this object.
		DismissUI();
		//魂購入
		uiMainManager_.billingUIManager_.SetEnableUI(this.gameObject);
	}
	
	//魂購入ポップアップを戻ってきたここで処理 
	//魂を増やして貰ったので、更新と同時にゲームオーバー画面を再表示
	public void OnCompletePurchased()
	{
		// Reopening re-reads ad readiness and the final-stage check, re-enables the buttons, and
		// submits the score again when connected.
		SetEnableUI();
		uiMainManager_.gameUIManager_.UpdateMyMoney();
	}
	
	//リトライ処理
	private void SetContinueGame()
	{
		uiMainManager_.mainManager_.bStart_ = true;
		
		//コンティニュー時は待機状態に戻す
		uiMainManager_.mainManager_.unitManager_.playerUnit_.ChangeIdleState();
		
		//コンティニュー時は体力を最大にする
		HeroGlobal.Instance.myHeroInfo_g.hp_ = uiMainManager_.mainManager_.unitManager_.statusManager_.GetAddMaxHp();
		// HP is set to the value from GetAddMaxHp and saved under HP, so the restored health
		// persists.
		PlayerPrefs.SetInt("HP",HeroGlobal.Instance.myHeroInfo_g.hp_);
		
		//HPの表示の更新
		uiMainManager_.gameUIManager_.UpdateMyHp();
		
		//現在のHPを最大回復として実績解除
		uiMainManager_.mainManager_.achievementManager_.SetType11();
		
		//ゲーム終了フラグ解除
		PlayerPrefs.SetInt("CompleteGame",1);
	}
	
	//UI閉じる
	private void DismissUI()
	{
		//画面を隠すtween
		uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
		// The ghost tween plays backwards, while the game-over panel is switched off directly
		// instead of being tweened out.
		ghostTween_.Play(false);
		gameOverUITween_.gameObject.SetActive(false);

		// The main BGM resumes on every dismissal, whichever continue path was taken.
		uiMainManager_.mainManager_.PlayBgm(HeroGameMainManager.BGM_MAIN);
	}
	
	private void EnableButton()
	{
		bDisableButton_ = false;
	}
}
