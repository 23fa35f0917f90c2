// Stand-in for Unity's Instantiate: clones a whole hierarchy with its components' serialized fields
// (public or [SerializeField]), deep-copying [Serializable] data, and remaps references inside the
// clone to the clone's own objects. New objects are awoken, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is GameObject || original is Component)
			{
				GameObject source = original as GameObject ?? ((Component)original).gameObject;
				Dictionary<Object, Object> map = new Dictionary<Object, Object>();
				GameObject copy = null;
				Engine.Build(() =>
				{
					bool wasPrefab = Engine.buildingPrefab;
					Engine.buildingPrefab = false;
					try
					{
						copy = CopyObjects(source, null, map);
						foreach (KeyValuePair<Object, Object> pair in map.ToList())
							if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
						copy.name = source.name + "(Clone)";
						if (position.HasValue) copy.transform.position = position.Value;
						if (rotation.HasValue) copy.transform.rotation = rotation.Value;
					}
					finally { Engine.buildingPrefab = wasPrefab; }
				});
				return map[original];
			}
			Object clone = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, clone, new Dictionary<Object, Object>());
			clone.name = original.name + "(Clone)";
			return clone;
		}

		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.activeSelfValue = source.activeSelfValue;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.SetParentInternal(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
			{
				Component cc = copy.AddComponentInternal(c.GetType());
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.ToList()) CopyObjects(child.gameObject, copy.transform, map);
			foreach (Component cc in copy.components.Skip(1)) Engine.ComponentAdded(cc);
			return copy;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null || f.DeclaringType.Assembly == typeof(Object).Assembly;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (!Serialized(f)) continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map));
				}
			}
			if (source is Behaviour b) ((Behaviour)target).enabled = b.enabled;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string) return value;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsValueType || type.GetCustomAttribute<SerializableAttribute>() != null && type.Assembly != typeof(object).Assembly)
			{
				if (type.IsValueType && type.Assembly == typeof(Object).Assembly) return value;
				object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Flags))
						if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			// Any other value, such as a dictionary or an instance of a class without
			// [Serializable], is shared with the original by reference here; Unity does not
			// serialize such fields, so a clone keeps the values its own constructor gives them.
			return value;
		}
	}
}
