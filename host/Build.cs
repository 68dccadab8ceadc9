using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Makes scene objects in code, with the inspector values and persistent listeners that a scene
/// file would hold.
/// </summary>
public static class Build
{
    /// <summary>
    /// A new object under parent (none for a root), with an optional tag.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, string tag = null)
    {
        var gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.SetParent(parent, false);
        }
        if (tag != null)
        {
            gameObject.tag = tag;
        }
        return gameObject;
    }

    /// <summary>
    /// Adds a component and sets its serialized fields from name, value pairs.
    /// </summary>
    public static T Add<T>(GameObject gameObject, params object[] fields) where T : Component
    {
        var component = gameObject.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    /// <summary>
    /// Sets serialized fields from name, value pairs.
    /// </summary>
    public static void Set(object target, params object[] fields)
    {
        for (var i = 0; i < fields.Length; i += 2)
        {
            EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
        }
    }

    /// <summary>
    /// A button whose click runs onClick, as a persistent listener would (null: none).
    /// </summary>
    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        var button = Make(name, parent).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>
    /// A text object: a TextField shown through its TextMeshProUGUI.
    /// </summary>
    public static TextField Text(string name, Transform parent, string text = "")
    {
        var gameObject = Make(name, parent);
        gameObject.AddComponent<TextMeshProUGUI>().text = text;
        return gameObject.AddComponent<TextField>();
    }
}
