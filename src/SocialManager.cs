using UnityEngine;
using System.IO;

/// <summary>
/// Screen captures for sharing, and the Facebook, Twitter and Instagram posts. The "Direct" posts
/// capture the screen as it is now; the others use the last capture.
/// </summary>
public class SocialManager : MonoBehaviour {

	public HeroGameMainManager	mainManager_	= null;

	private string				screenShotFile_	= null;

	public void MakeScreenShot(GameObject receiver)
	{
		CaptureScreen();
		receiver.SendMessage("OnReadyScreenShot");
	}

	// The capture goes to mainManager_.shareTexture_ and to a file the posts attach.
	void CaptureScreen()
	{
		Texture2D texture = new Texture2D(Screen.width, Screen.height);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		mainManager_.shareTexture_ = texture;

		screenShotFile_ = Path.Combine(Application.persistentDataPath, "ScreenShot.png");
		File.WriteAllBytes(screenShotFile_, texture.EncodeToPNG());
	}

	public void PostFBMessage(string msg)
	{
		SA_Singleton<SPFacebook>.instance.Post(msg);
	}

	public void PostTwitterImage(string msg)
	{
		SA_Singleton<AndroidTwitterManager>.instance.Post(msg, screenShotFile_);
	}

	public void PostTwitterImageDirect(string msg)
	{
		CaptureScreen();
		PostTwitterImage(msg);
	}

	public void PostInstagram(string msg)
	{
		SA_Singleton<AndroidInstagramManager>.instance.Post(msg, screenShotFile_);
	}

	public void PostInstagramDirect(string msg)
	{
		CaptureScreen();
		PostInstagram(msg);
	}
}
