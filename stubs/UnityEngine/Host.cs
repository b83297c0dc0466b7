// The host's own part of the Unity stand-in: the scene's objects, the frame loop, message delivery
// by name, activation (Awake, OnEnable, OnDisable), serialized-field defaults, Instantiate's copy and
// the reset between runs. Unity does this itself; here a test or the example calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>Runs one frame of dt seconds: Start, FixedUpdate, Update, then coroutines. A
		/// behaviour turned on during the frame starts in the next one.</summary>
		public static void Frame(float dt = 0.02f)
		{
			Time.deltaTime = dt * Time.timeScale;
			foreach (MonoBehaviour mb in Live())
				if (mb.live && !mb.started) { mb.started = true; Call(mb, "Start", null); }
			// FixedUpdate runs exactly once per frame in this stub, with the frame's deltaTime,
			// and not at all while timeScale is 0; Unity runs it on its own fixed step, zero or
			// more times per frame.
			if (Time.timeScale > 0f)
				foreach (MonoBehaviour mb in Live())
					if (mb.live && mb.started) Call(mb, "FixedUpdate", null);
			// No LateUpdate is called in this stub, unlike Unity, which calls it after all of the
			// frame's Update calls.
			foreach (MonoBehaviour mb in Live())
				if (mb.live && mb.started) Call(mb, "Update", null);
			foreach (MonoBehaviour mb in Live())
			{
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (mb.live && !c.done && c.frame != Time.frameCount && c.Ready) c.Step();
				mb.coroutines.RemoveAll(c => c.done);
			}
			Time.t += Time.deltaTime;
			Time.rt += dt;
			Time.frameCount++;
			Input.keysDown.Clear();
			Input.mouseButtonDown = false;
		}

		/// <summary>Runs frames of dt seconds for the given number of seconds.</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			for (int i = (int)Math.Round(seconds / dt); i > 0; i--) Frame(dt);
		}

		/// <summary>Sends a message to every active behaviour, as Unity sends OnLevelWasLoaded.</summary>
		public static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour mb in Live()) Call(mb, message, value);
		}

		/// <summary>Unloads the scene as a level load does (each live behaviour gets OnDisable), then
		/// clears it, time, input, saved prefs and the recorded requests.</summary>
		public static void Clear()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) Object.Destroy(go);
			Time.timeScale = 1f;
			Time.t = Time.rt = 0;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Input.keys.Clear();
			Input.keysDown.Clear();
			Input.axes.Clear();
			Input.touches = new Touch[0];
			Input.acceleration = Vector3.zero;
			Input.mouseButtonDown = false;
			PlayerPrefs.DeleteAll();
			Application.levelRequested = null;
			Application.urlOpened = null;
			Application.quitRequested = false;
			AudioListener.volume = 1f;
			UICamera.currentCamera = null;
			UIProgressBar.current = null;
			Adunion4Unity.Reset();
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour && ((MonoBehaviour)c).live) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
			return list;
		}

		internal static void Forget(GameObject root)
		{
			foreach (GameObject go in Subtree(root)) objects.Remove(go);
		}

		// After a change of activation: each behaviour below the object gets what it now lacks.
		internal static void Changed(GameObject go, bool wasActive)
		{
			if (wasActive == go.activeInHierarchy) return;
			foreach (GameObject o in Subtree(go))
				foreach (Component c in o.components.ToArray())
					if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			if (go.activeInHierarchy && !mb.awoken && !mb.destroyed)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			bool live = go.activeInHierarchy && mb.enabled && !mb.destroyed;
			if (live && !mb.live)
			{
				mb.live = true;
				Call(mb, "OnEnable", null);
			}
			else if (!live && mb.live)
			{
				mb.live = false;
				foreach (Coroutine c in mb.coroutines) c.done = true;
				mb.coroutines.Clear();
				Call(mb, "OnDisable", null);
			}
		}

		internal static void Send(GameObject go, string message, object value)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && Call((MonoBehaviour)c, message, value)) received = true;
			if (!received) Debug.LogError("SendMessage " + message + " has no receiver!");
		}

		static bool Call(MonoBehaviour mb, string message, object value)
		{
			MethodInfo m = Find(mb.GetType(), message);
			if (m == null) return false;
			Invoke(mb, m, value);
			return true;
		}

		// The most derived declaration of that name wins, public or not.
		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static object Invoke(object target, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// A loaded scene's null public fields hold empty arrays, lists, strings and plain
		// serializable objects.
		internal static void FillDefaults(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (f.IsNotSerialized || f.GetValue(c) != null) continue;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (IsList(t) || t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t))
					f.SetValue(c, Activator.CreateInstance(t, true));
			}
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		// Instantiate's copy: the tree is rebuilt inactive, serialized fields copied, and references
		// into the original tree pointed at the copy's own objects.
		internal static GameObject Clone(GameObject source)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
			{
				GameObject go = pair.Key as GameObject;
				if (go != null && go != source) ((GameObject)pair.Value).m_Active = go.m_Active;
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			return root;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.m_Active = false;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsNotSerialized || !f.IsPublic && t.Assembly != typeof(Host).Assembly) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsInitOnly) continue;
					f.SetValue(target, Remap(f.GetValue(source), map));
				}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Type t = value.GetType();
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (IsList(t))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)value) copy.Add(Remap(o, map));
				return copy;
			}
			// A field holding an object of a non-serializable class keeps the very same reference
			// in the clone in this stub; Unity does not serialize such fields, so its copy keeps
			// whatever the new instance was built with.
			if (!t.IsSerializable) return value;
			object obj = Activator.CreateInstance(t, true);
			CopyFields(value, obj, map);
			return obj;
		}
	}
}
