/*
 * Runs the Google Play Games screen. SetEnableUI shows it, submits the saved "MyScore" to the
 * "leaderboard_score" board when already connected, and sets the login button label from the
 * connection state. The score button opens that leaderboard, or shows a login notice popup when
 * not connected. The login button toggles the connection, stores the choice under
 * "GooglePlayLogin" and flips its label at once, before the connect or disconnect outcome is
 * known. Every action locks the buttons for 0.3 seconds.
 */
using UnityEngine;

public class RankUIManager : MonoBehaviour 
{
	public HeroGameUIMainManager	uiMainManager_;
	public PopupControl				popupControl_;

	public GameObject				backButton_;
	public GameObject				scoreRankButton_;
	public GameObject				loginButton_;
	
	public UIPlayTween				uiTween_;
	public UIPlayTween				uiBgTween_;

	public UILabel					titleText_;
	public UILabel					scoreRankButtonText_;
	public UILabel					loginButtonText_;
		
	private bool					bDisableButton_;
	
	void Awake()
	{
		bDisableButton_ = false;
		
		UIEventListener.Get(backButton_).onClick = null;
		UIEventListener.Get(backButton_).onClick += BackButton;
		
		UIEventListener.Get(scoreRankButton_).onClick = null;
		UIEventListener.Get(scoreRankButton_).onClick += ScoreRnakButton;
		
		UIEventListener.Get(loginButton_).onClick = null;
		UIEventListener.Get(loginButton_).onClick += LoginButton;
	}
	
	public void OnBackKey()
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		Invoke("EnableButton", 0.3f);
		
		DismissUI();
	}
	
	public void SetEnableUI()
	{
		uiMainManager_.SetCurrentUI(gameObject);
		
		uiTween_.Play(true);
		uiBgTween_.Play(true);
		
		bDisableButton_ = false;
        
		titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GOOGLE_PLAY_GAME);
		scoreRankButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SCORE_RANK);
		
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			// GetInt returns 0 when no score was saved, so a player without one submits 0.
			int score = PlayerPrefs.GetInt("MyScore");	
			
			// The score is submitted every time the screen opens while connected.
			SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_score", score);
			
			// The login button label shows the connection state: the logout label when connected,
			// the login label otherwise.
			loginButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GOOGLE_PLAY_LOGOUT_BUTTON);
		}
		else
		{
			loginButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GOOGLE_PLAY_LOGIN_BUTTON);
		}
	}
	
	void DismissUI()
	{
		uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
		uiTween_.Play(false);
		uiBgTween_.Play(false);
	}
	
	public void BackButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		Invoke("EnableButton", 0.3f);
		
		DismissUI();
	}
	
	public void ScoreRnakButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		Invoke("EnableButton", 0.3f);
		
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById("leaderboard_score");
		}
		else
		{
			// The popup receives this object and the names of the two handlers below, so those
			// methods must keep these names.
			popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GOOGLE_PLAY_GAME), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GOOGLE_PLAY_LOGIN_NOTICE), this.gameObject,
					true, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnConfirmButton", "OnCancelButton");
		}
	}
	
	public void LoginButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		Invoke("EnableButton", 0.3f);
		
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			// The stored flag is written before disconnect is called, so the saved choice is set
			// even if disconnecting does not complete.
			PlayerPrefs.SetInt("GooglePlayLogin", 0);
			loginButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GOOGLE_PLAY_LOGIN_BUTTON);
			SA_Singleton<GooglePlayConnection>.instance.disconnect();
		}
		else
		{
			PlayerPrefs.SetInt("GooglePlayLogin", 1);
			// The label switches to logout as soon as connect is requested, without waiting for
			// the connection state to change.
			loginButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GOOGLE_PLAY_LOGOUT_BUTTON);
			SA_Singleton<GooglePlayConnection>.instance.connect();
		}
	}
	
	/// <summary>
	/// Confirming or cancelling the login notice runs no code in this class.
	/// </summary>
	public void OnConfirmButton()
	{
	}
	
	public void OnCancelButton()
	{
	}

	void EnableButton()
	{
		bDisableButton_ = false;
	}
}
