using TellaDor.SimulatorModes;
using UnityEngine;

/// <summary>
/// Base of the creators of one descriptor type: Create finds the descriptor on a GameObject and returns a creator
/// bound to it; CreateGOs does the creator's work.
/// </summary>
public abstract class DescriptorCreators<TDescriptor, TCreator> : IDescriptorCreators
    where TDescriptor : Component
    where TCreator : DescriptorCreators<TDescriptor, TCreator>, new()
{
    /// <summary>Descriptor the creator works on.</summary>
    public TDescriptor Descriptor { get; protected set; }

    /// <summary>False when the last CreateGOs found the descriptor incomplete.</summary>
    public bool Validate { get; set; } = true;

    /// <summary>Creator for the first TDescriptor in root or its children (inactive ones too); null when there is none.</summary>
    public static TCreator Create(GameObject root)
    {
        if (ObjectUtil.IsNull(root))
        {
            return null;
        }
        TDescriptor descriptor = root.GetComponentInChildren<TDescriptor>(true);
        return ObjectUtil.IsNull(descriptor) ? null : Create(descriptor);
    }

    /// <summary>Creator bound to the given descriptor.</summary>
    public static TCreator Create(TDescriptor descriptor)
    {
        var creator = new TCreator();
        ((DescriptorCreators<TDescriptor, TCreator>)creator).Descriptor = descriptor;
        return creator;
    }

    public abstract void CreateGOs(Mode mode);

    /// <summary>Copy of original under parent (as Object.Instantiate).</summary>
    protected static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        return Object.Instantiate(original, parent);
    }
}
