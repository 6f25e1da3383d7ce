/*
 * Runs the OnHit, OnStay and OnExit scripts for one collider at a time, and can attach a halo
 * prefab as a child. While a collider is tracked, enter, stay and exit events from other colliders
 * are ignored until the tracked one exits.
 */
using System.Collections.Generic;
using MojoSharp.SmartObjects.Attributes;
using UnityEngine;

namespace MojoSharp.SmartObjects
{
    public class SmartTrigger : SmartObject
    {
        [SerializeField] private List<GameObject> Halos = new List<GameObject>();

        /// <summary>
        /// The collider currently inside; null when none is tracked.
        /// </summary>
        private Collider checkingCollider = null;

        [SmartMethod("Method Executed On Trigger Enter")]
        public void OnHit()
        {
            Execute("OnHit");
        }
        
        [SmartMethod("Method Executed On Trigger Stay")]
        public void OnStay()
        {
            Execute("OnStay");
        }
        
        [SmartMethod("Method Executed On Trigger Exit")]
        public void OnExit()
        {
            Execute("OnExit");
        }
        
        #region Unity methods
        
        private void OnTriggerEnter(Collider other)
        {
            if (checkingCollider != null) return;
            checkingCollider = other;
            OnHit();
        }

        private void OnTriggerStay(Collider other)
        {
            // Stay events run a script at most once per frame, because SmartObject.Execute runs
            // one script per object per frame.
            if (checkingCollider == null || checkingCollider != other) return;
            OnStay();
        }

        private void OnTriggerExit(Collider other)
        {
            if (checkingCollider == null || checkingCollider != other) return;
            checkingCollider = null;
            OnExit();
        }       
        
        #endregion
        
        public void SetHalo(int haloType, Vector3 size, Vector3 angle)
        {
            // We are going to start with 0 as CLEAR but we are going to miss an element if we start with 1
            haloType--;

            // A haloType of 1 selects Halos[0]; a value of 0 or less adds nothing, and a value
            // past the list's count throws ArgumentOutOfRangeException.
            if (haloType < 0) return;
            
            var newHalo = Instantiate(Halos[haloType]);
            newHalo.name = NameTemplates.tm_string_halo;
            newHalo.transform.SetParent(gameObject.transform);
            // The local values are set after parenting, so the halo sits at this object's origin
            // with the given rotation and scale, wherever it was placed in the world before.
            newHalo.transform.localPosition = Vector3.zero;
            newHalo.transform.localRotation = Quaternion.Euler(angle);
            newHalo.transform.localScale = size;
        }
    }
}
