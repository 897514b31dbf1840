/*
 * The scene builders' helper for the repeated shapes: plain objects, buttons and texts.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Build
{
    /// <summary>
    /// Creates the object with the given components already on it; the active flag is applied after
    /// parenting, so an object made under an inactive parent still keeps its own flag set to true.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // Passing false keeps the new object's local position, rotation and scale as given,
        // instead of adjusting them to hold its world placement.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component =>
        Obj(name, parent, active).AddComponent<T>();

    public static GameObject Button(string name, GameObject parent, UnityAction onClick = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active, typeof(Image), typeof(Button));
        if (onClick != null) go.GetComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    public static Text Text(string name, GameObject parent, bool active = true) => Add<Text>(name, parent, active);

    public static GameObject At(this GameObject go, float x, float y, float z)
    {
        // Sets the world position, not the local one, and returns the object so the call can
        // follow Obj.
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>The SDK object that every scene holds; a second one removes itself.</summary>
    public static void Sdk() => Add<SDK_Manager>("SDK");
}
