// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, Resources and the assets they hold (TextAsset, Sprite, Texture2D).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StbImageSharp;

namespace UnityEngine
{
	/// <summary>
	/// Kept in PlayerPrefs.json in Application.persistentDataPath, written on every Set, read on first use
	/// (and again after EngineHost.Reset or when the data folder changes).
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				string file = FilePath;
				if (values != null && loadedFrom == file) return values;
				values = new Dictionary<string, object>();
				loadedFrom = file;
				if (File.Exists(file))
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
					{
						foreach (JsonProperty p in doc.RootElement.EnumerateObject())
						{
							if (p.Value.ValueKind == JsonValueKind.Number && p.Value.TryGetInt32(out int n)) values[p.Name] = n;
							else if (p.Value.ValueKind == JsonValueKind.String) values[p.Name] = p.Value.GetString();
						}
					}
				}
				return values;
			}
		}

		internal static void Forget()
		{
			values = null;
			loadedFrom = null;
		}

		/// <summary>The stored int, or defaultValue when the key is missing or holds a string.</summary>
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		/// <summary>The stored string, or defaultValue when the key is missing or holds an int.</summary>
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? string.Empty;
			Save();
		}

		public static void Save()
		{
			string file = FilePath;
			string temp = file + ".tmp";
			File.WriteAllText(temp, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
			File.Move(temp, file, true);
		}
	}

	/// <summary>
	/// Assets from the Resources folder beside the program (AppContext.BaseDirectory): a path without extension,
	/// every segment matched without regard to case. Loading the same file again gives the same object.
	/// </summary>
	public static class Resources
	{
		static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml" };
		static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Forget()
		{
			cache.Clear();
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		/// <summary>A TextAsset from a text file, a Sprite or Texture2D from a PNG or JPEG; null when there is none.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			bool text = systemTypeInstance.IsAssignableFrom(typeof(TextAsset));
			bool sprite = systemTypeInstance.IsAssignableFrom(typeof(Sprite));
			bool texture = systemTypeInstance.IsAssignableFrom(typeof(Texture2D));
			if (!text && !sprite && !texture) return null;
			string[] parts = path.Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			string file = FindFile(Path.Combine(AppContext.BaseDirectory, "Resources"), parts, 0, text, sprite || texture);
			if (file == null) return null;
			bool isText = Array.IndexOf(TextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
			Type kind = isText ? typeof(TextAsset) : sprite ? typeof(Sprite) : typeof(Texture2D);
			string key = kind.Name + ":" + file;
			if (cache.TryGetValue(key, out Object cached)) return cached;
			string name = Path.GetFileNameWithoutExtension(file);
			Object asset;
			if (isText)
			{
				asset = new TextAsset(File.ReadAllBytes(file)) { name = name };
			}
			else
			{
				var tex = new Texture2D(2, 2) { name = name };
				tex.LoadImage(File.ReadAllBytes(file));
				asset = kind == typeof(Texture2D) ? tex : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				asset.name = name;
			}
			cache[key] = asset;
			return asset;
		}

		static string FindFile(string dir, string[] parts, int index, bool text, bool image)
		{
			if (!Directory.Exists(dir)) return null;
			string part = parts[index];
			if (index == parts.Length - 1)
			{
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files)
				{
					string ext = Path.GetExtension(f).ToLowerInvariant();
					bool wanted = (text && Array.IndexOf(TextExtensions, ext) >= 0) || (image && Array.IndexOf(ImageExtensions, ext) >= 0);
					if (wanted && string.Equals(Path.GetFileNameWithoutExtension(f), part, StringComparison.OrdinalIgnoreCase)) return f;
				}
				return null;
			}
			string[] dirs = Directory.GetDirectories(dir);
			Array.Sort(dirs, StringComparer.Ordinal);
			foreach (string d in dirs)
			{
				if (!string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) continue;
				string found = FindFile(d, parts, index + 1, text, image);
				if (found != null) return found;
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		/// <summary>The file read as UTF-8 (without a byte order mark).</summary>
		public string text
		{
			get { return Web.Decode(data); }
		}

		public byte[] bytes
		{
			get { return data; }
		}
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }

		public int height { get; private set; }

		/// <summary>Decodes a PNG or JPEG and takes its size; false (size unchanged) when the bytes are not a picture.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			try
			{
				ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
				width = image.Width;
				height = image.Height;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public class Sprite : Object
	{
		Sprite()
		{
		}

		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}
}
