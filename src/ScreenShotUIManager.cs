/*
 * Runs the sharing screen. Opening it reports an achievement step through SetType8 and shows
 * localized text. Each share button posts the localized share message through SocialManager,
 * closes the screen and then calls GetSoulReward. The Facebook and Twitter posts add a fixed
 * second line to the message. GetSoulReward adds 50 to the saved "MySoul" total at most once per
 * stored day value for each service. Buttons lock for 0.5 seconds after a press.
 */
using UnityEngine;
using System;

public class ScreenShotUIManager : MonoBehaviour 
{
	/// <summary>
	/// Soul added to "MySoul" for each rewarded share.
	/// </summary>
	public const int					REWARD_SOUL = 50;
	
	public HeroGameUIMainManager		uiMainManager_;
	public SocialManager				socialManager_;
	
	public GameObject					backButton_;
	public GameObject					faceBookButton_;
	public GameObject					twitterButton_;
	public GameObject					instargramButton_;

	public UIPlayTween					uiTween_;
	public UIPlayTween					uiBgTween_;

	public UILabel						titleText_;
	public UILabel						msgText_;
		
	private bool						bDisableButton_;
	
	/// <summary>
	/// Type codes for GetSoulReward that pick which PlayerPrefs day key is read and written.
	/// </summary>
	public const int					FACEBOOK = 0;
	public const int					TWITTER = 1;
	public const int					INSTAGRAM = 2;
	
	void Awake()
	{
		bDisableButton_ = false;
		
		UIEventListener.Get(backButton_).onClick = null;
		UIEventListener.Get(backButton_).onClick += BackButton;
		
		UIEventListener.Get(faceBookButton_).onClick = null;
		UIEventListener.Get(faceBookButton_).onClick += FaceBookButton;
		
		UIEventListener.Get(twitterButton_).onClick = null;
		UIEventListener.Get(twitterButton_).onClick += TwitterButton;
		
		UIEventListener.Get(instargramButton_).onClick = null;
		UIEventListener.Get(instargramButton_).onClick += InstargramButton;
	}
	
	public void OnBackKey()
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		Invoke("EnableButton", 0.5f);
		
		DismissUI();
	}
	
	public void SetEnableUI()
	{
		uiMainManager_.SetCurrentUI(gameObject);
		
		uiTween_.Play(true);
		uiBgTween_.Play(true);
		
		bDisableButton_ = false;
        
		// The achievement step is reported every time the screen opens, whether or not anything is
		// shared.
		uiMainManager_.mainManager_.achievementManager_.SetType8();
		
		
		titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SHARE_SNS);
		msgText_.textEx = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SHARE_SNS_DESC);
		
		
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
		
		Invoke("EnableButton", 0.5f);
		
		DismissUI();
	}
	
	public void FaceBookButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		Invoke("EnableButton", 0.5f);
		
		HeroGlobal.Instance.ClearString();
		string message = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}\n https://play.google.com/store/apps/details?id=com.Elrorel.HeroWakeUp", HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SNS_MENT_1)).ToString();
		// The reward below is granted right after this call and does not depend on any result from
		// the post.
		socialManager_.PostFBMessage(message);
		
		DismissUI();
		
		GetSoulReward(FACEBOOK);
	}
	
	public void TwitterButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		Invoke("EnableButton", 0.5f);
		
		HeroGlobal.Instance.ClearString();
		string message = HeroGlobal.Instance.stringBuilder_.AppendFormat("{0}\n https://play.google.com/store/apps/details?id=com.Elrorel.HeroWakeUp", HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SNS_MENT_1)).ToString();
		socialManager_.PostTwitterImage(message);
		
		DismissUI();
		GetSoulReward(TWITTER);
	}
	
	public void InstargramButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		
		Invoke("EnableButton", 0.5f);
		
		socialManager_.PostInstagram(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_SNS_MENT_1));
		
		DismissUI();
		GetSoulReward(INSTAGRAM);
	}
	
	/// <summary>
	/// Example: "CurrentDay" holds "3" and "ScreenShotTwitterDay" holds 2. Twitter day 3 is stored
	/// and "MySoul" goes from 100 to 150. A second Twitter share with day 3 still stored gives
	/// nothing.
	/// </summary>
	void GetSoulReward(int type)
	{
		int currentDay = 1;
		string currentDayText = PlayerPrefs.GetString("CurrentDay");
	
		// A missing or empty "CurrentDay" counts as day 1. Text that is not a number makes
		// Convert.ToInt32 throw a FormatException.
		if(currentDayText.Length > 0)
		{
			currentDay = Convert.ToInt32(currentDayText);
		}
		
		int screenShotDay = 0;
		
		if(type == FACEBOOK)
		{
			screenShotDay = PlayerPrefs.GetInt("ScreenShotFaceBookDay");
		}
		else if(type == TWITTER)
		{
			screenShotDay = PlayerPrefs.GetInt("ScreenShotTwitterDay");
		}
		else if(type == INSTAGRAM)
		{
			screenShotDay = PlayerPrefs.GetInt("ScreenShotInstargramDay");
		}
		
		if(currentDay != screenShotDay)
		{
			if(type == FACEBOOK)
			{
				PlayerPrefs.SetInt("ScreenShotFaceBookDay", currentDay);
			}
			else if(type == TWITTER)
			{
				PlayerPrefs.SetInt("ScreenShotTwitterDay", currentDay);
			}
			else if(type == INSTAGRAM)
			{
				PlayerPrefs.SetInt("ScreenShotInstargramDay", currentDay);
			}
			
			int mySoul = PlayerPrefs.GetInt("MySoul");
			mySoul += REWARD_SOUL;
			
			PlayerPrefs.SetInt("MySoul", mySoul);
			// The money display is refreshed after the new total is saved, so it reads the updated
			// value.
			uiMainManager_.gameUIManager_.UpdateMyMoney();
		}
	}

	/// <summary>
	/// Called only by name through Invoke, half a second after a button press.
	/// </summary>
	void EnableButton()
	{
		bDisableButton_ = false;
	}
}
