/*
 * Creates and initializes one Context when the component wakes, then registers the active
 * SmartObjects in the loaded scenes with it. The RequireComponent attribute guarantees that the
 * GetComponent call finds a MainThreadHelper.
 */
using MojoSharp.Machine;
using MojoSharp.SmartObjects;
using UnityEngine;

namespace MojoSharp
{
    [RequireComponent(typeof(MainThreadHelper))]
    public class MojoManager : MonoBehaviour
    {
        public MainThreadHelper mainThreadHelper;

        public MojoSharp.Context.Context Context
        {
            get;
            private set;
        }

        public void Awake()
        {
            this.Context = new MojoSharp.Context.Context();
            this.Context.Init();

            mainThreadHelper = GetComponent<MainThreadHelper>();

            // SmartObjects that are inactive at this point, or spawned later, are not registered
            // here.
            foreach (SmartObject smartObject in FindObjectsOfType<SmartObject>())
            {
                this.Context.AddSmartObject(smartObject);
            }
        }
    }
}
