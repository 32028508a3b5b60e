// Stand-in for Unity: time, input, PlayerPrefs, application, screen, audio, textures, assets, resources,
// WWW, logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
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
		// The app's own data folder: the one that holds the PlayerPrefs file.
		public static string persistentDataPath => Path.GetDirectoryName(Path.GetFullPath(Settings.PrefsPath));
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

	// The stand-in's screen: a portrait phone's. There is no renderer, so it is blank (opaque black).
	public static class Screen
	{
		public static int width => 720;
		public static int height => 1280;
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	// An RGBA image of a size (none: a named blank). ReadPixels copies the blank screen; Apply has no
	// graphics card to upload to; EncodeToPNG writes a real PNG of what it holds.
	public class Texture2D : Object
	{
		readonly int width_, height_;
		readonly byte[] rgba_ = new byte[0];

		public Texture2D() { }
		public Texture2D(int width, int height) { width_ = width; height_ = height; rgba_ = new byte[width * height * 4]; }

		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height && destY + y < height_; y++)
				for (int x = 0; x < (int)source.width && destX + x < width_; x++)
				{
					int i = ((destY + y) * width_ + destX + x) * 4;
					rgba_[i] = rgba_[i + 1] = rgba_[i + 2] = 0;
					rgba_[i + 3] = 255;
				}
		}

		public void Apply() { }

		// Rows top first (Unity's row 0 is the bottom), each behind filter byte 0, deflated in a zlib stream.
		public byte[] EncodeToPNG()
		{
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Optimal))
				for (int y = height_ - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					z.Write(rgba_, y * width_ * 4, width_ * 4);
				}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(width_).Concat(BigEndian(height_)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = ~0u;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ ((crc & 1) == 0 ? 0 : 0xEDB88320u);
			}
			png.Write(BigEndian(data.Length));
			png.Write(body);
			png.Write(BigEndian((int)~crc));
		}

		static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
	}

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
		public string error { get; }

		public WWW(string url)
		{
			var u = new Uri(url);
			this.url = Settings.Server.TrimEnd('/') + u.PathAndQuery;
			try { text = client_.GetStringAsync(this.url).GetAwaiter().GetResult(); }
			catch (Exception e) { error = e.Message; Debug.Log("WWW " + this.url + ": " + error); }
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
