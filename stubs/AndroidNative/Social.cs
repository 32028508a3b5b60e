// Stands in for the Android Native plugin's Twitter, Facebook and Instagram managers: posting prints the post.
using UnityEngine;

public class AndroidTwitterManager : SA_Singleton<AndroidTwitterManager>
{
	public void Init() { Debug.Log("Twitter: init"); }

	public void Post(string text, string imageFile = null) { Debug.Log("Twitter: post " + text + (imageFile == null ? "" : " [" + imageFile + "]")); }
}

public class SPFacebook : SA_Singleton<SPFacebook>
{
	public void Init() { Debug.Log("Facebook: init"); }

	public void Post(string text, string imageFile = null) { Debug.Log("Facebook: post " + text + (imageFile == null ? "" : " [" + imageFile + "]")); }
}

public class AndroidInstagramManager : SA_Singleton<AndroidInstagramManager>
{
	public void Post(string text, string imageFile = null) { Debug.Log("Instagram: post " + text + (imageFile == null ? "" : " [" + imageFile + "]")); }
}
