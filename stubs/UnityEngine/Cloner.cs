// Stand-in for the game engine (not on these machines): Instantiate's deep copy, which copies only
// serialized fields, and the loader's filling of empty serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		/// Copies the hierarchy as "X(Clone)"; references inside it point to the copies.
		internal static Object instantiate(Object original)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = copy_tree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach(var pair in map) {
				if(pair.Key is Component) copy_fields(pair.Key, pair.Value, pair.Key.GetType(), map);
			}
			bool was = false;
			Engine.add_root(copy);
			Engine.on_activation_changed(copy, was);
			return map[original];
		}

		static GameObject copy_tree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false, source.transform is RectTransform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.isStatic = source.isStatic;
			if(!source.activeSelf) copy.SetActive(false);
			if(parent != null) copy.transform.SetParent(parent, false);
			foreach(var c in source.components) {
				if(c is Transform) continue;
				var clone = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.attach(clone);
				map[c] = clone;
			}
			foreach(var child in source.transform.children) copy_tree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void copy_fields(object source, object target, Type type, Dictionary<Object, Object> map)
		{
			for(var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach(var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if(is_serialized(f)) f.SetValue(target, copy_value(f.GetValue(source), f.FieldType, map));
				}
			}
		}

		/// Fills empty serialized strings, arrays, lists and serializable classes, as loading does.
		internal static void normalize(object target)
		{
			for(var t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach(var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if(!is_serialized(f) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
					var value = f.GetValue(target);
					if(value == null) f.SetValue(target, copy_value(null, f.FieldType, null));
					else if(is_serializable_class(f.FieldType)) normalize(value);
				}
			}
		}

		static bool is_serialized(FieldInfo f)
		{
			if(f.IsInitOnly) return false;
			if(!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return is_serializable_type(f.FieldType);
		}

		/// <summary>
		/// Arrays and lists nest here, so int[][] or a List of arrays counts as serialized and is
		/// copied. Unity does not serialize jagged arrays or nested containers.
		/// </summary>
		static bool is_serializable_type(Type t)
		{
			if(t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if(t.IsArray) return t.GetArrayRank() == 1 && is_serializable_type(t.GetElementType());
			if(is_list(t)) return is_serializable_type(t.GetGenericArguments()[0]);
			if(t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			return is_serializable_class(t);
		}

		static bool is_serializable_class(Type t)
		{
			return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
				&& t != typeof(string) && !t.IsArray && !t.IsGenericType
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"))
				&& t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool is_list(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object copy_value(object value, Type type, Dictionary<Object, Object> map)
		{
			var obj = value as Object;
			if(obj != null) {
				Object mapped;
				return map != null && map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			if(typeof(Object).IsAssignableFrom(type)) return null;
			if(type == typeof(string)) return value ?? string.Empty;
			if(type.IsArray) {
				var source = (Array)value;
				var elem = type.GetElementType();
				var array = Array.CreateInstance(elem, source == null ? 0 : source.Length);
				for(int i = 0; i < array.Length; i++) array.SetValue(copy_value(source.GetValue(i), elem, map), i);
				return array;
			}
			if(is_list(type)) {
				var list = (IList)Activator.CreateInstance(type);
				var elem = type.GetGenericArguments()[0];
				if(value != null) foreach(var v in (IList)value) list.Add(copy_value(v, elem, map));
				return list;
			}
			if(is_serializable_class(type)) {
				var instance = Activator.CreateInstance(type, true);
				if(value != null) copy_fields(value, instance, type, map);
				return instance;
			}
			return value;
		}
	}
}
