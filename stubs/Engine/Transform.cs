// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Place in the hierarchy and position. World values are the parent's plus the local ones (no rotation or
	/// scale is applied along the chain).
	/// </summary>
	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Vector3 localScl = Vector3.one;
		Vector3 localEuler;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 position
		{
			get { return parentT is null ? localPos : parentT.position + localPos; }
			set { localPos = parentT is null ? value : value - parentT.position; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		/// <summary>Euler angles in degrees, read back in 0..360.</summary>
		public Vector3 localEulerAngles
		{
			get { return Normalize(localEuler); }
			set { localEuler = value; }
		}

		public Vector3 eulerAngles
		{
			get { return Normalize(WorldEuler); }
			set { localEuler = parentT is null ? value : value - parentT.WorldEuler; }
		}

		Vector3 WorldEuler
		{
			get { return parentT is null ? localEuler : parentT.WorldEuler + localEuler; }
		}

		static Vector3 Normalize(Vector3 v)
		{
			return new Vector3(Angle(v.x), Angle(v.y), Angle(v.z));
		}

		static float Angle(float a)
		{
			a %= 360f;
			return a < 0 ? a + 360f : a;
		}

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return parentT is null ? this : parentT.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		/// <summary>The first direct child of that name, inactive ones included; "a/b" goes down a path.</summary>
		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in current.children)
				{
					if (c.owner.name == part)
					{
						next = c;
						break;
					}
				}
				if (next is null) return null;
				current = next;
			}
			return current;
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		/// <summary>Moves this object to the end of p's children (or to the scene's roots when p is null).</summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			for (Transform t = p; t is not null; t = t.parentT)
			{
				if (ReferenceEquals(t, this)) return;
			}
			Vector3 worldPos = position;
			Vector3 worldEuler = WorldEuler;
			bool before = owner.activeInHierarchy;
			if (parentT is null) Engine.roots.Remove(owner);
			else parentT.children.Remove(this);
			parentT = p;
			if (p is null) Engine.roots.Add(owner);
			else p.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPos;
				eulerAngles = worldEuler;
			}
			if (owner.activeInHierarchy != before) Engine.Refresh(owner);
		}

		public void SetSiblingIndex(int index)
		{
			if (parentT is null)
			{
				Engine.roots.Remove(owner);
				Engine.roots.Insert(Math.Clamp(index, 0, Engine.roots.Count), owner);
			}
			else
			{
				parentT.children.Remove(this);
				parentT.children.Insert(Math.Clamp(index, 0, parentT.children.Count), this);
			}
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		internal virtual void CopyValues(Transform src)
		{
			localPos = src.localPos;
			localScl = src.localScl;
			localEuler = src.localEuler;
		}
	}

	/// <summary>
	/// A UI transform with its pivot in the middle: anchoredPosition is localPosition's x and y, rect is sizeDelta
	/// around the pivot, and offsetMin/offsetMax are its lower-left and upper-right corners (setting one keeps the other).
	/// </summary>
	public sealed class RectTransform : Transform
	{
		internal RectTransform()
		{
		}

		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect
		{
			get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - sizeDelta / 2; }
			set
			{
				Vector2 max = offsetMax;
				sizeDelta = max - value;
				anchoredPosition = (max + value) / 2;
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + sizeDelta / 2; }
			set
			{
				Vector2 min = offsetMin;
				sizeDelta = value - min;
				anchoredPosition = (min + value) / 2;
			}
		}

		internal override void CopyValues(Transform src)
		{
			base.CopyValues(src);
			if (src is RectTransform r) sizeDelta = r.sizeDelta;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
