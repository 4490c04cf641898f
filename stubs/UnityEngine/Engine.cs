// Stand-in for the Unity engine (UnityEngine): the frame loop (Engine, for the host and tests), Time, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> lifecycleMethods = new Dictionary<(Type, string), MethodInfo>();
		internal static double now;
		internal static int frameCount;

		// One frame: time moves on, pending Starts, Updates, due coroutines, then this frame's Destroy calls.
		public static void Frame(float deltaTime)
		{
			frameCount++;
			now += deltaTime;
			Time.time = (float)now;
			Time.deltaTime = deltaTime;
			var scene = new List<Component>();
			foreach (GameObject go in objects)
				scene.AddRange(go.components);
			foreach (Component c in scene)
				if (!c.started && IsRunning(c)) {
					c.started = true;
					Call(c, "Start");
				}
			foreach (Component c in scene)
				if (c.started && IsRunning(c))
					Call(c, "Update");
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.done && !co.owner.destroyed && co.due)
					co.Step();
				if (co.done || co.owner.destroyed)
					coroutines.Remove(co);
			}
			Object[] doomed = pendingDestroys.ToArray();
			pendingDestroys.Clear();
			foreach (Object obj in doomed)
				Object.DestroyImmediate(obj);
		}

		// Calls Frame(deltaTime) until at least that many seconds have passed.
		public static void Run(float seconds, float deltaTime)
		{
			double end = now + seconds - 1e-6;
			while (now < end)
				Frame(deltaTime);
		}

		// Empties the scene (objects, pending destroys, coroutines) and sets the clock back to 0. PlayerPrefs are kept.
		public static void Reset()
		{
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			now = 0;
			frameCount = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Application.loadedLevelName = "";
		}

		static bool IsRunning(Component c)
		{
			return !c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy;
		}

		// Awake for the components of an object that is active in the hierarchy and of its active children.
		internal static void AwakeTree(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				Awake(c);
			foreach (Transform child in go.transform.children.ToArray())
				AwakeTree(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			if (c.awoken || c.destroyed)
				return;
			c.awoken = true;
			Call(c, "Awake");
		}

		static void Call(Component c, string methodName)
		{
			Type type = c.GetType();
			if (!lifecycleMethods.TryGetValue((type, methodName), out MethodInfo method))
				lifecycleMethods[(type, methodName)] = method = FindMethod(type, methodName, new object[0]);
			if (method != null)
				Invoke(method, c, null);
		}

		// The most derived instance method of that name (any access) whose parameters take the arguments.
		internal static MethodInfo FindMethod(Type type, string name, object[] args)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo method in t.GetMethods(flags)) {
					if (method.Name != name || method.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length != args.Length)
						continue;
					bool fits = true;
					for (int i = 0; i < args.Length; i++) {
						Type p = parameters[i].ParameterType;
						fits &= args[i] == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(args[i]);
					}
					if (fits)
						return method;
				}
			return null;
		}

		internal static void Invoke(MethodInfo method, object target, object[] args)
		{
			method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			co.Step();
			if (!co.done)
				coroutines.Add(co);
			return co;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// A running coroutine: null (or anything else) resumes next frame, WaitForSeconds once its time has passed.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		int yieldFrame;
		double resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool due
		{
			get {
				return Engine.frameCount > yieldFrame && Engine.now >= resumeAt - 1e-6;
			}
		}

		internal void Step()
		{
			if (!routine.MoveNext()) {
				done = true;
				return;
			}
			yieldFrame = Engine.frameCount;
			resumeAt = routine.Current is WaitForSeconds wait ? Engine.now + wait.seconds : 0;
		}
	}
}
