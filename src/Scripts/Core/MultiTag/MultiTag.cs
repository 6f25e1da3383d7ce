using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a GameObject several tags, where Unity allows one.
/// </summary>
public class MultiTag : MonoBehaviour
{
    public List<Tags> Tags = new List<Tags>();

    public bool ContainsTag(Tags tag)
    {
        return Tags.Contains(tag);
    }

    public void AddTag(Tags tag)
    {
        if (!Tags.Contains(tag))
        {
            Tags.Add(tag);
        }
    }
}
