// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUIStyleState, GUISkin): Unity cannot be had
// here. Nothing is drawn: each call of a frame's OnGUI pass is recorded (kind, rect after GUI.matrix,
// text or texture name) for the host to print; a click the host queues goes to the first Button whose
// rect holds it; a text field that holds the last click takes the text the host typed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor;
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = string.Empty;
        public Font font;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            name = other.name; font = other.font; alignment = other.alignment; normal = other.normal;
        }
        /// <summary>A style looked up by name in the current skin (a new one when the skin has none).</summary>
        public static implicit operator GUIStyle(string styleName) =>
            (styleName == "textfield" ? GUI.skin.textField : styleName == "button" ? GUI.skin.button : styleName == "label" ? GUI.skin.label : null)
            ?? new GUIStyle { name = styleName };
    }

    [Serializable]
    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle { name = "label" },
            button = new GUIStyle { name = "button" }, textField = new GUIStyle { name = "textfield" };
    }

    public static class GUI
    {
        public class Entry
        {
            public string Kind, Text;
            public Rect Rect;
            public override string ToString() => $"{Kind} {Rect} {Text}";
        }

        static List<Entry> current = new List<Entry>();
        /// <summary>What the last finished OnGUI pass drew, in order.</summary>
        public static IReadOnlyList<Entry> LastFrame { get; private set; } = new List<Entry>();
        static Vector2? pendingClick;
        static Vector2? focus;
        static string typed;
        static GUISkin _skin;
        /// <summary>A default skin stands in while none is set.</summary>
        public static GUISkin skin { get => _skin ??= new GUISkin(); set => _skin = value; }
        public static Matrix4x4 matrix = Matrix4x4.identity;

        /// <summary>Queues a click at screen coordinates for the next OnGUI pass; it also focuses a text field there.</summary>
        public static void Click(float x, float y) { pendingClick = new Vector2(x, y); focus = pendingClick; }
        /// <summary>Text for the field that holds the last click, taken in the next OnGUI pass.</summary>
        public static void Type(string text) => typed = text;

        internal static void BeginFrame() { current = new List<Entry>(); matrix = Matrix4x4.identity; }
        internal static bool HasClick => pendingClick != null;
        internal static Vector2? ClickPoint => pendingClick;
        internal static void DropClick() => pendingClick = null;
        internal static void EndFrame() { LastFrame = current; pendingClick = null; }

        static Rect ToScreen(Rect r)
        {
            Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint(new Vector3(r.xMax, r.yMax, 0));
            return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
        }
        static Rect Record(string kind, Rect r, string text)
        {
            var s = ToScreen(r);
            current.Add(new Entry { Kind = kind, Rect = s, Text = text });
            return s;
        }
        static string Name(Texture t) => t == null ? "(none)" : "[" + t.name + "]";

        static bool Clicked(Rect screen)
        {
            if (pendingClick is Vector2 p && screen.Contains(p)) { pendingClick = null; return true; }
            return false;
        }

        public static bool Button(Rect position, string text) => Clicked(Record("Button", position, text));
        public static bool Button(Rect position, string text, GUIStyle style) => Clicked(Record("Button", position, text));
        public static bool Button(Rect position, Texture image) => Clicked(Record("Button", position, Name(image)));
        public static bool Button(Rect position, Texture image, GUIStyle style) => Clicked(Record("Button", position, Name(image)));

        public static void Label(Rect position, string text) => Record("Label", position, text);
        public static void Label(Rect position, string text, GUIStyle style) => Record("Label", position, text);
        public static void Label(Rect position, Texture image) => Record("Label", position, Name(image));
        public static void Label(Rect position, Texture image, GUIStyle style) => Record("Label", position, Name(image));

        public static void DrawTexture(Rect position, Texture image) => Record("Texture", position, Name(image));
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => Record("Texture", position, Name(image));
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) => Record("Texture", position, Name(image));
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => Record("Texture", position, Name(image));

        static string Field(Rect position, string text, int maxLength, char? mask)
        {
            var s = ToScreen(position);
            if (typed != null && focus is Vector2 f && s.Contains(f)) { text = typed; typed = null; }
            text ??= string.Empty;
            if (maxLength > 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
            Record(mask == null ? "TextField" : "PasswordField", position, mask == null ? text : new string(mask.Value, text.Length));
            return text;
        }
        public static string TextField(Rect position, string text) => Field(position, text, -1, null);
        public static string TextField(Rect position, string text, int maxLength) => Field(position, text, maxLength, null);
        public static string TextField(Rect position, string text, GUIStyle style) => Field(position, text, -1, null);
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) => Field(position, text, maxLength, null);
        public static string PasswordField(Rect position, string password, char maskChar) => Field(position, password, -1, maskChar);
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength) => Field(position, password, maxLength, maskChar);
    }
}
