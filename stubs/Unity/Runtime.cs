// Stand-in for the UnityScript and Boo runtime libraries that the decompiled scripts call
// (UnityScript.Lang.Array, Extensions, UnityBuiltins, UnityRuntimeServices, Boo.Lang.Runtime.RuntimeServices):
// they ship with Unity, which cannot be had here. Written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityScript
{
    internal static class Namespace { }
}

namespace Boo.Lang
{
    internal static class Namespace { }
}

namespace UnityScript.Lang
{
    /// <summary>A JavaScript-style growable list of objects.</summary>
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();

        public Array() { }
        /// <summary>An array of the given length, filled with null.</summary>
        public Array(int capacity) { for (int i = 0; i < capacity; i++) items.Add(null); }
        public Array(params object[] values) { items.AddRange(values); }
        public Array(IEnumerable values) { foreach (var v in values) items.Add(v); }

        public static implicit operator Array(System.Array values) => new Array((IEnumerable)values);

        public int length
        {
            get => items.Count;
            set { while (items.Count > value) items.RemoveAt(items.Count - 1); while (items.Count < value) items.Add(null); }
        }
        public object this[int index]
        {
            get => items[index];
            set { if (index >= items.Count) length = index + 1; items[index] = value; }
        }
        /// <summary>Adds one element, even when it is an array.</summary>
        public void Add(object value) => items.Add(value);
        /// <summary>Removes howMany elements at index, inserts the items there, returns the removed ones.</summary>
        public Array Splice(int index, int howMany, params object[] values)
        {
            var removed = new Array(items.Skip(index).Take(howMany).ToArray());
            items.RemoveRange(index, Math.Min(howMany, items.Count - index));
            items.InsertRange(index, values);
            return removed;
        }
        /// <summary>A new array: this one's elements, then each collection's.</summary>
        public Array Concat(params ICollection[] collections)
        {
            var r = new Array((IEnumerable)items);
            foreach (var c in collections) foreach (var v in c) r.Add(v);
            return r;
        }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        public override string ToString() => string.Join(",", items);
    }

    public static class Extensions
    {
        public static int get_length(System.Array a) => a.Length;
    }

    public static class UnityBuiltins
    {
        /// <summary>Leading integer of the text, as JavaScript's parseInt; 0 when none.</summary>
        public static int parseInt(string value)
        {
            value = (value ?? string.Empty).Trim();
            int i = 0;
            if (i < value.Length && (value[i] == '-' || value[i] == '+')) i++;
            while (i < value.Length && char.IsDigit(value[i])) i++;
            return int.TryParse(value.Substring(0, i), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : 0;
        }
        public static float parseFloat(string value) =>
            float.TryParse((value ?? string.Empty).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f;
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) => obj == null ? Enumerable.Empty<object>().GetEnumerator() : ((IEnumerable)obj).GetEnumerator();
        /// <summary>Writes a changed loop variable back into the collection; nothing to do for read-only ones.</summary>
        public static void Update(IEnumerator enumerator, object newValue) { }
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static int UnboxInt32(object value) => value switch
        {
            null => 0,
            int i => i,
            string s => int.Parse(s, CultureInfo.InvariantCulture),
            _ => Convert.ToInt32(value, CultureInfo.InvariantCulture)
        };
        public static float UnboxSingle(object value) => value switch
        {
            null => 0f,
            float f => f,
            string s => float.Parse(s, CultureInfo.InvariantCulture),
            _ => Convert.ToSingle(value, CultureInfo.InvariantCulture)
        };
        /// <summary>Equality as the dynamic languages see it: numbers by value, others by Equals.</summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null || rhs == null) return lhs == null && rhs == null;
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
            return lhs.Equals(rhs);
        }
        static bool IsNumber(object o) => o is int || o is float || o is double || o is long || o is short || o is byte || o is decimal || o is uint;
        /// <summary>String concatenation when either side is a string; numbers add.</summary>
        public static object op_Addition(object lhs, object rhs)
        {
            if (lhs is string || rhs is string || lhs == null || rhs == null) return Str(lhs) + Str(rhs);
            if (lhs is int a && rhs is int b) return a + b;
            return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) + Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
        }
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;
        public static string op_Addition(string lhs, object rhs) => lhs + Str(rhs);
        public static string op_Addition(object lhs, string rhs) => Str(lhs) + rhs;
        static string Str(object o) => o is float f ? f.ToString(CultureInfo.InvariantCulture) : Convert.ToString(o, CultureInfo.InvariantCulture);
        /// <summary>A .NET array becomes an Array; otherwise a cast or a conversion.</summary>
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (toType == typeof(UnityScript.Lang.Array) && value is System.Array a) return (UnityScript.Lang.Array)a;
            if (toType == typeof(string)) return Str(value);
            return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
        }
    }
}
