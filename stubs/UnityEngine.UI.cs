// Stand-in for Unity's UI (UnityEngine.UI) and its events: only the members the scripts, the
// example and the tests call.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = string.Empty;
	}

	public class Image : Component
	{
		public Color color;
		public Sprite sprite;
	}

	public class InputField : Component
	{
		public string text = string.Empty;
	}

	public class GridLayoutGroup : Component
	{
		public int constraintCount;
		public Vector2 cellSize;
	}

	/// <summary>Turning one of its toggles on turns the others off.</summary>
	public class ToggleGroup : Component
	{
		internal readonly List<Toggle> toggles = new List<Toggle> ();
	}

	public class Toggle : Component
	{
		public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool> ();
		ToggleGroup toggleGroup;
		bool on;

		public ToggleGroup group {
			get => toggleGroup;
			set {
				toggleGroup = value;
				value.toggles.Add (this);
			}
		}

		/// <summary>Fires onValueChanged only when the value changes.</summary>
		public bool isOn {
			get => on;
			set {
				if (on == value)
					return;
				on = value;
				if (value && toggleGroup != null)
					foreach (Toggle other in toggleGroup.toggles)
						if (other != this)
							other.isOn = false;
				onValueChanged.Invoke (value);
			}
		}
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent<T>
	{
		Action<T> listeners;

		public void AddListener (Action<T> listener)
		{
			listeners += listener;
		}

		public void Invoke (T value)
		{
			listeners?.Invoke (value);
		}
	}
}
