// Stand-in for the Unity engine (UnityEngine): the phone - Application, SystemInfo, Debug, Input, touches, keyboard, Android calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum NetworkReachability
	{
		NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
	}

	/// <summary>The phone's answers, read from environment variables on every access.</summary>
	public static class Application
	{
		/// <summary>GAME_DATA_DIR, else &lt;temp&gt;/party-game-data; created when missing.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "party-game-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		/// <summary>
		/// This is a fixed name here. Unity returns the product name set in the project's player
		/// settings.
		/// </summary>
		public static string productName
		{
			get { return "Party game"; }
		}

		/// <summary>PHONE_LANGUAGE, a SystemLanguage name (English when unset, Unknown when not a name).</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string value = Environment.GetEnvironmentVariable("PHONE_LANGUAGE");
				if (string.IsNullOrEmpty(value)) return SystemLanguage.English;
				return Enum.TryParse(value.Trim(), true, out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}

		/// <summary>PHONE_NETWORK=none: NotReachable; otherwise a local network.</summary>
		public static NetworkReachability internetReachability
		{
			get { return Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		internal static bool Offline
		{
			get { return string.Equals(Environment.GetEnvironmentVariable("PHONE_NETWORK")?.Trim(), "none", StringComparison.OrdinalIgnoreCase); }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		/// <summary>The phone would open the address: here it is printed as "OpenURL &lt;url&gt;".</summary>
		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("OpenURL " + url);
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This is fixed text here. On a real phone, Unity reports the device's model.
		/// </summary>
		public static string deviceModel
		{
			get { return "Stand-in Android Phone"; }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message == null ? "Null" : message.ToString());
		}
	}

	/// <summary>
	/// Only six keys exist here, with their Unity values. Unity's KeyCode has many more members.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Keys and touches the host gives for the next frame only.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static Touch[] pendingTouches = new Touch[0];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static Touch[] frameTouches = new Touch[0];

		public static int touchCount
		{
			get { return frameTouches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])frameTouches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= frameTouches.Length) throw new ArgumentException("Index out of bounds.");
			return frameTouches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		internal static void BeginFrame()
		{
			keys.Clear();
			keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
			frameTouches = pendingTouches;
			pendingTouches = new Touch[0];
		}

		internal static void EndFrame()
		{
			keys.Clear();
			frameTouches = new Touch[0];
		}

		internal static void Clear()
		{
			pendingKeys.Clear();
			pendingTouches = new Touch[0];
			EndFrame();
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress, Social, Search
	}

	/// <summary>The on-screen keyboard: the host types into text and presses Done (done = true).</summary>
	public class TouchScreenKeyboard
	{
		TouchScreenKeyboard(string text)
		{
			this.text = text;
		}

		public string text { get; set; }

		public bool done { get; set; }

		/// <summary>
		/// keyboardType is ignored here. Unity uses it to choose the on-screen keyboard layout.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			var keyboard = new TouchScreenKeyboard(text ?? string.Empty);
			Engine.keyboard = keyboard;
			return keyboard;
		}
	}

	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Answers the Java calls CrossPromotion makes about installed apps (PHONE_INSTALLED_APPS, comma-separated
	/// package names): UnityPlayer.currentActivity, getPackageManager, getLaunchIntentForPackage (null when the
	/// package is not installed), getInstalledPackages, List.size/get, PackageInfo.packageName.
	/// Anything else throws an AndroidJavaException.
	/// </summary>
	public class AndroidJavaObject
	{
		readonly string javaClass;
		readonly string value;

		/// <summary>
		/// className is kept, but args are ignored and no Java object is built. Unity calls the
		/// Java constructor with args.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			javaClass = className;
		}

		AndroidJavaObject(string javaClass, string value, bool answer)
		{
			this.javaClass = javaClass;
			this.value = value;
		}

		static List<string> Installed()
		{
			var list = new List<string>();
			foreach (string name in (Environment.GetEnvironmentVariable("PHONE_INSTALLED_APPS") ?? string.Empty).Split(','))
			{
				if (name.Trim().Length > 0) list.Add(name.Trim());
			}
			return list;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			object result;
			switch (javaClass + "." + methodName)
			{
				case "android.app.Activity.getPackageManager":
					result = new AndroidJavaObject("android.content.pm.PackageManager", null, true);
					break;
				case "android.content.pm.PackageManager.getLaunchIntentForPackage":
					string package = args.Length > 0 ? args[0] as string : null;
					result = Installed().Contains(package) ? new AndroidJavaObject("android.content.Intent", package, true) : null;
					break;
				case "android.content.pm.PackageManager.getInstalledPackages":
					result = new AndroidJavaObject("java.util.List", null, true);
					break;
				case "java.util.List.size":
					result = Installed().Count;
					break;
				case "java.util.List.get":
					result = new AndroidJavaObject("android.content.pm.PackageInfo", Installed()[Convert.ToInt32(args[0])], true);
					break;
				default:
					throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + " in " + javaClass);
			}
			return (T)result;
		}

		public T Get<T>(string fieldName)
		{
			if (javaClass == "android.content.pm.PackageInfo" && fieldName == "packageName") return (T)(object)value;
			throw new AndroidJavaException("java.lang.NoSuchFieldError: no field " + fieldName + " in " + javaClass);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (javaClass == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity", null, true);
			throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field " + fieldName + " in " + javaClass);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
