// The host example's scene helpers: objects as a scene file would hold them, prefabs, and blank placeholders
// for the fields a scene leaves to art (sprites named <field>[i], plain child objects named after the field).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    /// <summary>
    /// A 1×1 texture shared by every placeholder sprite.
    /// </summary>
    static readonly Texture2D blank = new Texture2D(1, 1);

    // how many placeholders an array field gets, where the default (10 sprites, 5 objects) doesn't fit
    static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
    {
        ["dayBtns"] = 7, ["stepNodes"] = 10, ["threePanels"] = 3, ["starImages"] = 3, ["starObs"] = 3, ["starArray"] = 15,
        ["itemsBtn"] = 6, ["itemBtnsSprOn"] = 6, ["itemBtnsSprOff"] = 6, ["selectedBtns"] = 3, ["unselectedBtns"] = 3,
        ["menuBtns"] = 3, ["btnsOn"] = 2, ["btnsOff"] = 2, ["needHideObs"] = 1,
        ["itemChaImages"] = 3, ["visibleChangeBtns"] = 4, ["starImageList"] = 3, ["levelIdxNumbers"] = 2,
    };

    // object names the scripts' ButtonClick switches read, where they differ from the field's name
    static readonly Dictionary<string, string> names = new Dictionary<string, string>
    {
        ["signUpBtn"] = "SignUp", ["getAwardBtn"] = "GetAwarBtn", ["getItemBtn"] = "GetBtn",
        ["backBtn"] = "ExitBtn", ["butItemBtn"] = "BuyItemBtn",
    };

    /// <summary>
    /// The object is parented with worldPositionStays false, so x and y are local to the parent and
    /// z is always 0. A tag is set only when one is given.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>An object with an Image, as most of the game's UI objects are.</summary>
    public static GameObject Img(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null)
    {
        GameObject go = Obj(name, parent, x, y, tag);
        go.AddComponent<Image>();
        return go;
    }

    /// <summary>
    /// Image first and then Button; callers that need the Button take it with GetComponent.
    /// </summary>
    public static GameObject Btn(string name, GameObject parent)
    {
        GameObject go = Img(name, parent);
        go.AddComponent<Button>();
        return go;
    }

    /// <summary>
    /// The object starts inactive unless active is true, so animation objects stay hidden until a
    /// script shows them.
    /// </summary>
    public static GameObject Anim(string name, GameObject parent, bool active = false)
    {
        GameObject go = Img(name, parent);
        go.AddComponent<Animation>();
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// setup configures a new object before EngineHost.MakePrefab turns it into a prefab. The
    /// method returns whatever MakePrefab returns.
    /// </summary>
    public static GameObject Prefab(string name, Action<GameObject> setup)
    {
        var go = new GameObject(name);
        setup(go);
        return EngineHost.MakePrefab(go);
    }

    public static T Script<T>(GameObject go) where T : MonoBehaviour => go.AddComponent<T>();

    /// <summary>Sets a script's [SerializeField] field, as the inspector does.</summary>
    public static void Set(MonoBehaviour script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(script, value);

    /// <summary>
    /// Named after its field, with index when it fills an array, so placeholders can be told apart;
    /// the pivot is centered.
    /// </summary>
    public static Sprite Placeholder(string name)
    {
        Sprite sprite = Sprite.Create(blank, new Rect(0, 0, 40, 40), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// Names in the names map win; otherwise the first letter is upper-cased, so "closeBtn" becomes
    /// "CloseBtn" while "backBtn" becomes "ExitBtn".
    /// </summary>
    static string Cap(string field) => names.TryGetValue(field, out string n) ? n : char.ToUpperInvariant(field[0]) + field.Substring(1);

    /// <summary>Fills the script's unset scene fields with blank placeholders (not prefab fields).</summary>
    public static T Fill<T>(T script) where T : MonoBehaviour
    {
        // Every placeholder object is created as a child of the script's own object.
        GameObject owner = script.gameObject;
        // Walks from the concrete type up to MonoBehaviour. DeclaredOnly lists each class's own
        // fields, so base-class fields are filled too and no field is visited twice.
        for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only fields an inspector would show: public fields or those marked
                // [SerializeField].
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                // Prefab fields are left for the scene builders, which assign real prefabs.
                if (f.Name.EndsWith("Prefab") || f.Name.EndsWith("Prefabs")) continue;
                object value = f.GetValue(script);
                // Unity's bool conversion treats a destroyed object as unset, so it is replaced
                // like a null.
                if (value is UnityEngine.Object o && o) continue;
                // A non-empty array counts as set; a null or empty array is refilled.
                if (value is Array a && a.Length > 0) continue;
                // Example: "dayBtns" gets 7, an unlisted Sprite[] gets 10 and any other unlisted
                // array gets 5. Single fields ignore n.
                int n = lengths.TryGetValue(f.Name, out int len) ? len : (f.FieldType == typeof(Sprite[]) ? 10 : 5);
                Type ft = f.FieldType;
                // Single objects take the Cap name, which scripts' ButtonClick switches read,
                // while array elements are named "field[i]". Fields of any type not listed here
                // stay unset.
                if (ft == typeof(Sprite)) f.SetValue(script, Placeholder(f.Name));
                else if (ft == typeof(Sprite[])) f.SetValue(script, Array(n, i => Placeholder(f.Name + "[" + i + "]")));
                else if (ft == typeof(GameObject)) f.SetValue(script, Img(Cap(f.Name), owner));
                else if (ft == typeof(GameObject[])) f.SetValue(script, Array(n, i => Img(f.Name + "[" + i + "]", owner)));
                else if (ft == typeof(Image)) f.SetValue(script, Img(Cap(f.Name), owner).GetComponent<Image>());
                else if (ft == typeof(Text)) f.SetValue(script, Obj(Cap(f.Name), owner).AddComponent<Text>());
                else if (ft == typeof(Button)) f.SetValue(script, Btn(Cap(f.Name), owner).GetComponent<Button>());
                else if (ft == typeof(Camera)) f.SetValue(script, Obj(Cap(f.Name), owner).AddComponent<Camera>());
                else if (ft == typeof(Transform) || ft == typeof(RectTransform)) f.SetValue(script, Obj(Cap(f.Name), owner).transform);
            }
        }
        return script;
    }

    static T[] Array<T>(int n, Func<int, T> make)
    {
        var items = new T[n];
        // make runs once per slot, in index order from 0.
        for (int i = 0; i < n; i++) items[i] = make(i);
        return items;
    }
}
