// Stand-in for the Unity engine (UnityEngine), which is not rebuilt: objects, components, transforms and
// MonoBehaviour's messages and coroutines, with only the members that the game's scripts call, behaving as Unity's do.
// Engine.cs runs the frames; the host in example/ builds the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		// Clones the whole hierarchy with its components; references inside it point at the clone's own parts.
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>())
			{
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.GetValue(c) is Object value && map.TryGetValue(value, out Object own))
							f.SetValue(c, own);
					}
				}
			}
			Engine.Awaken(copy);
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = (GameObject)source.MemberwiseClone();
			map[source] = copy;
			copy.components = source.components.ConvertAll(c => (Component)(map[c] = c.Copy()));
			Transform t = copy.transform;
			t.children = new List<Transform>();
			t.parentT = parent;
			if ((object)parent != null)
				parent.children.Add(t);
			Engine.objects.Add(copy);
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, t, map);
			return copy;
		}

		// As in Unity, the object goes at the end of the frame.
		public static void Destroy(Object obj)
		{
			// Only a GameObject can be destroyed in this stub, and a component gives an
			// InvalidCastException, while Unity removes just that component.
			Engine.destroyQueue.Add((GameObject)obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
			components.Add(rect ? new RectTransform() : new Transform());
			components[0].go = this;
			foreach (Type t in types)
			{
				if (t != typeof(RectTransform))
					AddComponent(t);
			}
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			// Only the flag changes in this stub, while Unity also sends OnEnable or OnDisable to
			// the scripts.
			active = value;
		}

		public T GetComponent<T>()
		{
			if (destroyed)
				throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			foreach (Component c in components)
			{
				if (c is T found)
					return found;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
		}

		public Component AddComponent(Type type)
		{
			// No Awake or OnEnable is sent in this stub, unlike Unity, which calls Awake at once
			// on an active object.
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		public void SendMessage(string methodName)
		{
			// A method that no script has is skipped silently in this stub, while Unity's
			// SendMessage logs an error by default.
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
				b.Send(methodName);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		internal virtual Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.Step(new Engine.Routine { owner = this, it = routine });
			return new Coroutine();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			// Removes the routine whichever script started it, while Unity stops only this
			// script's routine.
			Engine.routines.RemoveAll(r => r.it == routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// Messages are the script's own methods, private ones too, found by name; an exception is logged and the frame goes on.
		internal void Send(string method, params object[] args)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || m.GetParameters().Length != args.Length)
				return;
			try
			{
				if (m.Invoke(this, args) is IEnumerator routine)
					StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// Parent scale and rotation are ignored in this stub, where the world position is the
			// plain sum of the local positions, unlike in Unity.
			get { return (object)parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = (object)parentT == null ? value : value - parentT.position; }
		}

		public Transform parent { get { return parentT; } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			if ((object)parentT != null)
				parentT.children.Remove(this);
			parentT = p;
			if ((object)p != null)
				p.children.Add(this);
			if (worldPositionStays)
				position = world;
		}

		public Transform Find(string n)
		{
			// Searches direct children by exact name only, while Unity also takes paths such as
			// "a/b".
			return children.Find(c => c.name == n);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			// Equals the local position in this stub, while in Unity it is measured from the
			// anchors.
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
