/*
 * Runs the scripts named OnEnter, OnStay and OnExit when any collider enters, stays in or leaves
 * this trigger. The string passed to Execute is the script key, so it must match the name used in
 * AddMethod. SmartObject runs at most one script per object per frame, so an enter and a stay
 * arriving in the same frame run only the first.
 */
using MojoSharp.SmartObjects.Attributes;
using UnityEngine;

namespace MojoSharp.SmartObjects
{
    public class SmartSpawnPoint : SmartObject
    {
        [SmartMethod("Method Executed On SpawnPoint Enter")]
        public void OnEnter()
        {
            Execute("OnEnter");
        }
        
        [SmartMethod("Method Executed On SpawnPoint Stay")]
        public void OnStay()
        {
            Execute("OnStay");
        }
        
        [SmartMethod("Method Executed On SpawnPoint Exit")]
        public void OnExit()
        {
            Execute("OnExit");
        }

        #region Unity Methods
        
        private void OnTriggerEnter(Collider other)
        {
            OnEnter();
        }

        private void OnTriggerStay(Collider other)
        {
            OnStay();
        }

        private void OnTriggerExit(Collider other)
        {
            OnExit();
        }
        
        #endregion
    }
}
