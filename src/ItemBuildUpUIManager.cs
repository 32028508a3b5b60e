/*
 * Runs the item build-up screen for one item id. A free attempt rolls against a success rate taken
 * from the item's current level. A soul attempt always succeeds, after a confirm popup and payment
 * from MySoul. Either kind stores the new level through the item manager before any animation.
 * Timed invokes then light five arrows, swap the material icon, show the result line and finally
 * open the result popup, whose confirm closes this screen through DismissUI. Levels come from
 * haveItemList_g, where a value of 1 means +0, so the price and rate lookups use the value minus
 * one.
 */
using UnityEngine;

public class ItemBuildUpUIManager : MonoBehaviour {

	public HeroUnitManager			unitManager_ = null;
	public AdventureResultUIManager	adventureResultUIManager_ = null;
	public HeroGameUIMainManager	uiMainManager_ = null;
	
	public ItemBuildUpResultPopupControl	resultPopupControl_ = null;
	
	//ポップアップ
	public PopupControl				popupControl_ = null;
	
	//画像ボタンのTween 
	public UIPlayTween				itemBuildUpTween_		= null;
	public UIPlayTween				itemBuildUpBgTween_		= null;
	
	//ボタン
	public GameObject 				freeBuildUpButton_ = null;
	public GameObject 				soulBuildUpButton_  = null;
	public GameObject 				cashButton_  = null;

	//テキスト
	public UILabel					titleText_				= null;
	public UILabel					mySoulText_				= null;
	public UILabel					noticeText_				= null;
	
	public UILabel					itemBuildUpText_		= null;
	public UILabel					buildUpResultText_		= null;
	public UILabel					itemNameText_			= null;
	public UILabel					itemDescText_			= null;
	
	public UILabel					freeBuildUpButtonText_	= null;
	public UILabel					soulBuildUpButtonText_	= null;
	public UILabel					freeBuildUpDescText_	= null;
	public UILabel					soulBuildUpDescText_	= null;
	public UILabel					soulBuildUpPriceText_	= null;
	
	public UISprite					haveItemIconSprite_		= null;
	public UISprite					materialItemIconSprite_	= null;
	/// <summary>
	/// Five arrow sprites, turned from arrow_gr to arrow_ye one by one during the build-up
	/// sequence.
	/// </summary>
	public UISprite[]				arrowSprite_			= null;
	
	public UISprite					focusItemIconSprite_	= null;

	private bool					bDisableButton_;

	/// <summary>
	/// Outcome of the current attempt, read later by ProcessBuildUpStep7 and passed to the result
	/// popup.
	/// </summary>
	private bool					bSuccess_;
	/// <summary>
	/// The item being built up. It is kept so that OnCompletePurchased and the timed steps can use
	/// the same id.
	/// </summary>
	private int						itemId_;
	
	public bool						bShow_;
	
	// Use this for initialization
	void Awake () {
	
		bDisableButton_ = false;
		bSuccess_ = false;
		
		bShow_ = false;
		
		UIEventListener.Get(freeBuildUpButton_).onClick = null;
		UIEventListener.Get(freeBuildUpButton_).onClick += FreeBuildUpButton;
		
		UIEventListener.Get(soulBuildUpButton_).onClick = null;
		UIEventListener.Get(soulBuildUpButton_).onClick += SoulBuildUpButton;
		
		UIEventListener.Get(cashButton_).onClick = null;
		UIEventListener.Get(cashButton_).onClick += CashButton;
	}
	
	//システムの戻るボタンが動作した時の処理
	public void OnBackKey()
	{
		// The back key only closes whichever popup is open, checking the confirm popup first. It
		// never closes this screen itself.
		if(popupControl_.bShow_)
		{
			//ポップアップ表示を閉じる
			popupControl_.DismissUI();
		}
		else if(resultPopupControl_.bShow_)
		{
			//ポップアップ表示を閉じる
			resultPopupControl_.DismissUI();
		}
	}
	
	public void SetEnableUI(int itemId)
	{
		uiMainManager_.SetCurrentUI(gameObject);
		itemBuildUpTween_.Play(true);
		itemBuildUpBgTween_.Play(true);
		
		bShow_ = true;
		bDisableButton_ = false;
		bSuccess_ = false;
		
		itemId_ = itemId;
		
		//画面の初期表示
		HeroGlobal.Instance.ClearString();
		// Shows the current soul count with digit grouping and a Soul suffix.
		mySoulText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Soul",PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();
		
		titleText_.text				= HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_BUILD_UP_TITLE);
		noticeText_.text			= HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_BUILD_UP_NOTICE);
		
		int currentBuildUp = HeroGlobal.Instance.haveItemList_g[itemId];
		if(currentBuildUp==1)
		{
			itemBuildUpText_.text = string.Empty;
		}
		else
		{
			HeroGlobal.Instance.ClearString();
			itemBuildUpText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}",(currentBuildUp-1)).ToString();
		}
		
		buildUpResultText_.text = string.Empty;
		
		ItemInfo item = HeroGlobal.Instance.itemTable_g[itemId];
		HeroGlobal.Instance.ClearString();
		itemNameText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("[{0}]",item.name_).ToString();
		itemDescText_.text = item.desc_;
		
		haveItemIconSprite_.spriteName = item.iconName_;
		materialItemIconSprite_.spriteName = item.iconName_;
		
		freeBuildUpButtonText_.text	= HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_FREE_BUILD_UP);
		soulBuildUpButtonText_.text	= HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_SOUL_BUILD_UP);
		
		freeBuildUpDescText_.text	= HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_FREE_BUILD_UP_DESC);
		soulBuildUpDescText_.text	= HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_SOUL_BUILD_UP_DESC);
		
		HeroGlobal.Instance.ClearString();
		// The price uses the level minus one: a held value of 1 costs 300, and a value of 3 costs
		// 1200.
		soulBuildUpPriceText_.text	= HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} S", GetSoulBuildUpPrice(currentBuildUp-1).ToString("N0")).ToString();
	
		// All five arrows are reset to grey so each attempt animates from the start.
		for(int i=0;i<5;i++)
		{
			arrowSprite_[i].spriteName = "arrow_gr";
		}
		
		focusItemIconSprite_.gameObject.SetActive(false);
	}
	
	//魂がたりない時の押すと・・・
	public void CashButton(GameObject button)
	{
		if(bDisableButton_) {return;}
		
		bDisableButton_ = true;
		this.Invoke("EnableButton",0.3f);
		
		// This screen is hidden before billing opens. OnCompletePurchased reopens it for the saved
		// itemId_.
		DismissUI();
		uiMainManager_.billingUIManager_.SetEnableUI(this.gameObject);
	}
	
	//魂購入ポップアップを戻ってきたここで処理 
	//魂を増やして貰ったので、更新と同時にもう一度魂加工画面にいく 
	public void OnCompletePurchased()
	{
		SetEnableUI(itemId_);
		uiMainManager_.gameUIManager_.UpdateMyMoney();
	}
	
	//通常加工ボタンが押された時の処理
	public void FreeBuildUpButton(GameObject button)
	{
		if(bDisableButton_){return;}
		
		// No EnableButton is invoked here, so the buttons stay blocked until SetEnableUI or
		// OnCancelButton clears the flag.
		bDisableButton_ = true;
		
		//とりあえず成功するかどうかを先に判定しておく
		int currentBuildUp 	= HeroGlobal.Instance.haveItemList_g[itemId_];
		int successRate 	= GetSuccessBuildUpRate((currentBuildUp-1));
		// Random.Range with ints excludes 100, so result runs from 0 to 99. A rate of 50 succeeds
		// on 0 to 49, exactly half the time.
		int result 			= Random.Range(0,100);
		
		if(successRate>result)
		{
			//成功
			//にしてアイテムを消費して加工
			currentBuildUp ++;
			bSuccess_ = true;
			
			// The new level is saved before the animation plays, so closing early still keeps the
			// outcome.
			unitManager_.statusManager_.itemManager_.SetBuildUpItem(itemId_,currentBuildUp);
		}
		else
		{
			bSuccess_ = false;
		}
		
		// Steps are spaced 0.2 s apart, and the result appears at 2.0 s. DismissUI cancels any
		// step still pending.
		this.Invoke("ProcessBuildUpStep1",0.1f);
		this.Invoke("ProcessBuildUpStep2",0.3f);
		this.Invoke("ProcessBuildUpStep3",0.5f);
		this.Invoke("ProcessBuildUpStep4",0.7f);
		this.Invoke("ProcessBuildUpStep5",0.9f);
		this.Invoke("ProcessBuildUpStep6",1.1f);
		this.Invoke("ProcessBuildUpStep7",2.0f);
	}
	
	//魂で加工を行う場合の処理
	public void SoulBuildUpButton(GameObject button)
	{
		//魂の所持数を取得
		int mySoul = PlayerPrefs.GetInt("MySoul");
		
		//現在の加工を確認
		int currentBuildUp 	= HeroGlobal.Instance.haveItemList_g[itemId_];
		// Affordability is checked before the click guard, so with too few souls the press does
		// nothing and blocks nothing.
		int price 			= GetSoulBuildUpPrice((currentBuildUp-1));
		
		//もし価格に満たなければ抜ける
		if(price>mySoul)	{return;}
		
		if(bDisableButton_) {return;}
		
		bDisableButton_ = true;
		
		//ポップアップ表示
		HeroGlobal.Instance.ClearString();
		string popupText = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}{1}",price.ToString("N0"),HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_SOUL_BUILD_UP_CONFIRM)).ToString();
		
		// Confirm leads to OnSoulBuildUpConfirm. Cancel leads to OnCancelButton, which re-enables
		// the buttons.
		popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM_BUILD_UP_TITLE),popupText,this.gameObject,false,HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM),HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL),"OnSoulBuildUpConfirm","OnCancelButton");
	}
	
	//魂で加工を行う確認の時の処理
	public void OnSoulBuildUpConfirm()
	{
		// Paid attempts skip the roll and always succeed.
		bSuccess_ = true;

		//魂の所持数を取得
		int mySoul = PlayerPrefs.GetInt("MySoul");
		
		//現在の加工を確認
		int currentBuildUp 	= HeroGlobal.Instance.haveItemList_g[itemId_];
		// The price is recomputed from the stored level and subtracted without a clamp.
		// SoulBuildUpButton opened the popup only when the price was at most MySoul.
		int price 			= GetSoulBuildUpPrice((currentBuildUp-1));
		
		//魂から加工の値段を引く
		PlayerPrefs.SetInt("MySoul",(mySoul-price));
		
		HeroGlobal.Instance.ClearString();
		mySoulText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0} Soul",PlayerPrefs.GetInt("MySoul").ToString("N0")).ToString();
		uiMainManager_.gameUIManager_.UpdateMyMoney();
		
		
		//にしてアイテムを消費して加工
		currentBuildUp ++;
		unitManager_.statusManager_.itemManager_.SetBuildUpItem(itemId_,currentBuildUp);
		
		this.Invoke("ProcessBuildUpStep1",0.1f);
		this.Invoke("ProcessBuildUpStep2",0.3f);
		this.Invoke("ProcessBuildUpStep3",0.5f);
		this.Invoke("ProcessBuildUpStep4",0.7f);
		this.Invoke("ProcessBuildUpStep5",0.9f);
		this.Invoke("ProcessBuildUpStep6",1.1f);
		this.Invoke("ProcessBuildUpStep7",2.0f);
	}
	
	public void OnCancelButton()
	{
		bDisableButton_ = false;
	}
	
	//加工シーケンス１
	private void ProcessBuildUpStep1()
	{
		// The upgrade sound plays once, on the first arrow.
		arrowSprite_[0].spriteName = "arrow_ye";
		unitManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_ITEM_UPGRADE);
	}
	
	private void ProcessBuildUpStep2()
	{
		arrowSprite_[1].spriteName = "arrow_ye";
	}
	
	private void ProcessBuildUpStep3()
	{
		arrowSprite_[2].spriteName = "arrow_ye";
	}
	
	private void ProcessBuildUpStep4()
	{
		arrowSprite_[3].spriteName = "arrow_ye";
	}
	
	private void ProcessBuildUpStep5()
	{
		arrowSprite_[4].spriteName = "arrow_ye";
	}
	
	private void ProcessBuildUpStep6()
	{
		focusItemIconSprite_.gameObject.SetActive(true);
		materialItemIconSprite_.spriteName = "itemicon_b";
	}
	
	private void ProcessBuildUpStep7()
	{
		if(bSuccess_)
		{
			buildUpResultText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SUCCESS);
			buildUpResultText_.color = Color.green;
			
			//加工度をテキスト表示
			int currentBuildUp 	= HeroGlobal.Instance.haveItemList_g[itemId_];
			HeroGlobal.Instance.ClearString();
			// Re-reads the stored level, which the button handler has already raised. For example,
			// a stored 4 shows +3.
			itemBuildUpText_.text = HeroGlobal.Instance.stringBuilder_.AppendFormat("+{0}",(currentBuildUp-1)).ToString();
			
			unitManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_ITEM_UPGRADE_SUCCESS);
			// The achievement receives the new plus level, not the raw stored value.
			unitManager_.mainManager_.achievementManager_.SetType14((currentBuildUp-1));
			uiMainManager_.gameUIManager_.UpdateItemIcon();
		}
		else
		{
			buildUpResultText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_FAIL);
			buildUpResultText_.color = Color.red;
			
			unitManager_.mainManager_.PlaySound(HeroGameMainManager.SOUND_ITEM_UPGRADE_FAIL);
			
			// 加工失敗数追加及び実績割り当て 
			unitManager_.mainManager_.achievementManager_.SetType15();
		}
		
		// The result popup opens half a second after the result line, 2.5 s after the attempt
		// began.
		this.Invoke("ShowBuildUpResultPopup",0.5f);
	}
	
	//ポップアップで結果表示
	private void ShowBuildUpResultPopup()
	{
		resultPopupControl_.SetEnableUI(itemId_,bSuccess_);
	}
	
	//UIを戻す
	public void DismissUI()
	{
		bShow_ = false;
		
		// Cancelling every pending step stops a half-run sequence from changing the hidden screen
		// or opening the popup later.
		this.CancelInvoke("ProcessBuildUpStep1");
		this.CancelInvoke("ProcessBuildUpStep2");
		this.CancelInvoke("ProcessBuildUpStep3");
		this.CancelInvoke("ProcessBuildUpStep4");
		this.CancelInvoke("ProcessBuildUpStep5");
		this.CancelInvoke("ProcessBuildUpStep6");
		this.CancelInvoke("ProcessBuildUpStep7");
		this.CancelInvoke("ShowBuildUpResultPopup");
		
		uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
		itemBuildUpTween_.Play(false);
		itemBuildUpBgTween_.Play(false);
		
		// A pending GameClear flag is consumed here: it is reset to 0, and the ending screen opens
		// instead of the main BGM resuming.
		int gameClear = PlayerPrefs.GetInt("GameClear");
		if(gameClear==1)
		{
			//ゲームクリア後なら
			PlayerPrefs.SetInt("GameClear",0);
			
			//エンディング演出
			uiMainManager_.endingUIManager_.SetEnableUI();
		}
		
		else
		{
			unitManager_.mainManager_.PlayBgm(HeroGameMainManager.BGM_MAIN);
		}
	}
	
	//加工値段概要
	private int GetSoulBuildUpPrice(int currentBuildUp)
	{
		// Price by plus level. Any level above 10, or below 0, falls through to 15000.
		if(currentBuildUp==0)	return 300;
		if(currentBuildUp==1)	return 900;
		if(currentBuildUp==2)	return 1200;
		if(currentBuildUp==3)	return 2980;
		if(currentBuildUp==4)	return 4320;
		if(currentBuildUp==5)	return 6200;
		if(currentBuildUp==6)	return 7650;
		if(currentBuildUp==7)	return 9450;
		if(currentBuildUp==8)	return 11500;
		if(currentBuildUp==9)	return 15000;
		if(currentBuildUp==10)	return 15000;
		
		return 15000;
	}
	
	//基本加工成功率
	private int GetSuccessBuildUpRate(int currentBuildUp)
	{
		// Success chance in percent by plus level, falling from 50 at +0 to 5. Levels above 10 or
		// below 0 also get 5.
		if(currentBuildUp==0)	return 50;
		if(currentBuildUp==1)	return 45;
		if(currentBuildUp==2)	return 40;
		if(currentBuildUp==3)	return 30;
		if(currentBuildUp==4)	return 28;
		if(currentBuildUp==5)	return 25;
		if(currentBuildUp==6)	return 20;
		if(currentBuildUp==7)	return 15;
		if(currentBuildUp==8)	return 10;
		if(currentBuildUp==9)	return 5;
		if(currentBuildUp==10)	return 5;
		
		return 5;
	}
	
	//ボタンを押せるように
	private void EnableButton()
	{
		bDisableButton_ = false;
	}
}
