// Stand-in for the Unity engine (UnityEngine.UI, .Events, .EventSystems): UI components, events, selection.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		/// <summary>Calls the listeners in the order they were added; a listener's exception goes to the caller.</summary>
		public void Invoke()
		{
			foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}

	/// <summary>The engine keeps one event system (on no game object), so current is never null.</summary>
	public class EventSystem : UIBehaviour
	{
		static EventSystem engineOne;

		public static EventSystem current
		{
			get
			{
				if (engineOne is null) engineOne = new EventSystem();
				return engineOne;
			}
		}

		internal static void Forget()
		{
			engineOne = null;
		}

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected)
		{
			currentSelectedGameObject = selected;
		}
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}

	/// <summary>Keeps the parameters the scripts set; there are no animation clips to play.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return bools.TryGetValue(name, out bool value) && value;
		}
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		string value = string.Empty;

		public string text
		{
			get { return value; }
			set { this.value = value ?? string.Empty; }
		}

		public TextAnchor alignment { get; set; }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

		public enum InputType { Standard, AutoCorrect, Password }

		public class OnChangeEvent : UnityEvent<string>
		{
		}

		public class SubmitEvent : UnityEvent<string>
		{
		}

		string value = string.Empty;

		/// <summary>The Text that shows what was typed.</summary>
		public Text textComponent { get; set; }

		/// <summary>
		/// A new value (cut to characterLimit when that is above 0) is shown in textComponent and then sent to
		/// onValueChanged; setting the same value again does nothing.
		/// </summary>
		public string text
		{
			get { return value; }
			set
			{
				string v = value ?? string.Empty;
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == this.value) return;
				this.value = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

		/// <summary>Never fired by the engine itself: the host sends it when the player ends typing.</summary>
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

		public ContentType contentType { get; set; }

		public int characterLimit { get; set; }

		public InputType inputType { get; set; }

		public TouchScreenKeyboardType keyboardType { get; set; }
	}

	public class ScrollRect : UIBehaviour
	{
		public Vector2 velocity { get; set; }
	}
}
