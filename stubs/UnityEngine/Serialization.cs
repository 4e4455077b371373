// Stand-in for Unity's serialization as Instantiate uses it: the serialized fields of a component
// (public or [SerializeField], not [NonSerialized]) are copied to the clone, and references into
// the cloned tree point into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for(Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType))
						yield return f;
		}

		internal static bool Serializable(Type t)
		{
			if(t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if(t.IsValueType) return t.Namespace == "UnityEngine";
			if(t.IsArray) return Serializable(t.GetElementType());
			if(t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static void Copy(object from, object to, Dictionary<Object, Object> map)
		{
			foreach(FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Clone(f.GetValue(from), map));
		}

		static object Clone(object v, Dictionary<Object, Object> map)
		{
			// Null stays null here; Unity's clone gets an empty array or list, or a new object,
			// for such fields.
			if(v == null) return null;
			Object o = v as Object;
			if(o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Type t = v.GetType();
			if(t.IsValueType || v is string) return v;
			if(t.IsArray)
			{
				Array a = (Array)v, copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for(int i = 0; i < a.Length; i++) copy.SetValue(Clone(a.GetValue(i), map), i);
				return copy;
			}
			if(v is IList)
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach(object e in (IList)v) list.Add(Clone(e, map));
				return list;
			}
			object obj = Activator.CreateInstance(t, true);
			Copy(v, obj, map);
			return obj;
		}
	}
}
