/*
 * Central game object that owns the audio source and a play timer, seeds first-run values in
 * PlayerPrefs, and starts a new or continued game through the unit manager. A coroutine fetches
 * the current time from a web service and saves it to PlayerPrefs. It shows the social "new" icon
 * when the day part has changed since the last save, and restarts the play-time counter. Music and
 * effects play from clip arrays indexed by the BGM_ and SOUND_ constants, each gated by its own
 * on/off preference.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;
using System.Collections.Generic;

public class HeroGameMainManager : MonoBehaviour {
    public const int CNT_OFFSET = 1000000;

    // 사운드
    public const int BGM_MAIN = 0;
    public const int BGM_ADVENTURE = 1;
	public const int BGM_GAME_OVER	= 2;
    public const int BGM_OPENING = 3;
    public const int BGM_BOSS = 4; 

    public const int SOUND_ADVENTURE_END = 0;
    public const int SOUND_LEVEL_UP = 1;
	public const int SOUND_MISS		= 2;
	public const int SOUND_SELECT	= 3;
	public const int SOUND_GOLD_GET	= 4;
	public const int SOUND_FEVER	= 5;
	public const int SOUND_ADVENTURE_HIT	= 6;
	public const int SOUND_FIELD_HIT		= 7;
	public const int SOUND_EQUIP_ITEM		= 8;
	public const int SOUND_STATUS_UP		= 9;
	public const int SOUND_QUEST_TOUCH		= 10;
	public const int SOUND_QUEST_CLEAR		= 11;
	public const int SOUND_HEART_APPEAR		= 12;
	public const int SOUND_ITEM_UPGRADE		= 13;
	public const int SOUND_ITEM_UPGRADE_SUCCESS		= 14;
	public const int SOUND_ITEM_UPGRADE_FAIL		= 15;
	public const int SOUND_SAM_APPEAR		= 16;
	public const int SOUND_WING			= 17;

	public ResourceManager resourceManager_;
	public HeroUnitManager unitManager_;
    public AchievementManager achievementManager_;
    public SocialManager socialManager_;
	public HeroGameUIMainManager uiMainManager_;
	public GameTableLoader tableLoader_;
	public AudioClip[] heroBgms_;
	public AudioClip[] heroSounds_;
	public Texture2D shareTexture_;

	public StringBuilder stringBuilder_ = new StringBuilder ();

	public AudioSource audio_;
	public bool bStart_;

	/// <summary>
	/// Checked in FixedUpdate; playTime_ counts its completed intervals and is zeroed each time
	/// GetCurrentTime finishes.
	/// </summary>
	public SimpleTimer playTimer_;
	private float playTimeInterval_;
	public int playTime_;

	void Awake()
	{
		audio_	= GetComponent<AudioSource>();
		
		playTimer_	= gameObject.AddComponent<SimpleTimer>();
		
		BillingManager.init();
		
		// GetInt returns 0 for a missing key, so 0 is treated as unset and seeded to 1.
		int npcStage	= PlayerPrefs.GetInt("NewNpc");
		if(npcStage	== 0)
		{
			npcStage	= 1;
			PlayerPrefs.SetInt("NewNpc", npcStage);
		}
		
		int maxNpcStage	= PlayerPrefs.GetInt("MaxNpc");
		if(maxNpcStage	== 0)
		{
			maxNpcStage	= 1;
			PlayerPrefs.SetInt("MaxNpc", maxNpcStage);
		}
		
		// Item1 is written as 1 on every launch, not only the first.
		PlayerPrefs.SetInt("Item1", 1);
		
		bStart_	= false;
	}

	void FixedUpdate()
	{
		// Fever doubles the interval, so playTime_ grows half as fast: 10 seconds of fever add 5,
		// not 10.
		if(unitManager_.bFeverTime_)
		{
			playTimeInterval_	= 2.0f;
		}
		else
		{
			playTimeInterval_	= 1.0f;
		}
		
		if(playTimer_.GetCurrentTime() >= playTimeInterval_)
		{
			playTimer_.Start();
			playTime_++;
		}
	}
	
	void Start()
	{
		int firstGame	= PlayerPrefs.GetInt("FirstGame");
		// The starting 200 souls and one potion are given only while FirstGame is still unset.
		if(firstGame	== 0)
		{
			PlayerPrefs.SetInt("FirstGame", 1);
			PlayerPrefs.SetInt("MySoul", 200);
			PlayerPrefs.SetInt("PotionCnt", 1);
		}
		
		// CompleteGame stays 0 until this branch sets it, so only the first run calls NewStartGame
		// and later runs continue.
		int complete	= PlayerPrefs.GetInt("CompleteGame");
		if(complete	== 0)
		{
			PlayerPrefs.SetInt("CompleteGame", 1);
			unitManager_.NewStartGame();
		}
		else
		{
			unitManager_.ContinueGame();
		}

		// The float Sound value mirrors the OffSound switch: 1 when sound is on, 0 when it is off.
		if (PlayerPrefs.GetInt ("OffSound") == 0) {
			PlayerPrefs.SetFloat("Sound", 1.0f);
		}
		else {
			PlayerPrefs.SetFloat("Sound", 0.0f);
		}
	}

	// 서버에서 현재 시간을 읽어온다.
	public void SetCurrentTime()
	{
		StartCoroutine(GetCurrentTime());
	}

	IEnumerator GetCurrentTime()
	{
		int oldDay			= 0;
		int oldHour			= 0;
		int oldMin			= 0;
		int oldSeconds		= 0;
		int newDay			= 0;
		int newHour			= 0;
		int newMin			= 0;
		int newSeconds		= 0;

		// The previously saved values are read before the request so the day can be compared once
		// it returns.
		string temp	= PlayerPrefs.GetString("CurrentDay");
		if(temp.Length > 0)
		{
			oldDay		= Convert.ToInt32(temp);
		}
		
		temp		= PlayerPrefs.GetString("CurrentHour");
		if(temp.Length > 0)
		{
			oldHour	= Convert.ToInt32(temp);
		}
		
		temp		= PlayerPrefs.GetString("CurrentMin");
		if(temp.Length > 0)
		{
			oldMin	= Convert.ToInt32(temp);
		}

		temp		= PlayerPrefs.GetString("CurrentSeconds");
		if(temp.Length > 0)
		{
			oldSeconds	= Convert.ToInt32(temp);
		}

		WWW www		= new WWW("http://203.0.113.10/warrior/GetNowTime.php");
		yield return www;
		string		strData = www.text;
		// Two-character fields are read at fixed offsets 8, 11, 14 and 17. A failed or short
		// answer stores nothing, so the saved time stands and the checks below still run.
		if(string.IsNullOrEmpty(www.error) && strData.Length >= 19)
		{
			string strParse	= strData.Substring(8, 2);
		
			PlayerPrefs.SetString("CurrentDay", strParse);
		
			strParse		= strData.Substring(11, 2);
			PlayerPrefs.SetString("CurrentHour", strParse);
		
			strParse		= strData.Substring(14, 2);
			PlayerPrefs.SetString("CurrentMin", strParse);
		
			strParse		= strData.Substring(17, 2);
			PlayerPrefs.SetString("CurrentSeconds", strParse);
		}

		temp	= PlayerPrefs.GetString("CurrentDay");
		if(temp.Length > 0)
		{
			newDay		= Convert.ToInt32(temp);
		}
		
		temp		= PlayerPrefs.GetString("CurrentHour");
		if(temp.Length > 0)
		{
			newHour	= Convert.ToInt32(temp);
		}
		
		temp		= PlayerPrefs.GetString("CurrentMin");
		if(temp.Length > 0)
		{
			newMin	= Convert.ToInt32(temp);
		}
		
		temp		= PlayerPrefs.GetString("CurrentSeconds");
		if(temp.Length > 0)
		{
			newSeconds	= Convert.ToInt32(temp);
		}

		// Only the day field decides the icon; a later hour on the same day hides it. On the first
		// fetch no day is saved, so oldDay is 0 and the icon shows.
		if(oldDay	!= newDay)
		{
			uiMainManager_.gameUIManager_.snsNewIcon_.SetActive(true);
		}
		else
		{
			uiMainManager_.gameUIManager_.snsNewIcon_.SetActive(false);
		}
		
		playTime_	= 0;
		playTimer_.Start();
	}

	
	IEnumerator SaveCurrentTime()
	{
		WWW www		= new WWW("http://203.0.113.10/warrior/GetNowTime.php");
		yield return www;
		string		strData = www.text;
		if(string.IsNullOrEmpty(www.error) && strData.Length >= 19)
		{
			string strParse	= strData.Substring(8, 2);

			PlayerPrefs.SetString("CurrentDay", strParse);
		
			strParse		= strData.Substring(11, 2);
			PlayerPrefs.SetString("CurrentHour", strParse);
		
			strParse		= strData.Substring(14, 2);
			PlayerPrefs.SetString("CurrentMin", strParse);
		
			strParse		= strData.Substring(17, 2);
			PlayerPrefs.SetString("CurrentSeconds", strParse);
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// pauseStatus false means the app has resumed, so the time check and the soul display
		// refresh run again.
		if (!pauseStatus) {
			
			StartCoroutine(GetCurrentTime());

			uiMainManager_.gameUIManager_.UpdateTapjoySoul();
		}
	}

	public void StopBgm()
	{
		audio_.Stop();
	}

	public void PlayBgm(int bgmIndex)
	{
		// OffMusic 0 means music is on; when it is off, the current clip is not stopped or
		// changed.
		if (PlayerPrefs.GetInt ("OffMusic") == 0) {
			audio_.Stop ();
			audio_.clip = heroBgms_ [bgmIndex];
			audio_.Play ();
		}
	}
	
	public void SetBgmSpeed(float speed)
	{
		// Pitch changes both the speed and the tone of everything played on this source, one-shot
		// sounds included.
		audio_.pitch	= speed;
	}

	public void PlayBgmOnce(int bgmIndex)
	{
		if (PlayerPrefs.GetInt ("OffMusic") == 0) {
			// PlayOneShot plays over the current clip without replacing audio_.clip.
			audio_.PlayOneShot (heroBgms_ [bgmIndex]);
		}
	}

	public void PlaySound(int soundIndex)
	{
		if (PlayerPrefs.GetInt ("OffSound") == 0) {
			audio_.PlayOneShot (heroSounds_ [soundIndex]);
		}
	}

	public void ReloadTable()
	{
		// The saved language is loaded before ResetText so the refreshed labels can use it.
		tableLoader_.LoadSavedLanguage();

		uiMainManager_.ResetText ();
	}
}
