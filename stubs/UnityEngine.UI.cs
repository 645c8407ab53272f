// Stand-in for the Unity engine's UI (UnityEngine.UI), events (UnityEngine.Events) and scene loading
// (UnityEngine.SceneManagement), which are not rebuilt: only the members that the game's scripts call.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		internal List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}

		public override string ToString() { return listeners.Count + " listeners"; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = string.Empty;
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Component
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		internal override Component Copy()
		{
			Button copy = (Button)base.Copy();
			copy.onClick = new ButtonClickedEvent();
			copy.onClick.listeners.AddRange(onClick.listeners);
			return copy;
		}
	}

	public class ScrollRect : Component
	{
		public float horizontalNormalizedPosition;
	}

	public class LayoutElement : Component
	{
		public float preferredWidth = -1f;
		public float preferredHeight = -1f;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// As in Unity, the switch comes at the next frame.
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
	}
}
