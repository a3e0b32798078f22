// Stand-in for UnityEngine.JsonUtility (Unity engine, not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// JSON of an object's serialized fields (public or [SerializeField], not static, readonly or
    /// [NonSerialized]) as Unity writes it: nested [Serializable] classes and structs as objects,
    /// arrays and List&lt;T&gt; as arrays, enums as numbers, engine objects as {"instanceID":n}.
    /// </summary>
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        /// <summary>
        /// The output is always compact; this stub has no ToJson overload with a prettyPrint flag
        /// and no FromJsonOverwrite, both of which Unity provides.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            using var stream = new MemoryStream();
            var options = new JsonWriterOptions
            {
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
            using (var writer = new Utf8JsonWriter(stream, options))
            {
                var type = obj.GetType();
                if (type.IsPrimitive || obj is string || obj is IEnumerable)
                {
                    writer.WriteStartObject();
                    writer.WriteEndObject();
                }
                else
                {
                    WriteObject(writer, obj, 0);
                }
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>A new T with the fields present in the JSON set; null for null or empty text.</summary>
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            var root = Parse(json);
            object result = Cloner.CreateInstance(type);
            ReadObject(root, ref result, 0);
            return result;
        }

        private static JsonElement Parse(string json)
        {
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                return doc.RootElement.Clone();
            }
        }

        private static List<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (var t in chain)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSupported(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            return list;
        }

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        private static bool IsSupported(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t))
            {
                var e = ElementType(t);
                return !e.IsArray && !IsList(e) && IsSupported(e);
            }
            if (t.IsValueType)
            {
                return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            }
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            foreach (var f in Fields(obj.GetType()))
            {
                var value = f.GetValue(obj);
                if (depth >= MaxDepth && !f.FieldType.IsPrimitive && f.FieldType != typeof(string) && !f.FieldType.IsEnum)
                {
                    continue;
                }
                writer.WritePropertyName(f.Name);
                WriteValue(writer, value, f.FieldType, depth);
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type == typeof(float))
            {
                writer.WriteRawValue(FormatReal(((float)value).ToString("R", CultureInfo.InvariantCulture)));
            }
            else if (type == typeof(double))
            {
                writer.WriteRawValue(FormatReal(((double)value).ToString("R", CultureInfo.InvariantCulture)));
            }
            else if (type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
            }
            else if (type == typeof(char))
            {
                writer.WriteNumberValue((char)value);
            }
            else if (type.IsPrimitive)
            {
                writer.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value is Object o && o ? o.GetInstanceID() : 0);
                writer.WriteEndObject();
            }
            else if (type.IsArray || IsList(type))
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (var item in (IEnumerable)value)
                    {
                        WriteValue(writer, item, ElementType(type), depth + 1);
                    }
                }
                writer.WriteEndArray();
            }
            else
            {
                WriteObject(writer, value ?? Cloner.CreateInstance(type), depth + 1);
            }
        }

        /// <summary>Unity writes whole reals with ".0"; NaN and infinities as in C#.</summary>
        private static string FormatReal(string s)
        {
            if (s == "NaN" || s.Contains("Infinity") || s == "∞" || s == "-∞")
            {
                return "\"" + s + "\"";
            }
            return s.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? s + ".0" : s;
        }

        private static void ReadObject(JsonElement element, ref object target, int depth)
        {
            if (element.ValueKind != JsonValueKind.Object || depth > MaxDepth)
            {
                return;
            }
            foreach (var f in Fields(target.GetType()))
            {
                if (element.TryGetProperty(f.Name, out var prop))
                {
                    try
                    {
                        f.SetValue(target, ReadValue(prop, f.FieldType, f.GetValue(target), depth));
                    }
                    catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is OverflowException)
                    {
                        // A value of the wrong kind leaves the field as it was, as Unity does.
                    }
                }
            }
        }

        private static object ReadValue(JsonElement e, Type type, object current, int depth)
        {
            if (type == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? "" : e.GetRawText();
            }
            if (type == typeof(bool))
            {
                return e.GetBoolean();
            }
            if (type == typeof(float))
            {
                return e.ValueKind == JsonValueKind.String ? float.Parse(e.GetString(), CultureInfo.InvariantCulture) : (float)e.GetDouble();
            }
            if (type == typeof(double))
            {
                return e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble();
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, e.GetInt64());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(e.TryGetInt64(out long l) ? (object)l : e.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return current;
            }
            if (type.IsArray || IsList(type))
            {
                if (e.ValueKind != JsonValueKind.Array)
                {
                    return current;
                }
                var elementType = ElementType(type);
                var items = new List<object>();
                foreach (var item in e.EnumerateArray())
                {
                    items.Add(ReadValue(item, elementType, elementType.IsValueType ? Activator.CreateInstance(elementType) : null, depth + 1));
                }
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            object target = current ?? Cloner.CreateInstance(type);
            ReadObject(e, ref target, depth + 1);
            return target;
        }
    }
}
