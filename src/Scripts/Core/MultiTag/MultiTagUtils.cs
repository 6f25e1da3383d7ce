using UnityEngine;

public static class MultiTagUtils
{
    public static bool HasTag(GameObject gameObject, Tags tag)
    {
        var multiTag = gameObject.GetComponent<MultiTag>();
        return multiTag != null && multiTag.ContainsTag(tag);
    }
}
