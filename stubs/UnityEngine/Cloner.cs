// Stand-in for Unity's Object.Instantiate (the Unity engine is not on this machine): a deep copy of a
// GameObject tree and its components. Serialized fields (public or [SerializeField]; [Serializable] nested
// classes/structs, arrays and Lists) are copied, and references into the copied tree point at the copy.
#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags are what Unity's serializer reads too
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original)
		{
			if (original is Material material)
				return new Material(material);
			if (original is GameObject || original is Component)
			{
				GameObject source = original as GameObject ?? ((Component)original).gameObject;
				Dictionary<Object, Object> map = new Dictionary<Object, Object>();
				GameObject copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component)
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
				if (!Engine.loading)
					Engine.Sync(copy);
				return map[original];
			}
			Object clone = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, clone, original.GetType(), new Dictionary<Object, Object>(), 0);
			clone.name = original.name + "(Clone)";
			return clone;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			if (source.transform is RectTransform)
				copy.transform.ReplaceWith(new RectTransform());
			map[source] = copy;
			map[source.transform] = copy.transform;
			for (int i = 1; i < source.components.Count; i++)
				map[source.components[i]] = copy.AddRaw(source.components[i].GetType());
			foreach (Transform child in source.transform.children)
			{
				Transform t = CopyTree(child.gameObject, map).transform;
				t.parentRef = copy.transform;
				copy.transform.children.Add(t);
			}
			return copy;
		}

		/// <summary>Engine classes copy every field not marked [NonSerialized]; project classes follow Unity's rules.</summary>
		static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly)
						continue;
					object value = f.GetValue(source);
					if (t.Assembly == typeof(Object).Assembly)
						f.SetValue(target, value is Object o && map.TryGetValue(o, out Object m) ? m : value);
					else if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Supported(f.FieldType))
						f.SetValue(target, Copy(value, f.FieldType, map, depth));
				}
		}

		/// <summary>Whether Unity's serializer would keep a field of this type.</summary>
		static bool Supported(Type t)
		{
			if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Supported(t.GetElementType());
			// A list of lists or of arrays passes this check and gets copied, though Unity's
			// serializer keeps no such nested collections.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Supported(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
				return true;
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface && !t.IsGenericTypeDefinition
				&& !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type))
				return value is Object o && map.TryGetValue(o, out Object m) ? m : value;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType && type.Assembly == typeof(Object).Assembly)
				return value;
			if (type.IsArray)
			{
				Array source = value as Array;
				Array copy = Array.CreateInstance(type.GetElementType(), source?.Length ?? 0);
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Copy(source.GetValue(i), type.GetElementType(), map, depth), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				if (value is IList source)
					foreach (object item in source)
						copy.Add(Copy(item, type.GetGenericArguments()[0], map, depth));
				return copy;
			}
			// Below seven levels of nesting a class field comes out null and a struct comes out
			// default here, while Unity's serializer goes down to a depth limit of 10.
			if (depth >= 7)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			object result = New(type);
			if (result is UnityEventBase e)
			{
				if (value is UnityEventBase source)
					e.CopyFrom(source, o => map.TryGetValue(o, out Object m) ? m : o);
				return e;
			}
			if (value != null)
				CopyFields(value, result, type, map, depth + 1);
			return result;
		}

		internal static object New(Type type)
		{
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
				return Activator.CreateInstance(type, true);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}
	}
}
