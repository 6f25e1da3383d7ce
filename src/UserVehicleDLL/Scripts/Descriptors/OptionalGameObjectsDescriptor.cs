/*
 * Holds GameObjects that are shown only when a condition holds; the condition is true by default.
 * Apply turns all of them on if the condition passes and leaves them as they are otherwise, while
 * subclasses use DeactiveAll and ActiveOnly for finer control. Validation requires a non-empty
 * list with no null entries, and in edit mode every entry must be inactive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Container for conditional GameObjects
/// </summary>
public class OptionalGameObjectsDescriptor : BaseVehicleDescriptor
{
    public List<GameObject> optionalGameObjects;

    protected Func<bool> condition = () => { return true; };

    public void Apply(Func<bool> condition)
    {
        // The condition is stored, so later calls to Apply() reuse it.
        this.condition = condition;
        Apply();
    }

    public virtual void Apply()
    {
        if (condition())
        {
            ActiveAll();
        }
    }

    protected void ActiveAll()
    {
        optionalGameObjects.ForEach(go => { go.SetActive(true); });
    }

    protected void DeactiveAll()
    {
        optionalGameObjects.ForEach(go => { go.SetActive(false); });
    }

    protected void ActiveOnly(int index)
    {
        DeactiveAll();
        // index must be within the list; for example index 3 in a list of three throws after all
        // objects are hidden.
        optionalGameObjects[index].SetActive(true);
    }

    public override bool ValidateDescriptor()
    {
        if (ObjectUtil.IsNull(optionalGameObjects) || 0 == optionalGameObjects.Count)
        {
            ValidateMsg = "Optional Game Object List can not be 0";
            return false;
        }

        for (int i = 0; i < optionalGameObjects.Count; i++)
        {
            GameObject go = optionalGameObjects[i];

            if (go == null)
            {
                ValidateMsg = "Element: " + i + " can not be null";
                return false;
            }

            // Only enforced outside play mode, where the objects must start inactive.
            if (!Application.isPlaying && go.activeInHierarchy)
            {
                ValidateMsg = "Element: " + i + ". Name: " + go.name + " is active. Disable the GameObject";
                return false;
            }
        }

        return base.ValidateDescriptor();
    }
}
