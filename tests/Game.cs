/*
 * Starts a scene for one test. Each run gets fresh prefs, reset static state and test hooks,
 * registered scenes and the test's saved keys, then one engine step. The time server is launched
 * once per process and its URL is reused. Click, Show, Get and Int are thin wrappers over Player
 * and PlayerPrefs. Because static state is shared, the assembly attribute runs the tests one at a
 * time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the host's scenes through the engine stand-in with fresh PlayerPrefs, a fixed seed and
// the time server stand-in, and drives them as the typed commands do.
static class Game
{
	/// <summary>
	/// URL of the time server, set by the first Start and reused by every later Start in the
	/// process.
	/// </summary>
	static string server_;

	public static void Start(string scene, params (string key, object value)[] prefs)
	{
		// A new temp file for each Start, so no saved key carries over from an earlier test.
		Settings.PrefsPath = Path.GetTempFileName();
		Settings.Seed = 1;
		Settings.Language = SystemLanguage.English;
		Settings.Server = server_ ??= StartTimeServer();
		// Nulls HeroGlobal's private static "instance" field by reflection, so the previous test's
		// object is no longer held there.
		typeof(HeroGlobal).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		AndroidInAppPurchaseManager.TestAnswerPaid = false;
		UnityEngine.Advertisements.Advertisement.TestResult = UnityEngine.Advertisements.ShowResult.Finished;
		TapjoyUnity.Tapjoy.TestBalance = 0;
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) GooglePlayConnection.instance.disconnect();
		Player.RegisterScene("SceneHeroTitle", TitleScene.Build);
		Player.RegisterScene("SceneHeroGame", GameScene.Build);
		Player.RegisterScene("SceneNguiExamples", NguiExamplesScene.Build);
		Player.Reset();
		// Keys are written after Player.Reset and before LoadScene, so the scene finds them when
		// it loads. An int such as ("HP", 6) goes to SetInt, a float to SetFloat, and anything
		// else, such as ("HeadImageName", "2"), to SetString through ToString.
		foreach (var (key, value) in prefs)
		{
			if (value is int i) PlayerPrefs.SetInt(key, i);
			else if (value is float f) PlayerPrefs.SetFloat(key, f);
			else PlayerPrefs.SetString(key, value.ToString());
		}
		Player.LoadScene(scene);
		Player.Step();
	}

	public static void Wait(float seconds) => Player.Wait(seconds);

	public static void Click(string name)
	{
		Assert.True(Player.Click(name), "no active object named " + name);
		// One step after the click lets its handlers run before the caller's next assertion.
		Player.Step();
	}

	public static T Get<T>(string name = null) where T : Component => Player.Find(name ?? typeof(T).Name).GetComponent<T>();

	// What `show` prints for the object of that name (label text, sprite name, tween state).
	public static string Show(string name) =>
		Player.Show(name).Split('\n').Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).FirstOrDefault();

	public static int Int(string key) => PlayerPrefs.GetInt(key);

	static string StartTimeServer()
	{
		// Binding port 0 makes the OS pick a free loopback port. The listener is then stopped so
		// the Python script can bind that port.
		var probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// Walks up from the output directory to the folder holding Hero.sln, which is the working
		// directory the script path is relative to.
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Hero.sln"))) root = Path.GetDirectoryName(root);
		var server = Process.Start(new ProcessStartInfo("python3", $"stubs/TimeServer/time_server.py {port}") { WorkingDirectory = root });
		AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
		// Polls up to 100 times with 50 ms sleeps, about 5 s in all. The URL is returned even if
		// no connection ever succeeds.
		for (int i = 0; i < 100; i++)
		{
			try { using (new TcpClient("127.0.0.1", port)) break; }
			catch (SocketException) { System.Threading.Thread.Sleep(50); }
		}
		return "http://127.0.0.1:" + port;
	}
}
