/*
 * Shows a tappable treasure box while a Unity Ads video is ready, and a tap asks in a popup
 * whether to watch it. A finished video grants souls or a potion in PlayerPrefs and plays a reward
 * tween, then the box hides. The box also hides after ten seconds without a tap, on cancel, and on
 * any result other than "Finished".
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class TreasureBoxControl : MonoBehaviour {

	public const int REWARD_SOUL		= 100;
	public const int AD_REWARD_SOUL		= 20;

	// main manager.
	public HeroGameMainManager mainManager_;

	public HeroGameUIManager gameUIManager_;

    public AdventureResultUIManager itemGetUIManager_;

	public PopupControl popupControl_;

	public GameObject touchObj_;

	public UISprite boxCloseSprite_;
	public UISprite boxOpenSprite_;

	public UISprite potionSprite_;
	
	public UILabel rewardText_;
	
	public UIPlayTween potionTween_;
	public UIPlayTween soulTween_;

	public bool bShow_;
	private bool bDisableButton_;

	void Awake()
	{
		bDisableButton_	= false;
		UIEventListener.Get (touchObj_).onClick = null;
		UIEventListener.Get (touchObj_).onClick += TouchButton;
		
		boxCloseSprite_.gameObject.SetActive(false);
		boxOpenSprite_.gameObject.SetActive(false);

		potionTween_.gameObject.SetActive(false);
		soulTween_.gameObject.SetActive(false);
	}
	
	public void ShowTreasureBox()
	{
		if (Advertisement.isReady()) 
		{
			bShow_ = true;
			boxCloseSprite_.gameObject.SetActive(true);
			boxOpenSprite_.gameObject.SetActive(false);
			// Auto-hide after 10 seconds, unless TouchButton cancels it.
			Invoke("DismissUI", 10f);
		}
	}
	
	public void TouchButton(GameObject button)
	{
		if (!bShow_) return;
		
		if (bDisableButton_)
			return;
		
		// The 0.3-second lock drops repeated taps, and CancelInvoke keeps the box up while the
		// popup is open.
		bDisableButton_	= true;
		CancelInvoke("DismissUI");
		Invoke("EnableButton", 0.3f);
		mainManager_.PlaySound(HeroGameMainManager.SOUND_SELECT);
		boxCloseSprite_.gameObject.SetActive(false);
		boxOpenSprite_.gameObject.SetActive(true);
		popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_TREASURE_BOX), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_TREASURE_BOX_MENT), this.gameObject, false, HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnAdsConfirm", "OnCancelButton");
	}

	public void OnAdsConfirm()
	{
		// Cleared before the ad so that taps during or after it are ignored.
		bShow_ = false;
		if (Advertisement.isReady())
		{
			ShowOptions options = new ShowOptions ();
			options.pause = false;
			// The callback receives the ShowResult, which AdsBoxEnd compares by its name.
			options.resultCallback = result => { AdsBoxEnd(result.ToString());};
			Advertisement.Show(null, options);
		}
		else
		{
			// No ad to play: the box goes away without a reward.
			DismissUI();
		}
	}

	void AdsBoxEnd(string result)
	{
		if (result == "Finished")
		{
			// Range(0, 100) yields 0 to 99, so values below 10 give a 10% chance of REWARD_SOUL,
			// and the other 90% go to the potion branch.
			int rand	= Random.Range(0, 100);
			if(rand	< 10)
			{
				int soul	= PlayerPrefs.GetInt("MySoul");
				soul		+= REWARD_SOUL;
				PlayerPrefs.SetInt("MySoul", soul);
				rewardText_.text	= REWARD_SOUL.ToString();
				// The half-second delay plus the 1.5-second wait in the tween method hide the box
				// 2 seconds after the ad ends.
				Invoke("ShowSoulGetTween", 0.5f);
			}
			else
			{
				int potionCnt	= PlayerPrefs.GetInt("PotionCnt");
				// At the potion cap, the smaller soul reward is given instead of a potion.
				if(potionCnt	== ShopUIManager.MAX_POTION_CNT)
				{
					int soul	= PlayerPrefs.GetInt("MySoul");
					soul		+= AD_REWARD_SOUL;
					PlayerPrefs.SetInt("MySoul", soul);
					rewardText_.text	= AD_REWARD_SOUL.ToString();
					Invoke("ShowSoulGetTween", 0.5f);
				}
				else
				{
					potionCnt++;
					// A count already above the cap is pulled back to MAX_POTION_CNT here.
					if(potionCnt	>= ShopUIManager.MAX_POTION_CNT)
						potionCnt	= ShopUIManager.MAX_POTION_CNT;
					PlayerPrefs.SetInt("PotionCnt", potionCnt);
					Invoke("ShowPotionGetTween", 0.5f);
				}
			}
		}
		else
		{
			DismissUI();
		}
	}

	void ShowPotionGetTween()
	{
		potionTween_.Play(true);
		Invoke("DismissUI", 1.5f);
	}

	void ShowSoulGetTween()
	{
		// The money label is refreshed with the added souls before the tween plays.
		gameUIManager_.UpdateMyMoney();
		soulTween_.Play(true);
		Invoke("DismissUI", 1.5f);
	}

	void DismissUI()
	{
		bShow_ = false;
		boxCloseSprite_.gameObject.SetActive(false);
		boxOpenSprite_.gameObject.SetActive(false);
		
		potionTween_.gameObject.SetActive(false);
		soulTween_.gameObject.SetActive(false);
	}

	/// <summary>
	/// Same hiding as DismissUI; the auto-hide was already cancelled when the box was tapped.
	/// </summary>
	public void OnCancelButton()
	{
		bShow_ = false;
		boxCloseSprite_.gameObject.SetActive(false);
		boxOpenSprite_.gameObject.SetActive(false);
		
		potionTween_.gameObject.SetActive(false);
		soulTween_.gameObject.SetActive(false);
	}
	
	void EnableButton()
	{
		bDisableButton_	= false;
	}
}
