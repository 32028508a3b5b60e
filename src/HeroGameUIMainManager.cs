/*
 * Top-level UI hub that holds the screen managers, sends the back key to whichever object
 * currently has focus, and shows the shared popup for exit, game over, drops and free souls. Popup
 * results come back to this object by method name. Achievement notices wait in a list and show one
 * at a time, two seconds each.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroGameUIMainManager : MonoBehaviour {

	public HeroGameMainManager mainManager_;
	public HeroGameUIManager gameUIManager_;
	public AdventureUIManager adventureUIManager_;
	public ItemEquipUIManager itemEquipUIManager_;
	public ShopUIManager shopUIManager_;
    public AchievementUIManager achievementUIManager_;
    public OpeningUIManager openingUIManager_;
    public GameOverUIManager gameOverUIManager_;
	public BillingUIManager billingUIManager_;
    public EndingUIManager endingUIManager_;

	public FadeControl fadeControl_;
	public PopupControl popupControl_;
	public OptionControl optionControl_;
	
	public GameObject focusUIManager_;

	public UIPlayTween achievementPopupTween_;
	public UILabel achievementMsg_;
	
	public List<string> achievementMsgList_	= new List<string>();
	private bool bShowAchievementMsg_;

	private bool bUIEnabled_;

	void Start () 
	{
		bUIEnabled_	= false;
		fadeControl_.FadeIn ();
		// Back-key handling stays off for the first second, while the fade-in plays.
		Invoke ("EnableUI", 1.0f);
		// Focus defaults to this object, so until SetCurrentUI is called the back key reaches this
		// class's OnBackKey.
		focusUIManager_	= gameObject;
		
		achievementMsgList_.Clear ();
		bShowAchievementMsg_	= false;
	}

	void Update () 
	{
		if(bUIEnabled_ && Input.GetKeyDown(KeyCode.Escape) && focusUIManager_)
		{
			// SendMessage calls OnBackKey on the scripts of the focused object, so that object
			// needs such a method.
			focusUIManager_.SendMessage("OnBackKey");
		}
	}

	public void SetCurrentUI(GameObject focusUI)
	{
		focusUIManager_	= focusUI;
	}

	public void ResetText()
	{
		adventureUIManager_.prevAdventureId_	= 0;
		gameUIManager_.ResetText ();
		adventureUIManager_.ResetText ();
		itemEquipUIManager_.ResetText ();
		optionControl_.ResetText ();
	}

	public void OnBackKey()
	{
		// A back press while a popup is open closes it instead of opening the exit question on
		// top.
		if (popupControl_.bShow_) {
			popupControl_.DismissUI();
		}
		else {
			popupControl_.SetShowPopup (HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GAME_EXIT), 
			                            HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GAME_EXIT_CONFIRM), 
			                            this.gameObject, false, 
			                            HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), 
			                            HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), 
			                            "OnConfirmButton", "OnCancelButton");
		}
	}


	public void ShowComplteAchievementTitle(string msg)
	{
		achievementMsgList_.Add (msg);
		// If a notice is already showing, the new one waits in the list until
		// DisableAchievementTitle picks it up.
		if (!bShowAchievementMsg_) {
			ShowAchievementMsg ();
		}
	}

	void ShowAchievementMsg()
	{
		bShowAchievementMsg_= true;
		achievementPopupTween_.Play (true);
		// Index 0 is the oldest message, so notices show in arrival order; three added at once
		// appear at 0, 2.5 and 5 seconds.
		achievementMsg_.text = achievementMsgList_ [0];
		achievementMsgList_.RemoveAt (0);
		Invoke("DisableAchievementTitle", 2.0f);
	}

	void DisableAchievementTitle()
	{
		bShowAchievementMsg_	= false;
		achievementPopupTween_.Play (false);
		if (achievementMsgList_.Count > 0) {
			// A 0.5-second gap lets the hide tween play before the next message; the flag stays
			// set through it, so a message that arrives meanwhile waits in the list.
			bShowAchievementMsg_	= true;
			Invoke("ShowAchievementMsg", 0.5f);
		}
	}

	public void ShowGameOverPopup()
	{
		popupControl_.SetShowPopup (HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GAME_OVER), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GAME_OVER_CONFIRM), this.gameObject, true, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnGameOverConfirm", "OnCancelButton");
	}
	
	public void OnGameOverConfirm()
	{
		// The UI info and the enemies are cleared before NewStartGame, and the main BGM starts
		// last.
		mainManager_.uiMainManager_.gameUIManager_.ResetGameInfo();
		mainManager_.unitManager_.ClearAllEnemy ();
		mainManager_.unitManager_.NewStartGame();
		mainManager_.PlayBgm (HeroGameMainManager.BGM_MAIN);
	}

	public void ShowDropItemPopup(string msg)
	{
		popupControl_.SetShowPopup (HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_ITEM), msg, this.gameObject, true, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnDropItemConfirm", "OnCancelButton");
	}

	public void ShowTapjoyPopup()
	{
		popupControl_.SetShowPopup (HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GET_FREE_SOUL), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_FREE_GET_SOUL_DELAY_MENT), this.gameObject, true, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnTapjoyConfirm", "OnCancelButton");
	}

	public void OnDropItemConfirm()
	{

	}

	public void OnTapjoyConfirm()
	{
		
	}

	public void OnConfirmButton()
	{
		// Runs from the exit popup's confirm button; Application.Quit does nothing in the editor.
		Application.Quit ();
	}

	/// <summary>
	/// Given as the cancel callback of every popup here; it does nothing.
	/// </summary>
	public void OnCancelButton()
	{
	}

	void EnableUI()
	{
		bUIEnabled_	= true;
	}
}
