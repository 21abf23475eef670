using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Blank placeholders for the art, sound and prefabs that Unity keeps as assets: fills the fields
/// of a component that the scene builder left empty, as the Inspector would have them filled.
/// </summary>
static class Assets
{
	static GameObject holder;

	/// <summary>An inactive object that holds the prefabs, so they stay out of the running world.</summary>
	static Transform Holder {
		get {
			if (holder == null) {
				holder = new GameObject("Assets");
				holder.SetActive(false);
			}
			return holder.transform;
		}
	}

	public static GameObject Prefab(string name, params Type[] components) {
		var go = new GameObject(name);
		go.transform.parent = Holder;
		foreach (Type t in components) go.AddComponent(t);
		if (go.GetComponent<ParticleSystem>() == null) go.AddComponent<ParticleSystem>();
		return go;
	}

	static GameObject Child(GameObject owner, string name) {
		var go = new GameObject(name);
		go.transform.parent = owner.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>Fills the empty asset fields of every component of the object and its children.</summary>
	public static void FillAll(GameObject root) {
		foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true)) Fill(b, b.gameObject);
	}

	public static void Fill(object target, GameObject owner) {
		for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				object value = f.GetValue(target);
				Type type = f.FieldType;
				if (value is UnityEngine.Object && (UnityEngine.Object)value != null) continue;
				object made = Make(type, f.Name, owner);
				if (made != null && (value == null || value is UnityEngine.Object)) f.SetValue(target, made);
				else if (value == null && type.IsClass && type.IsSerializable && !type.IsArray && type != typeof(string)) {
					value = Activator.CreateInstance(type);
					f.SetValue(target, value);
				}
				if (value != null && !(value is UnityEngine.Object) && type.IsClass && type.IsSerializable && !type.IsArray && type != typeof(string))
					Fill(value, owner);
			}
		}
	}

	static object Make(Type type, string name, GameObject owner) {
		if (type == typeof(Mesh)) return new Mesh { name = name };
		if (type == typeof(Material)) return new Material { name = name };
		if (type == typeof(Sprite)) return new Sprite { name = name };
		if (type == typeof(Mesh[])) return Enumerable.Range(0, 26).Select(i => new Mesh { name = name + i }).ToArray();
		if (type == typeof(AudioSource)) return owner.AddComponent<AudioSource>();
		if (type == typeof(GameObject) && name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0) return Prefab(name);
		// A scene object the builder did not wire: a child of the owner carrying what the field asks for.
		if (type == typeof(GameObject)) return Child(owner, name);
		if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Namespace != null && type.Namespace.StartsWith("UnityEngine")) {
			GameObject child = Child(owner, name);
			return type == typeof(Transform) ? child.transform : (object)(child.GetComponent(type) ?? child.AddComponent(type));
		}
		return null;
	}
}
