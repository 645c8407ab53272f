// Stand-in for the Unity player's loop, the one class that only the host uses: it registers scenes and assets, runs
// frames in Unity's order (Awake, Start, Update, coroutines, LateUpdate, OnGUI, then what was destroyed goes), pauses
// and resumes the app, presses a key and sets the pointer.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator it;
			public int frame;
			public double wake;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene;
		internal static KeyCode keyDown;
		internal static Vector3 pointer;
		internal static double time;
		internal static int frameCount;

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// An asset is not part of any scene.
		public static void RegisterAsset(string path, Object asset)
		{
			if (!assets.ContainsKey(path))
				assets[path] = new List<Object>();
			assets[path].Add(asset);
			if (asset is GameObject go)
				Leave(go);
		}

		static void Leave(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				Leave(child.gameObject);
		}

		public static GameObject[] SceneObjects()
		{
			return objects.ToArray();
		}

		public static void PressKey(KeyCode key)
		{
			keyDown = key;
		}

		public static void SetPointer(Vector3 screenPoint)
		{
			pointer = screenPoint;
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				b.Send("OnApplicationPause", paused);
				b.Send("OnApplicationFocus", !paused);
			}
		}

		public static void Frame()
		{
			if (pendingScene != null)
				SwitchScene();
			frameCount++;
			time += Time.deltaTime;
			// Nothing is destroyed before the frame's end, so these behaviours stay alive until then.
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live)
			{
				if (!b.awoken)
					Awake(b);
			}
			foreach (MonoBehaviour b in live)
			{
				if (!b.started)
				{
					b.started = true;
					b.Send("Start");
				}
			}
			Send(live, "Update");
			routines.RemoveAll(r => !r.owner);
			foreach (Routine r in routines.ToArray())
			{
				if (routines.Contains(r) && r.frame < frameCount && time >= r.wake - 1e-6)
					Step(r);
			}
			Send(live, "LateUpdate");
			Send(live, "OnGUI");
			keyDown = KeyCode.None;
			foreach (GameObject go in destroyQueue.ToArray())
				DestroyNow(go);
			destroyQueue.Clear();
		}

		static void Send(List<MonoBehaviour> live, string message)
		{
			foreach (MonoBehaviour b in live)
				b.Send(message);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
			{
				if (go.activeInHierarchy)
					found.AddRange(go.GetComponents<MonoBehaviour>());
			}
			return found;
		}

		static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			b.Send("Awake");
		}

		internal static void Awaken(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				if (!b.awoken)
					Awake(b);
			}
			foreach (Transform child in go.transform.children.ToArray())
				Awaken(child.gameObject);
		}

		// Runs the coroutine to its next yield: null waits a frame, WaitForSeconds waits game time.
		internal static void Step(Routine r)
		{
			routines.Remove(r);
			bool more;
			try
			{
				more = r.it.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
				return;
			r.frame = frameCount;
			r.wake = time + (r.it.Current is WaitForSeconds w ? w.seconds : 0f);
			routines.Add(r);
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				if (b.awoken)
					b.Send("OnDestroy");
			}
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
			Transform parent = go.transform.parentT;
			if ((object)parent != null)
				parent.children.Remove(go.transform);
		}

		// A scene that the host does not have is not in the build: the error is logged and the current scene stays.
		static void SwitchScene()
		{
			string name = pendingScene;
			pendingScene = null;
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the build.");
				return;
			}
			Debug.Log("Loading scene " + name);
			foreach (GameObject go in objects.ToArray())
			{
				if ((object)go.transform.parentT == null)
					DestroyNow(go);
			}
			routines.Clear();
			destroyQueue.Clear();
			scenes[name]();
			foreach (GameObject go in objects.ToArray())
			{
				if ((object)go.transform.parentT == null)
					Awaken(go);
			}
		}
	}
}
