// Stand-in for Unity's serializer: serialized-field defaults, JsonUtility and Instantiate's
// copy of a hierarchy. JSON is parsed by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
                        yield return f;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static bool IsCustom(Type t) { return (t.IsClass || (t.IsValueType && !t.IsPrimitive && !t.IsEnum)) && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null | t.IsValueType; }
        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsCustom(t) || t.Assembly == typeof(Object).Assembly && t.IsValueType || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t);
        }

        /// <summary>As the serializer leaves a new component: strings "", arrays and lists empty, serializable classes new.</summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Fields(target.GetType()))
            {
                var v = f.GetValue(target);
                var t = f.FieldType;
                if (v != null && !(t.IsValueType && IsCustom(t))) { if (IsCustom(t)) FillDefaults(v, depth + 1); continue; }
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsCustom(t) && t.IsClass) { var o = Activator.CreateInstance(t, true); FillDefaults(o, depth + 1); f.SetValue(target, o); }
            }
        }

        // ---- JSON ----
        internal static object FromJson(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsEnum) return Enum.ToObject(t, e.ValueKind == JsonValueKind.Number ? e.GetInt64() : 0);
            if (t.IsPrimitive) return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetDouble(), t);
            if (t.IsArray || IsList(t))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => FromJson(x, et)).ToList() : new List<object>();
                var arr = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                if (t.IsArray) return arr;
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in arr) list.Add(x);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t)) return ObjectFromJson(e, t);
            var target = Activator.CreateInstance(t, true);
            Overwrite(e, target);
            return target;
        }
        internal static void Overwrite(JsonElement e, object target)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(target, FromJson(v, f.FieldType));
        }
        /// <summary>An asset written as its name with its fields (an AudioClip as its name and length).</summary>
        static object ObjectFromJson(JsonElement e, Type t)
        {
            if (e.ValueKind != JsonValueKind.Object || t.IsAbstract || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return null;
            var o = (Object)Activator.CreateInstance(t, true);
            if (e.TryGetProperty("name", out var n)) o.name = n.GetString();
            foreach (var p in e.EnumerateObject())
            {
                var f = t.GetField(p.Name, All) ?? t.GetField("_" + p.Name, All);
                if (f != null && p.Name != "name") f.SetValue(o, FromJson(p.Value, f.FieldType));
            }
            return o;
        }

        internal static void Write(Utf8JsonWriter w, object v)
        {
            if (v == null) { w.WriteNullValue(); return; }
            var t = v.GetType();
            if (v is string s) w.WriteStringValue(s);
            else if (v is bool b) w.WriteBooleanValue(b);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (v is float f) w.WriteNumberValue(f);
            else if (v is double d) w.WriteNumberValue(d);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (v is Object o) { w.WriteStartObject(); w.WriteNumber("instanceID", o.GetHashCode()); w.WriteEndObject(); }
            else if (v is IList list) { w.WriteStartArray(); foreach (var x in list) Write(w, x); w.WriteEndArray(); }
            else
            {
                w.WriteStartObject();
                foreach (var field in Fields(t)) { w.WritePropertyName(field.Name); Write(w, field.GetValue(v)); }
                w.WriteEndObject();
            }
        }

        // ---- Instantiate ----
        internal static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) copy.Add(Copy(x, map, depth + 1));
                return copy;
            }
            if (IsCustom(t) || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t))
            {
                var copy = Activator.CreateInstance(t, true);
                foreach (var f in Fields(t)) f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // Every instance field is copied as it stands, private and non-serialized ones
                // included, with references shared; Unity's Instantiate of such an object copies
                // only its serialized data.
                foreach (var f in original.GetType().GetFields(Serialization.All)) f.SetValue(copy, f.GetValue(original));
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = null;
            PlayerHost.Deferred(() =>
            {
                root = CloneTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            });
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name);
            g.activeSelfValue = src.activeSelf;
            g.tag = src.tag;
            map[src] = g;
            if (src.transform is RectTransform) PlayerHost.SwapTransform(g, new RectTransform());
            map[src.transform] = g.transform;
            foreach (var c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
                PlayerHost.Adopt(copy);
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.localPosition = ft.localPosition; tt.localRotation = ft.localRotation; tt.localScale = ft.localScale;
                if (ft is RectTransform fr) { var tr = (RectTransform)tt; tr.sizeDelta = fr.sizeDelta; tr.pivot = fr.pivot; }
                return;
            }
            if (from is Behaviour fb) ((Behaviour)to).enabledValue = fb.enabledValue;
            // Built-in stand-ins keep their whole state; the game's scripts only their serialized fields.
            for (var t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool builtIn = t.Assembly == typeof(Object).Assembly;
                var fields = builtIn ? t.GetFields(Serialization.All | BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly && !f.IsNotSerialized) : Serialization.Fields(t).Where(f => f.DeclaringType == t);
                foreach (var f in fields) f.SetValue(to, Serialization.Copy(f.GetValue(from), map, 0));
            }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try
            {
                using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                {
                    // Any type is created here, a MonoBehaviour or ScriptableObject too, while
                    // Unity's JsonUtility.FromJson rejects types derived from UnityEngine.Object.
                    var target = Activator.CreateInstance(type, true);
                    Serialization.Overwrite(doc.RootElement, target);
                    return target;
                }
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var stream = new System.IO.MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Serialization.Write(w, obj);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }
    }
}
