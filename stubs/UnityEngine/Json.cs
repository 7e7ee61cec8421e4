// Stand-in for UnityEngine's JsonUtility (the Unity engine is not on this machine): fills the public and
// [SerializeField] fields of an object, [Serializable] nested classes/structs, arrays and Lists; enums are
// numbers. As with Unity, arrays and nested objects missing from the text are empty rather than null.
#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags are what Unity's serializer reads too
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Builds an instance of the requested type from JSON whose root must be an object. Read
	/// converts plain values, arrays and Lists directly; for other types it creates the value with
	/// Cloner.New and fills the writable public or [SerializeField] fields of the type and its
	/// bases that Nested accepts, giving such a field that the text lacks and that is still null an
	/// empty value, to depth 7.
	/// </summary>
	public static class JsonUtility
	{
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			using (JsonDocument document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
			{
				if (document.RootElement.ValueKind != JsonValueKind.Object)
					throw new ArgumentException("JSON must represent an object type.");
				return Read(document.RootElement, type, 0);
			}
		}

		static object Read(JsonElement e, Type type, int depth)
		{
			if (type == typeof(string))
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
			if (type == typeof(bool))
				return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0;
			if (type.IsEnum)
				return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt64());
			if (type.IsPrimitive || type == typeof(decimal))
			{
				if (e.ValueKind != JsonValueKind.Number)
					return Activator.CreateInstance(type);
				return e.TryGetInt64(out long whole) ? Convert.ChangeType(whole, type) : Convert.ChangeType(e.GetDouble(), type);
			}
			if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<object> items = new List<object>();
				if (e.ValueKind == JsonValueKind.Array)
					foreach (JsonElement x in e.EnumerateArray())
						items.Add(Read(x, item, depth + 1));
				if (type.IsArray)
				{
					Array array = Array.CreateInstance(item, items.Count);
					for (int i = 0; i < items.Count; i++)
						array.SetValue(items[i], i);
					return array;
				}
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object x in items)
					list.Add(x);
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type))
				return null;
			object result = Cloner.New(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Nested(f.FieldType))
						continue;
					if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(f.Name, out JsonElement value))
						f.SetValue(result, Read(value, f.FieldType, depth + 1));
					else if (f.GetValue(result) == null && depth < 7 && f.FieldType != typeof(string))
						f.SetValue(result, Read(default(JsonElement), f.FieldType, depth + 1));
				}
			return result;
		}

		/// <summary>Types the serializer writes for a field: plain values, arrays, Lists and [Serializable] types.</summary>
		static bool Nested(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Nested(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Nested(t.GetGenericArguments()[0]);
			return ((t.Attributes & TypeAttributes.Serializable) != 0 || t.IsValueType && t.Assembly == typeof(Object).Assembly) && !t.IsAbstract && !t.IsInterface
				&& !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}
	}
}
