// The scene builders' small toolkit: objects by name under a parent, UI pieces with their listeners, and blank
// placeholders for the art the code reads (audio clips, sprites, materials, textures).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The scene files import these helpers with "using static"; Add is an extension method, so it
    /// is also called there as g.Add&lt;T&gt;().
    /// </summary>
    static class Build
    {
        /// <summary>A 3D object under the parent, with the components given.</summary>
        public static GameObject Go(string name, Transform parent, params Type[] types)
        {
            // The components are added as the object is created. With a null parent the object
            // stays at the scene root, and SetParent with false keeps local position, rotation and
            // scale rather than world ones.
            var go = new GameObject(name, types);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A UI object (RectTransform) under the parent, with the components given.</summary>
        public static GameObject Ui(string name, Transform parent, params Type[] types) =>
            Go(name, parent, new[] { typeof(RectTransform) }.Concat(types).ToArray());

        /// <summary>
        /// Returns the new component, so a builder can add and configure it in one expression.
        /// </summary>
        public static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();

        public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
        {
            // Goes through Ui, so the text object has a RectTransform; the text defaults to the
            // empty string.
            var t = Ui(name, parent).AddComponent<TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        /// <summary>A button with an image and a label as its first child, calling the listener as the scene's event would.</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick = null, string label = null)
        {
            // Image goes on before Button. The label child is named "Text", shows the name when no
            // label is given, and is the button's first child; the listener is only added when one
            // is passed.
            var go = Ui(name, parent, typeof(Image));
            var b = go.AddComponent<Button>();
            Text("Text", go.transform, label ?? name);
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static TMP_InputField Input(string name, Transform parent, UnityAction<string> onChanged = null)
        {
            var go = Ui(name, parent, typeof(Image));
            var f = go.AddComponent<TMP_InputField>();
            // The input field's text component is a child named "Text" created here.
            f.textComponent = Text("Text", go.transform);
            if (onChanged != null) f.onValueChanged.AddListener(onChanged);
            return f;
        }

        public static Slider Slider(string name, Transform parent, float min, float max, UnityAction<float> onChanged)
        {
            var s = Ui(name, parent, typeof(Image)).AddComponent<Slider>();
            // wholeNumbers makes every value an integer step between min and max.
            s.minValue = min; s.maxValue = max; s.wholeNumbers = true;
            s.onValueChanged.AddListener(onChanged);
            return s;
        }

        public static PopUp Popup(string name, Transform parent, bool open = false)
        {
            var go = Ui(name, parent, typeof(Image));
            // A closed pop-up is scaled to zero rather than deactivated, so its object and
            // components stay active.
            go.transform.localScale = open ? Vector3.one : Vector3.zero;
            return go.AddComponent<PopUp>();
        }

        /// <summary>The reusable confirmation pop-up: title, body, left and right buttons with their labels.</summary>
        public static ErrorPopup ErrorPopup(Transform parent)
        {
            var e = Popup("Error Popup", parent).gameObject.AddComponent<ErrorPopup>();
            e.titleText = Text("Title", e.transform);
            e.bodyText = Text("Body", e.transform);
            e.leftButton = Button("Left Button", e.transform);
            e.rightButton = Button("Right Button", e.transform);
            // Each label is found through the "Text" child that Button created.
            e.leftbuttonText = e.leftButton.GetComponentInChildren<TextMeshProUGUI>();
            e.rightbuttonText = e.rightButton.GetComponentInChildren<TextMeshProUGUI>();
            return e;
        }

        public static CanvasGroup Group(string name, Transform parent, float alpha)
        {
            var g = Ui(name, parent).AddComponent<CanvasGroup>();
            g.alpha = alpha;
            // An invisible group (alpha 0) lets clicks through; any alpha above 0 blocks them.
            g.blocksRaycasts = alpha > 0;
            return g;
        }

        /// <summary>Blank placeholders for every art field the game's components leave empty, as the scene's assets would fill them.</summary>
        public static void FillArt(GameObject root)
        {
            // Only MonoBehaviours from PopUp's assembly are touched, inactive ones included. Each
            // type below MonoBehaviour is walked with DeclaredOnly so base classes' private fields
            // are visited too. Only public or [SerializeField] fields, the ones Unity serializes,
            // are changed.
            foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.GetType().Assembly == typeof(PopUp).Assembly))
                for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                        object v = f.GetValue(c);
                        // The first Placeholder call only tests that the element type is art. A
                        // null or empty array is replaced with 40 placeholders named after the
                        // field plus their index, so a field "clips" gets "clips0" to "clips39"; a
                        // non-empty array is left alone.
                        if (f.FieldType.IsArray && Placeholder(f.FieldType.GetElementType(), f.Name) != null && (v == null || ((Array)v).Length == 0))
                        {
                            var a = Array.CreateInstance(f.FieldType.GetElementType(), 40);
                            for (int i = 0; i < a.Length; i++) a.SetValue(Placeholder(f.FieldType.GetElementType(), f.Name + i), i);
                            f.SetValue(c, a);
                        }
                        else if (v == null || (v is UnityEngine.Object o && o == null))
                        {
                            // A null field, or one Unity's overloaded == treats as null, gets a
                            // single placeholder named after the field; types Placeholder does not
                            // know stay null.
                            var p = Placeholder(f.FieldType, f.Name);
                            if (p != null) f.SetValue(c, p);
                        }
                    }
        }

        static object Placeholder(Type t, string name)
        {
            // Recognizes four art types, with Texture and Texture2D both getting a 64×64
            // Texture2D. Null means the type is not art, which FillArt uses to skip the field.
            if (t == typeof(AudioClip)) return new AudioClip(name, 1f);
            if (t == typeof(Sprite)) return new Sprite(name);
            if (t == typeof(Material)) return new Material((Shader)null) { name = name };
            if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(64, 64) { name = name };
            return null;
        }
    }
}
