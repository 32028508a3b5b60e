// Stand-in for Unity: time, input, PlayerPrefs, application, audio, assets, resources, WWW, logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => Player.StepSeconds;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static bool escape_;
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escape_;
	}

	// Kept in the file that Settings.PrefsPath names, written at each change.
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values_ = new SortedDictionary<string, object>(StringComparer.Ordinal);

		internal static void Load()
		{
			values_.Clear();
			if (!File.Exists(Settings.PrefsPath)) return;
			foreach (string line in File.ReadAllLines(Settings.PrefsPath))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				string v = Uri.UnescapeDataString(p[2]);
				values_[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
			}
		}

		public static void Save()
		{
			File.WriteAllLines(Settings.PrefsPath, values_.Select(kv => Uri.EscapeDataString(kv.Key) + "\t"
				+ (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(Format(kv.Value))));
		}

		internal static string Format(object v) => v is float f ? f.ToString(System.Globalization.CultureInfo.InvariantCulture) : v.ToString();

		static void Set(string key, object value) { values_[key] = value; Save(); }
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => values_.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => values_.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values_.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public class AsyncOperation { }

	public static class Application
	{
		public static SystemLanguage systemLanguage => Settings.Language;
		public static string persistentDataPath => Path.GetTempPath();
		public static AsyncOperation LoadLevelAsync(string name) { Player.pendingScene_ = name; return new AsyncOperation(); }
		public static void Quit() { Console.WriteLine("Application.Quit"); Player.Quit = true; }
	}

	// A named blank: remembers what it was asked to play.
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip c) { }   // a blank clip: nothing sounds, nothing stays
	}

	// A named blank image.
	public class Texture2D : Object { }

	public class TextAsset : Object { public string text; }

	// Reads Resources/<path>.csv (or .txt) beside the build output.
	public static class Resources
	{
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in new[] { ".csv", ".txt", "" })
			{
				string file = Path.Combine(dir, path + ext);
				if (File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) };
			}
			return null;
		}
		public static T Load<T>(string path) where T : Object => Load(path) as T;
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	// Fetches at once (the step that yields it resumes on the next step). Settings.Server replaces
	// the scheme and host of the URL, so no run calls the address the code names.
	public class WWW
	{
		static readonly HttpClient client_ = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public string url { get; }
		public string text { get; } = "";

		public WWW(string url)
		{
			var u = new Uri(url);
			this.url = Settings.Server.TrimEnd('/') + u.PathAndQuery;
			try { text = client_.GetStringAsync(this.url).GetAwaiter().GetResult(); }
			catch (Exception e) { Debug.Log("WWW " + this.url + ": " + e.Message); }
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds_;
		public WaitForSeconds(float seconds) { seconds_ = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal System.Collections.IEnumerator routine_;
		internal MonoBehaviour owner_;
		internal object waitFor_;
		internal float waitUntil_;
		internal bool done_;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) { Console.WriteLine(message); Player.Errors.Add(message?.ToString()); }
	}

	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
