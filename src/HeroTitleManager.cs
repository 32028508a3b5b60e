using UnityEngine;

/// <summary>
/// Title scene: loads the text tables, turns the saved mute flag into a volume, starts the social
/// SDKs, and loads the game scene on demand.
/// </summary>
public class HeroTitleManager : MonoBehaviour
{
	public GameTableLoader tableLoader_;

	void Start () 
	{
        tableLoader_.LoadSavedLanguage();

        // OffSound 0 (also when unset) means sound on at full volume, and any other value means
        // muted.
        if (PlayerPrefs.GetInt("OffSound") == 0)
        {
            PlayerPrefs.SetFloat("Sound", 1.0f);
        }
        else
        {
            PlayerPrefs.SetFloat("Sound", 0.0f);
        }

        SA_Singleton<AndroidTwitterManager>.instance.Init();
        SA_Singleton<SPFacebook>.instance.Init();

        // Google Play only reconnects automatically if the player signed in before and the flag
        // was stored as 1.
        if (PlayerPrefs.GetInt("GooglePlayLogin") == 1)
        {
            SA_Singleton<GooglePlayConnection>.instance.connect();
        }
	}

    public void GoSceneGame()
    {
        Application.LoadLevelAsync("SceneHeroGame");
    }
}
