// Stand-in for the Unity engine (UnityEngine): Object, the base of scene objects and assets, with Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Scene objects are cloned by reflection and destroyed by marking them. Unlike Unity, == is
	/// not overloaded here, so a destroyed object does not compare equal to null.
	/// </summary>
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		// Takes effect at the end of the current Engine.Frame.
		public static void Destroy(Object obj)
		{
			if (obj != null)
				Engine.pendingDestroys.Add(obj);
		}

		// The project only destroys GameObjects.
		public static void DestroyImmediate(Object obj)
		{
			GameObject go = (GameObject)obj;
			go.transform.SetParentRaw(null);
			RemoveTree(go);
		}

		static void RemoveTree(GameObject go)
		{
			go.destroyed = true;
			Engine.objects.Remove(go);
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children)
				RemoveTree(child.gameObject);
		}

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			if (place) {
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
			}
			Engine.AwakeTree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.active = source.activeSelf;
			Transform from = source.transform, to = go.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			to.SetParentRaw(parent);
			map[source] = go;
			foreach (Component c in source.components)
				map[c] = c is Transform ? to : go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in from.children)
				CloneTree(child.gameObject, to, map);
			return go;
		}

		// Copies the fields declared below Component (the script's own, Behaviour's and MonoBehaviour's).
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Private fields are copied too, where Unity's Instantiate keeps only serialized ones.
			// Lists and other non-Object references are shared with the original rather than
			// copied.
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(flags))
					field.SetValue(to, Remap(field.GetValue(from), map));
		}

		// References into the original hierarchy become references to the clone's counterparts.
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object obj)
				return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
			if (value is Object[] array) {
				var copy = (Object[])array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy[i] = (Object)Remap(copy[i], map);
				return copy;
			}
			return value;
		}
	}
}
