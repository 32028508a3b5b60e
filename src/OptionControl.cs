/*
 * Turns sound and music on or off, saves each as a 1 or 0 flag in PlayerPrefs, and hands over to
 * the language popup. SetEnableUI makes this the current UI, plays the open tween, and refreshes
 * the labels and switch sprites from the saved flags. All the buttons share one lock: any press
 * blocks further clicks until EnableButton clears it 0.3 s later through Invoke. Close and the
 * back key both go through DismissUI, which tweens out and gives the current UI back to the main
 * manager.
 */
using UnityEngine;

/// <summary>
/// Option screen opened from the main UI: sound and music switches saved as "OffSound" and
/// "OffMusic" (1 = off), and the language popup, which returns here when it closes.
/// </summary>
public class OptionControl : MonoBehaviour {

	public HeroGameUIMainManager	uiMainManager_			= null;
	public LanguageSelectUIManager	languageSelectUIManager_ = null;

	public UIPlayTween				optionTween_			= null;

	public GameObject				soundButton_			= null;
	public GameObject				musicButton_			= null;
	public GameObject				languageButton_			= null;
	public GameObject				closeButton_			= null;

	public UILabel					titleText_				= null;
	public UILabel					languageButtonText_		= null;
	public UILabel					closeButtonText_		= null;

	public UISprite					soundSprite_			= null;
	public UISprite					musicSprite_			= null;

	/// <summary>
	/// Every handler sets this and EnableButton clears it 0.3 s later, so a double tap runs only
	/// once.
	/// </summary>
	private bool					bDisableButton_;

	void Awake () {
		bDisableButton_ = false;

		// Clearing the delegate before adding leaves just this one handler, even if others were
		// attached earlier.
		UIEventListener.Get(soundButton_).onClick = null;
		UIEventListener.Get(soundButton_).onClick += SoundButton;

		UIEventListener.Get(musicButton_).onClick = null;
		UIEventListener.Get(musicButton_).onClick += MusicButton;

		UIEventListener.Get(languageButton_).onClick = null;
		UIEventListener.Get(languageButton_).onClick += LanguageButton;

		UIEventListener.Get(closeButton_).onClick = null;
		UIEventListener.Get(closeButton_).onClick += CloseButton;
	}

	public void SetEnableUI()
	{
		uiMainManager_.SetCurrentUI(gameObject);
		optionTween_.Play(true);

		// Reopening clears a lock that may still be held from the press that left this screen.
		bDisableButton_ = false;

		ResetText();
		UpdateSwitch();
	}

	// Called after a language change as well.
	public void ResetText()
	{
		titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_OPTION);
		languageButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_LANGUAGE);
		closeButtonText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CLOSE);
	}

	void UpdateSwitch()
	{
		// A key that was never saved reads 0, so both switches start out on.
		soundSprite_.spriteName = (PlayerPrefs.GetInt("OffSound") == 0) ? "sound_on" : "sound_off";
		musicSprite_.spriteName = (PlayerPrefs.GetInt("OffMusic") == 0) ? "music_on" : "music_off";
	}

	public void OnBackKey()
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);

		DismissUI();
	}

	void DismissUI()
	{
		optionTween_.Play(false);
		uiMainManager_.SetCurrentUI(uiMainManager_.gameObject);
	}

	public void SoundButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);

		// Flips 0 to 1 and 1 to 0; the saved volume then becomes 1.0 when on and 0.0 when off.
		int offSound = (PlayerPrefs.GetInt("OffSound") == 0) ? 1 : 0;
		PlayerPrefs.SetInt("OffSound", offSound);
		// The same volume value the title and game scenes derive from the flag at start.
		PlayerPrefs.SetFloat("Sound", 1.0f - offSound);
		UpdateSwitch();
	}

	public void MusicButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);

		HeroGameMainManager mainManager = uiMainManager_.mainManager_;
		if(PlayerPrefs.GetInt("OffMusic") == 0)
		{
			PlayerPrefs.SetInt("OffMusic", 1);
			mainManager.StopBgm();
		}
		else
		{
			// PlayBgm reads the flag, so it is cleared first.
			PlayerPrefs.SetInt("OffMusic", 0);
			// Turning music back on always starts BGM_MAIN.
			mainManager.PlayBgm(HeroGameMainManager.BGM_MAIN);
		}
		UpdateSwitch();
	}

	public void LanguageButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);

		// Only the tween closes here; unlike DismissUI, this does not give the current UI back to
		// the main manager.
		optionTween_.Play(false);
		languageSelectUIManager_.SetEnableUI();
	}

	public void CloseButton(GameObject button)
	{
		if(bDisableButton_) { return; }
		bDisableButton_ = true;
		Invoke("EnableButton", 0.3f);

		DismissUI();
	}

	void EnableButton()
	{
		bDisableButton_ = false;
	}
}
