// Stand-in of the Unity engine: JsonUtility over the public and [SerializeField] fields, as Unity serializes them.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        // Unity stops nesting serializable classes at this depth.
        private const int MaxDepth = 10;
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return string.Empty;
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                    WriteObject(writer, obj, obj.GetType(), 0);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = CreateInstance(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
                throw new ArgumentNullException("objectToOverwrite");
            if (string.IsNullOrEmpty(json))
                return;
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            using (document)
                ReadObject(document.RootElement, objectToOverwrite, 0);
        }

        private static FieldInfo[] Fields(Type type)
        {
            return s_Fields.GetOrAdd(type, t =>
            {
                // Base classes first, down to the engine's own Object types whose fields are not the script's.
                var chain = new List<Type>();
                for (; t != null && t != typeof(object) && t != typeof(ValueType) && !IsEngineObjectType(t); t = t.BaseType)
                    chain.Insert(0, t);
                var fields = new List<FieldInfo>();
                foreach (Type declaring in chain)
                    foreach (FieldInfo f in declaring.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly
                            && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType))
                            fields.Add(f);
                return fields.ToArray();
            });
        }

        private static bool IsEngineObjectType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t);
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return true;
            if (IsList(t))
            {
                Type element = ElementType(t);
                return !IsList(element) && IsSerializable(element);
            }
            // References to engine objects and UnityEvents are not written by this stand-in.
            if (typeof(Object).IsAssignableFrom(t) || IsEvent(t) || t.Assembly == typeof(object).Assembly)
                return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        private static bool IsEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.Events")
                    return true;
            return false;
        }

        private static bool IsList(Type t)
        {
            return (t.IsArray && t.GetArrayRank() == 1) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        private static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        }

        private static object CreateInstance(Type t)
        {
            if (t == typeof(string))
                return string.Empty;
            if (t.IsValueType)
                return Activator.CreateInstance(t);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj, Type type, int depth)
        {
            writer.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo f in Fields(type))
                {
                    writer.WritePropertyName(f.Name);
                    WriteValue(writer, f.GetValue(obj), f.FieldType, depth);
                }
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            if (type == typeof(string))
                writer.WriteStringValue((string)value ?? string.Empty);
            else if (type == typeof(bool))
                writer.WriteBooleanValue((bool)value);
            else if (type == typeof(float))
                writer.WriteNumberValue((float)value);
            else if (type == typeof(double))
                writer.WriteNumberValue((double)value);
            else if (type == typeof(ulong))
                writer.WriteNumberValue((ulong)value);
            else if (type.IsPrimitive || type.IsEnum)
                writer.WriteNumberValue(Convert.ToInt64(value));
            else if (IsList(type))
            {
                writer.WriteStartArray();
                if (value != null)
                    foreach (object item in (IList)value)
                        WriteValue(writer, item, ElementType(type), depth);
                writer.WriteEndArray();
            }
            else
                WriteObject(writer, value ?? CreateInstance(type), type, depth + 1);
        }

        private static void ReadObject(JsonElement element, object obj, int depth)
        {
            if (element.ValueKind != JsonValueKind.Object || depth > MaxDepth)
                return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                JsonElement value;
                if (element.TryGetProperty(f.Name, out value))
                    f.SetValue(obj, ReadValue(value, f.FieldType, f.GetValue(obj), depth));
            }
        }

        /// <summary>The value of a JSON element for a field of this type; a value of the wrong kind leaves the current one.</summary>
        private static object ReadValue(JsonElement element, Type type, object current, int depth)
        {
            JsonValueKind kind = element.ValueKind;
            if (type == typeof(string))
                return kind == JsonValueKind.String ? element.GetString() : current;
            if (type == typeof(bool))
                return kind == JsonValueKind.True || kind == JsonValueKind.False ? element.GetBoolean() : current;
            if (type.IsPrimitive || type.IsEnum)
            {
                if (kind != JsonValueKind.Number)
                    return current;
                if (type == typeof(float))
                    return element.GetSingle();
                if (type == typeof(double))
                    return element.GetDouble();
                long whole;
                if (!element.TryGetInt64(out whole))
                    whole = (long)element.GetDouble();
                if (type.IsEnum)
                    return Enum.ToObject(type, whole);
                return type == typeof(char) ? (object)(char)whole : Convert.ChangeType(whole, type);
            }
            if (IsList(type))
            {
                if (kind != JsonValueKind.Array)
                    return current;
                Type elementType = ElementType(type);
                IList items = type.IsArray ? Array.CreateInstance(elementType, element.GetArrayLength()) : (IList)Activator.CreateInstance(type);
                int i = 0;
                foreach (JsonElement item in element.EnumerateArray())
                {
                    object value = ReadValue(item, elementType, CreateInstance(elementType), depth + 1);
                    if (type.IsArray)
                        items[i++] = value;
                    else
                        items.Add(value);
                }
                return items;
            }
            object target = current ?? CreateInstance(type);
            ReadObject(element, target, depth + 1);
            return target;
        }
    }
}
