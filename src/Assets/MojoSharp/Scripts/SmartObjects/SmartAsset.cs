/*
 * Turns each physics collision on this object into an "OnHit" execution, which is also exposed as
 * a named smart method.
 */
using MojoSharp.SmartObjects.Attributes;
using UnityEngine;

namespace MojoSharp.SmartObjects
{
    public class SmartAsset : SmartObject
    {
        [SmartMethod("Method Executed On Asset Hit")]
        public void OnHit()
        {
            Execute("OnHit");
        }

        private void OnCollisionEnter(Collision collision) {
            OnHit();
        }
    }
}
