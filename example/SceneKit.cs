using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// What a saved scene would hold: objects with the game's scripts, hand-set values, and a blank
// placeholder for every other serialized field of an engine type.
public static class SceneKit
{
    public const int blankArrayLength = 20;
    public const string blanksName = "(blanks)";

    public static GameObject Make(string name, string tag = null, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return (T)go.AddComponent(typeof(T));
    }

    // An object placed at (x, y, z) from its parent.
    public static GameObject At(string name, GameObject parent, float x, float y, float z = 0f)
    {
        GameObject go = Make(name, null, parent != null ? parent.transform : null);
        Vector3 p = parent != null ? parent.transform.position : new Vector3(0f, 0f, 0f);
        go.transform.position = new Vector3(p.x + x, p.y + y, p.z + z);
        return go;
    }

    public static void MainCamera()
    {
        GameObject cam = Make("Main Camera", "MainCamera");
        Add<Camera>(cam);
    }

    // Fills every null serialized field of an engine type on the scripts of go and its children.
    public static void FillBlanks(GameObject go)
    {
        foreach (Component c in go.GetComponents(typeof(Component)))
        {
            if (!(c is MonoBehaviour)) continue;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if (f.GetValue(c) != null) continue;
                    // Only the engine's and plug-ins' types: the game's own scripts are wired by hand.
                    Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                    if (et.Assembly != typeof(GameObject).Assembly) continue;
                    if (f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(et))
                    {
                        Array a = Array.CreateInstance(f.FieldType.GetElementType(), blankArrayLength);
                        for (int i = 0; i < a.Length; i++) a.SetValue(Blank(f.FieldType.GetElementType(), f.Name + i), i);
                        f.SetValue(c, a);
                    }
                    else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(c, Blank(f.FieldType, f.Name));
                    }
                }
            }
        }
        for (int i = 0; i < go.transform.childCount; i++) FillBlanks(go.transform.GetChild(i).gameObject);
    }

    // FillBlanks for every object of the scene.
    public static void FillAll()
    {
        foreach (GameObject go in new List<GameObject>(Engine.objects))
            if (go.transform.parent == null && go.name != blanksName) FillBlanks(go);
    }

    static Transform blanks;

    // A blank placeholder of an engine type: an object of its own for a GameObject or a component.
    public static UnityEngine.Object Blank(Type type, string name)
    {
        if (blanks == null || !blanks) blanks = Make(blanksName).transform;
        if (type == typeof(GameObject)) return Make(name, null, blanks);
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = Make(name, null, blanks);
            return type == typeof(Transform) ? go.transform : go.AddComponent(type);
        }
        if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(8, 8, TextureFormat.RGB24, false);
        UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(type);
        o.name = name;
        return o;
    }
}
