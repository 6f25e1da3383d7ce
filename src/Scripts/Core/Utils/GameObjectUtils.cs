using UnityEngine;

/// <summary>
/// Helpers over GameObjects: getting a component or adding it when missing, and the top of a hierarchy.
/// </summary>
public static class GameObjectUtils
{
    /// <summary>The component T of go, added to it first when go has none.</summary>
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (ObjectUtil.IsNull(component))
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    /// <summary>The root GameObject of the hierarchy go belongs to (go itself when it has no parent).</summary>
    public static GameObject FindRootParent(GameObject go)
    {
        Transform current = go.transform;
        while (current.parent != null)
        {
            current = current.parent;
        }
        return current.gameObject;
    }
}
