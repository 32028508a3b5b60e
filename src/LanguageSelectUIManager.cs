/*
 * Shows a language popup with twelve buttons. A pick saves a 1-based index under the PlayerPrefs
 * key "Lanuage", has the main manager reload its table, and closes. Every exit (back button, back
 * key or a pick) goes through DismissUI, which reverses both tweens, hands the current UI back to
 * the main UI manager and reopens the option screen. A 0.3-second tap lock guards against repeated
 * taps.
 */
using UnityEngine;

public class LanguageSelectUIManager : MonoBehaviour
{
	public HeroGameMainManager mainManager_;
	public OptionControl optionControl_;

	public UIPlayTween popupTween_;
	public UIPlayTween backBlockFullTween_;

	public UILabel	titleText_;
	
	public GameObject backButton_;
	
	public GameObject[] nationButton_;
	
	/// <summary>
	/// Tap lock, cleared by EnableButton through Invoke and also reset by SetEnableUI.
	/// </summary>
	public bool	bDisableButton_ = false;

	// Use this for initialization
	void Awake()
	{
		bDisableButton_ = false;
		
		// Clearing onClick first leaves one handler per button. Button entries 0 to 11 map to
		// OnNation1Button through OnNation12Button.
		UIEventListener.Get(backButton_).onClick = null;
		UIEventListener.Get(backButton_).onClick += OnBackButton;

		UIEventListener.Get(nationButton_[0]).onClick = null;
		UIEventListener.Get(nationButton_[0]).onClick += OnNation1Button;
		
		UIEventListener.Get(nationButton_[1]).onClick = null;
		UIEventListener.Get(nationButton_[1]).onClick += OnNation2Button;
		
		UIEventListener.Get(nationButton_[2]).onClick = null;
		UIEventListener.Get(nationButton_[2]).onClick += OnNation3Button;
		
		UIEventListener.Get(nationButton_[3]).onClick = null;
		UIEventListener.Get(nationButton_[3]).onClick += OnNation4Button;
		
		UIEventListener.Get(nationButton_[4]).onClick = null;
		UIEventListener.Get(nationButton_[4]).onClick += OnNation5Button;
		
		UIEventListener.Get(nationButton_[5]).onClick = null;
		UIEventListener.Get(nationButton_[5]).onClick += OnNation6Button;
		
		UIEventListener.Get(nationButton_[6]).onClick = null;
		UIEventListener.Get(nationButton_[6]).onClick += OnNation7Button;
		
		UIEventListener.Get(nationButton_[7]).onClick = null;
		UIEventListener.Get(nationButton_[7]).onClick += OnNation8Button;
		
		UIEventListener.Get(nationButton_[8]).onClick = null;
		UIEventListener.Get(nationButton_[8]).onClick += OnNation9Button;
		
		UIEventListener.Get(nationButton_[9]).onClick = null;
		UIEventListener.Get(nationButton_[9]).onClick += OnNation10Button;
		
		UIEventListener.Get(nationButton_[10]).onClick = null;
		UIEventListener.Get(nationButton_[10]).onClick += OnNation11Button;
		
		UIEventListener.Get(nationButton_[11]).onClick = null;
		UIEventListener.Get(nationButton_[11]).onClick += OnNation12Button;
	}
	
	public void SetEnableUI()
	{
		// Clears any leftover lock so the first tap after opening is accepted.
		bDisableButton_ = false;
		popupTween_.Play(true);
		backBlockFullTween_.Play(true);

		mainManager_.uiMainManager_.SetCurrentUI(gameObject);
		
		titleText_.text = HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_LANGUAGE);
	}
	
	public void OnBackKey()
	{
		if(bDisableButton_ == true)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton",0.3f);
		
		DismissUI();
	}
	
	/// <summary>
	/// Index 1 to 12, one per button. It is saved before ReloadTable so that the reload can read
	/// the new choice.
	/// </summary>
	void SetNationSelect(int nationIndex)
	{
		if(bDisableButton_ == true)
		{
			return;
		}
		
		bDisableButton_ = true;
		Invoke("EnableButton",0.3f);

		PlayerPrefs.SetInt("Lanuage", nationIndex);
		mainManager_.ReloadTable();
		DismissUI();
	}
	
	public void OnNation1Button(GameObject button)
	{
		SetNationSelect(1);
	}
	
	public void OnNation2Button(GameObject button)
	{
		SetNationSelect(2);
	}
	public void OnNation3Button(GameObject button)
	{
		SetNationSelect(3);
	}
	public void OnNation4Button(GameObject button)
	{
		SetNationSelect(4);
	}
	public void OnNation5Button(GameObject button)
	{
		SetNationSelect(5);
	}
	public void OnNation6Button(GameObject button)
	{
		SetNationSelect(6);
	}
	public void OnNation7Button(GameObject button)
	{
		SetNationSelect(7);
	}
	public void OnNation8Button(GameObject button)
	{
		SetNationSelect(8);
	}
	public void OnNation9Button(GameObject button)
	{
		SetNationSelect(9);
	}
	public void OnNation10Button(GameObject button)
	{
		SetNationSelect(10);
	}
	public void OnNation11Button(GameObject button)
	{
		SetNationSelect(11);
	}
	public void OnNation12Button(GameObject button)
	{
		SetNationSelect(12);
	}

	public void OnBackButton(GameObject button)
	{
		if(bDisableButton_ == true)
		{
			return;
		}
		bDisableButton_ = true;
		Invoke("EnableButton",0.3f);

		DismissUI();
	}

	/// <summary>
	/// Reopens the option screen after closing, so this popup always returns there.
	/// </summary>
	public void DismissUI()
	{
		popupTween_.Play(false);
		backBlockFullTween_.Play(false);

		mainManager_.uiMainManager_.SetCurrentUI(mainManager_.uiMainManager_.gameObject);

		optionControl_.SetEnableUI();
	}
	
	void EnableButton()
	{
		bDisableButton_ = false;
	}
}
