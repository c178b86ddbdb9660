using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds the objects of the "Title" and "Main" scenes in code, with the components,
/// serialized fields, names, tags and button clicks a scene file would give them, and registers
/// the builders with the scene manager. The player calls Register and then loads "Title".
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Title", BuildTitle);
        SceneManager.Register("Main", BuildMain);
    }

    // A new object under parent (a root object when parent is null), tagged when tag is given.
    static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        if (tag != null)
        {
            go.tag = tag;
        }
        return go;
    }

    static T Obj<T>(string name, Transform parent = null, string tag = null) where T : Component, new()
    {
        return Obj(name, parent, tag).AddComponent<T>();
    }

    // A panel that fades in when it opens: a CanvasGroup at alpha 0, inactive until opened.
    static Transform Panel(string name, Transform parent)
    {
        var go = Obj(name, parent);
        go.AddComponent<CanvasGroup>().alpha = 0f;
        go.SetActive(false);
        return go.transform;
    }

    // A button named after the handler its click calls; returns its image.
    static Image Btn(string name, Transform parent, UnityAction click)
    {
        var image = Obj<Image>(name, parent);
        image.gameObject.AddComponent<Button>().onClick.AddListener(click);
        return image;
    }

    // A mask (or cover) over a button, named after it: while active it takes the button's taps.
    static GameObject Mask(Image button)
    {
        return Obj<Image>(button.name + "Mask", button.transform).gameObject;
    }

    // A held control: pointer down and pointer up call their handlers.
    static GameObject Hold(string name, Transform parent, UnityAction down, UnityAction up)
    {
        var go = Obj(name, parent);
        var trigger = go.AddComponent<EventTrigger>();
        var downEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        downEntry.callback.AddListener(d => down());
        trigger.triggers.Add(downEntry);
        var upEntry = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
        upEntry.callback.AddListener(d => up());
        trigger.triggers.Add(upEntry);
        return go;
    }

    // Takes an object out of the scene as a prefab: an asset that is only cloned.
    static GameObject Prefab(GameObject go)
    {
        Host.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// Sets a field by reflection, private or not, as Unity's serializer does.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        var info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (info == null)
        {
            throw new MissingFieldException(target.GetType().Name, field);
        }
        info.SetValue(target, value);
    }

    /// <summary>
    /// Fills the serialized GameObject, Text, Image and Sprite fields of c that are still null with
    /// a plain object under parent named after the field (a placeholder sprite of that name). An
    /// array is filled, element by element named field + index, only while all of it is null. When
    /// fields are named only those are filled.
    /// </summary>
    static void Fill(Component c, Transform parent, params string[] fields)
    {
        foreach (var info in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            var type = info.FieldType.IsArray ? info.FieldType.GetElementType() : info.FieldType;
            if (type != typeof(GameObject) && type != typeof(Text) && type != typeof(Image) && type != typeof(Sprite))
            {
                continue;
            }
            if (!info.IsPublic && !info.IsDefined(typeof(SerializeField), false))
            {
                continue;
            }
            if (fields.Length > 0 && Array.IndexOf(fields, info.Name) < 0)
            {
                continue;
            }
            if (info.FieldType.IsArray)
            {
                var array = (UnityEngine.Object[])info.GetValue(c);
                if (array == null || Array.Exists(array, e => e != null))
                {
                    continue;
                }
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = Make(type, info.Name + i, parent);
                }
            }
            else if ((UnityEngine.Object)info.GetValue(c) == null)
            {
                info.SetValue(c, Make(type, info.Name, parent));
            }
        }
    }

    // The plain object Fill makes for a field of one of its types.
    static UnityEngine.Object Make(Type type, string name, Transform parent)
    {
        if (type == typeof(GameObject))
        {
            return Obj(name, parent);
        }
        if (type == typeof(Text))
        {
            return Obj<Text>(name, parent);
        }
        if (type == typeof(Image))
        {
            return Obj<Image>(name, parent);
        }
        return Resources.Load<Sprite>(name);
    }
}
