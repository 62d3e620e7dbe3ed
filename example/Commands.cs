using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's input as text commands, one a line: click, select, call, type, keyboard, key,
/// swipe, wait, show, quit. Each command is followed by one frame. PATH is object names from a
/// scene root joined by "/"; "name#2" is the second sibling with that name.
/// </summary>
public static class Commands
{
	/// <summary>True once "quit" has run (OnApplicationQuit sent): the host stops reading.</summary>
	public static bool Quitting { get; internal set; }

	/// <summary>A command that cannot do what it was asked: its message is printed as one line.</summary>
	class Refused : Exception
	{
		public Refused(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Runs one command, then one frame ("wait" and "swipe" run their own frames); a scene just built
	/// first gets its first frame. Blank and "#" lines do nothing.
	/// </summary>
	public static void Run(string line)
	{
		line = (line ?? string.Empty).Trim();
		if (line.Length == 0 || line.StartsWith("#"))
		{
			return;
		}
		string[] words = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		string verb = words[0].ToLowerInvariant();
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		bool frame = true;
		if (verb != "quit" && Time.timeSinceLevelLoad == 0)
		{
			// A scene just built has not had its first frame (Start): a player cannot touch it yet.
			EngineHost.Frame();
		}
		try
		{
			switch (verb)
			{
				case "click": Click(rest); break;
				case "select": EventSystem.current.SetSelectedGameObject(Need(rest)); break;
				case "call": Call(rest); break;
				case "type": Type(rest); break;
				case "keyboard": Keyboard(rest); break;
				case "key": Key(rest); break;
				case "swipe": frame = false; Swipe(rest); break;
				case "wait": frame = false; EngineHost.Run(Math.Max(0, Number(rest, "wait SECONDS"))); break;
				case "show": Show(rest); break;
				case "quit": frame = false; Quitting = true; EngineHost.Quit(); break;
				default: throw new Refused("unknown command '" + verb + "' (click, select, call, type, keyboard, key, swipe, wait, show, quit)");
			}
		}
		catch (Refused refused)
		{
			Console.WriteLine(verb + ": " + refused.Message);
		}
		catch (Exception e)
		{
			Report(e);
		}
		if (frame)
		{
			EngineHost.Frame();
		}
	}

	/// <summary>The object at PATH (inactive ones too), or null.</summary>
	public static GameObject Find(string path)
	{
		List<Transform> candidates = EngineHost.Roots().Where(r => r != null).Select(r => r.transform).ToList();
		Transform found = null;
		foreach (string part in (path ?? string.Empty).Trim().Trim('/').Split('/'))
		{
			string name = part;
			int nth = 1;
			int hash = part.LastIndexOf('#');
			if (hash > 0 && int.TryParse(part.Substring(hash + 1), out int n) && n > 0)
			{
				name = part.Substring(0, hash);
				nth = n;
			}
			found = candidates.Where(t => t.name == name).Skip(nth - 1).FirstOrDefault();
			if (found == null)
			{
				return null;
			}
			candidates = Children(found);
		}
		return found == null ? null : found.gameObject;
	}

	static GameObject Need(string path)
	{
		if (path.Length == 0)
		{
			throw new Refused("a PATH is needed");
		}
		GameObject go = Find(path);
		if (go == null)
		{
			throw new Refused("no object at " + path);
		}
		return go;
	}

	static List<Transform> Children(Transform t)
	{
		return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToList();
	}

	/// <summary>
	/// The player taps PATH: an active object becomes the selected one, and its Button's onClick fires
	/// when the button is interactable.
	/// </summary>
	static void Click(string path)
	{
		GameObject go = Need(path);
		if (!go.activeInHierarchy)
		{
			throw new Refused(path + " is not active: nothing happens");
		}
		EventSystem.current.SetSelectedGameObject(go);
		Button button = go.GetComponent<Button>();
		if (button == null)
		{
			throw new Refused(path + " has no Button: nothing happens");
		}
		if (!button.interactable || !button.enabled)
		{
			throw new Refused(path + " is not interactable: nothing happens");
		}
		button.onClick.Invoke();
	}

	/// <summary>call PATH Component.Method [ARG]: what an On Click entry or a plug-in's message does.</summary>
	static void Call(string rest)
	{
		string[] words = rest.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length < 2 || words[1].IndexOf('.') < 1)
		{
			throw new Refused("usage: call PATH Component.Method [ARG]");
		}
		GameObject go = Need(words[0]);
		string typeName = words[1].Substring(0, words[1].LastIndexOf('.'));
		string methodName = words[1].Substring(words[1].LastIndexOf('.') + 1);
		string arg = words.Length > 2 ? Unquote(words[2]) : null;
		System.Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
			.FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
		if (type == null)
		{
			throw new Refused("no component type " + typeName);
		}
		Component component = (Component)typeof(GameObject).GetMethod("GetComponent", System.Type.EmptyTypes).MakeGenericMethod(type).Invoke(go, null);
		if (component == null)
		{
			throw new Refused(words[0] + " has no " + typeName);
		}
		int given = arg == null ? 0 : 1;
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == methodName
			&& m.GetParameters().Length >= given && m.GetParameters().Skip(given).All(p => p.IsOptional));
		if (method == null)
		{
			throw new Refused(typeName + " has no public method " + methodName + (given == 0 ? " without arguments" : " taking one argument"));
		}
		ParameterInfo[] parameters = method.GetParameters();
		object[] args = parameters.Select(p => p.DefaultValue).ToArray();
		if (given == 1)
		{
			args[0] = Convert(arg, parameters[0].ParameterType);
		}
		object result;
		try
		{
			result = method.Invoke(component, args);
		}
		catch (TargetInvocationException e)
		{
			Report(e.InnerException);
			return;
		}
		if (method.ReturnType != typeof(void))
		{
			Console.WriteLine(methodName + " returned " + (result == null ? "null" : result.ToString()));
		}
	}

	static object Convert(string text, System.Type type)
	{
		try
		{
			if (type == typeof(string))
			{
				return text;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text, true);
			}
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
			throw new Refused("cannot read '" + text + "' as " + type.Name);
		}
	}

	/// <summary>type PATH TEXT: the player types TEXT into the InputField at PATH.</summary>
	static void Type(string rest)
	{
		string[] words = rest.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		GameObject go = Need(words.Length > 0 ? words[0] : string.Empty);
		InputField field = go.GetComponent<InputField>();
		if (field == null)
		{
			throw new Refused(words[0] + " has no InputField");
		}
		if (!go.activeInHierarchy)
		{
			throw new Refused(words[0] + " is not active: nothing happens");
		}
		EventSystem.current.SetSelectedGameObject(go);
		field.text = words.Length > 1 ? Unquote(words[1]) : string.Empty;
		field.onEndEdit.Invoke(field.text);
	}

	/// <summary>keyboard TEXT / keyboard done: the on-screen keyboard's text, or its Done key.</summary>
	static void Keyboard(string rest)
	{
		TouchScreenKeyboard keyboard = EngineHost.Keyboard;
		if (keyboard == null)
		{
			throw new Refused("no on-screen keyboard is open");
		}
		if (rest == "done")
		{
			keyboard.done = true;
			return;
		}
		keyboard.text = Unquote(rest);
	}

	static void Key(string rest)
	{
		KeyCode key;
		if (!Enum.TryParse(rest, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
		{
			throw new Refused("unknown key '" + rest + "' (e.g. Escape)");
		}
		EngineHost.PressKey(key);
	}

	/// <summary>
	/// swipe PATH DX: a touch begins on PATH moving DX pixels sideways (one frame), then ends (one frame).
	/// </summary>
	static void Swipe(string rest)
	{
		string[] words = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length != 2)
		{
			throw new Refused("usage: swipe PATH DX");
		}
		GameObject go = Need(words[0]);
		float dx = Number(words[1], "swipe PATH DX");
		EventSystem.current.SetSelectedGameObject(go);
		EngineHost.SetTouches(new Touch { phase = TouchPhase.Began, deltaPosition = new Vector2(dx, 0) });
		EngineHost.Frame();
		EngineHost.SetTouches(new Touch { phase = TouchPhase.Ended });
		EngineHost.Frame();
	}

	static float Number(string text, string usage)
	{
		float value;
		if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			throw new Refused("usage: " + usage);
		}
		return value;
	}

	static string Unquote(string text)
	{
		return text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
	}

	/// <summary>
	/// show [PATH]: the active objects under PATH (or every root) as an indented tree with what a
	/// player sees.
	/// </summary>
	static void Show(string path)
	{
		if (path.Length == 0)
		{
			Tree(EngineHost.Roots().Where(r => r != null).Select(r => r.transform).ToList(), 0);
			return;
		}
		GameObject go = Need(path);
		if (!go.activeInHierarchy)
		{
			Console.WriteLine(go.name + " (not active)");
			return;
		}
		Console.WriteLine(go.name + Describe(go));
		Tree(Children(go.transform), 1);
	}

	static void Tree(List<Transform> siblings, int depth)
	{
		Dictionary<string, int> seen = new Dictionary<string, int>();
		foreach (Transform t in siblings)
		{
			int n;
			seen[t.name] = n = seen.TryGetValue(t.name, out n) ? n + 1 : 1;
			if (!t.gameObject.activeSelf)
			{
				continue;
			}
			Console.WriteLine(new string(' ', 2 * depth) + t.name + (n > 1 ? "#" + n : string.Empty) + Describe(t.gameObject));
			Tree(Children(t), depth + 1);
		}
	}

	/// <summary>
	/// What a player sees of one object: its text, input, sprite, whether its button can be pressed,
	/// its alpha, and its position, rotation and scale where they are not the default.
	/// </summary>
	static string Describe(GameObject go)
	{
		StringBuilder line = new StringBuilder();
		Text text = go.GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(text.text))
		{
			line.Append("  " + Quote(text.text));
		}
		InputField field = go.GetComponent<InputField>();
		if (field != null)
		{
			line.Append("  input=" + Quote(field.text));
		}
		Image image = go.GetComponent<Image>();
		if (image != null && !image.enabled)
		{
			line.Append("  image=off");
		}
		else if (image != null && image.sprite != null)
		{
			line.Append("  image=" + (string.IsNullOrEmpty(image.sprite.name) ? "(picture)" : image.sprite.name));
		}
		Button button = go.GetComponent<Button>();
		if (button != null && !button.interactable)
		{
			line.Append("  interactable=false");
		}
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		if (group != null)
		{
			line.Append("  alpha=" + F(group.alpha));
		}
		Transform t = go.transform;
		Vector3 e = t.localEulerAngles;
		Vector3 angles = new Vector3(e.x > 359.99f ? 0 : e.x, e.y > 359.99f ? 0 : e.y, e.z > 359.99f ? 0 : e.z);
		if (!Is(t.localPosition, 0))
		{
			line.Append("  pos=" + V(t.localPosition));
		}
		if (!Is(angles, 0))
		{
			line.Append("  rot=" + V(angles));
		}
		if (!Is(t.localScale, 1))
		{
			line.Append("  scale=" + V(t.localScale));
		}
		return line.ToString();
	}

	static bool Is(Vector3 v, float value)
	{
		return Math.Abs(v.x - value) < 1e-4f && Math.Abs(v.y - value) < 1e-4f && Math.Abs(v.z - value) < 1e-4f;
	}

	static string V(Vector3 v)
	{
		return "(" + F(v.x) + "," + F(v.y) + "," + F(v.z) + ")";
	}

	static string F(float f)
	{
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string Quote(string s)
	{
		return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n") + "\"";
	}

	/// <summary>
	/// A script exception, printed as the engine prints them (the game method it came from, then the
	/// exception); the session goes on.
	/// </summary>
	static void Report(Exception e)
	{
		MethodBase where = new StackTrace(e).GetFrames().Select(frame => frame.GetMethod())
			.FirstOrDefault(m => m != null && m.DeclaringType != null && m.DeclaringType.Assembly == typeof(UISetup).Assembly) ?? e.TargetSite;
		string place = where == null || where.DeclaringType == null ? "?" : where.DeclaringType.Name + "." + where.Name;
		Console.WriteLine("Exception in " + place + ": " + e.GetType().Name + ": " + e.Message);
	}
}
