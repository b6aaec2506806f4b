// Stands in for Unity's Time, Screen, Application, SystemInfo, Debug and Random, and the
// enums RuntimePlatform, SystemLanguage and DeviceType.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Gives the scripts a fixed 1080x1920 handheld Android device, a clock stepped through
	/// Advance, and a seeded random source.
	/// </summary>
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew,
		Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak,
		Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hugarian = Hungarian
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public class Time
	{
		static double s_Time;
		static int s_Frame;
		static readonly Stopwatch s_Real = Stopwatch.StartNew();
		const float Step = 1f / 30f;

		public static float time => (float)s_Time;
		/// <summary>
		/// Each frame lasts a fixed 1/30 second times timeScale, unlike Unity, where deltaTime is
		/// the measured frame time.
		/// </summary>
		public static float deltaTime => Step * timeScale;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount => s_Frame;
		public static float realtimeSinceStartup => (float)s_Real.Elapsed.TotalSeconds;
		internal static void Advance() { s_Frame++; s_Time += deltaTime; }
		internal static void Reset() { s_Time = 0; s_Frame = 0; timeScale = 1f; s_Real.Restart(); }
	}

	public sealed class Screen
	{
		internal static int s_Width = 1080, s_Height = 1920;
		public static int width => s_Width;
		public static int height => s_Height;
	}

	public sealed class Application
	{
		// The native app's data folder: PERSISTENT_DATA_PATH, or a folder in the temp directory.
		public static string persistentDataPath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-persistent");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		// The player runs as the mobile app it is built for, not as the editor.
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool runInBackground { get; set; }

		public static SystemLanguage systemLanguage
		{
			get
			{
				var c = CultureInfo.CurrentUICulture;
				if (c.TwoLetterISOLanguageName == "zh")
					return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				if (c.Equals(CultureInfo.InvariantCulture)) return SystemLanguage.English;
				return Enum.TryParse(CultureInfo.GetCultureInfo(c.TwoLetterISOLanguageName).EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
			}
		}

		public static void Quit() => StandInPlayer.QuitRequested = true;
		public static void LoadLevel(int index) => SceneManager.LoadScene(index, LoadSceneMode.Single);
		public static bool UnloadLevel(int index) => SceneManager.Unload(index);
	}

	public sealed class SystemInfo
	{
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
		/// <summary>
		/// Always 0 here, unlike Unity, which reports the graphics memory in megabytes.
		/// </summary>
		public static int graphicsMemorySize => 0;
		public static string deviceModel => Environment.MachineName;
		public static DeviceType deviceType => DeviceType.Handheld;
		public static string operatingSystem => RuntimeInformation.OSDescription;
	}

	public sealed class Debug
	{
		static string Text(object message) => message is null ? "Null" : message.ToString();
		public static void Log(object message) => Console.Out.WriteLine(Text(message));
		public static void LogError(object message) => Console.Error.WriteLine(Text(message));
		public static void LogException(Exception exception) { StandInPlayer.Exceptions.Add(exception); Console.Error.WriteLine(exception); }
		public static void LogException(Exception exception, Object context) => LogException(exception);
	}

	public sealed class Random
	{
		/// <summary>
		/// Seeded with 0, so every run gives the same numbers, unlike Unity, which seeds randomly
		/// at startup.
		/// </summary>
		static System.Random s_Random = new System.Random(0);
		public static void InitState(int seed) => s_Random = new System.Random(seed);
		public static float value => (float)s_Random.NextDouble();
		public static int Range(int min, int max) => min < max ? s_Random.Next(min, max) : min;
	}
}
