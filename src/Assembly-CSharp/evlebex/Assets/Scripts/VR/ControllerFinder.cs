/*
 * Every 0.3 seconds, scans the direct children of this transform. It adds a ControllerChecker to
 * each child that has children of its own and removes the component from any child that has none.
 * The coroutine starts on enable and stops on disable, so scanning pauses while the object is
 * disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class ControllerFinder : MonoBehaviour
{
    public void OnEnable()
    {
        StartCoroutine(FindControllers());
    }

    public void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator FindControllers()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            foreach (Transform t in transform)
            {
                if(t.childCount > 0 && t.GetComponent<ControllerChecker>() == null)
                {
                    t.gameObject.AddComponent<ControllerChecker>();
                }
                if (t.childCount == 0 && t.GetComponent<ControllerChecker>() != null)
                {
                    // Destroy is deferred to the end of the frame, so the component still exists
                    // for the rest of this pass.
                    Destroy(t.GetComponent<ControllerChecker>());
                }
            }
        }
    }
}
