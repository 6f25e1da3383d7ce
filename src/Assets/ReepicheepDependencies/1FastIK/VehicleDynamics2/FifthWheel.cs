using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The fifth wheel of a tractor unit. It is coupled while a joint (the trailer's, or one of its own) joins the
    /// tractor's rigidbody with another body; the joints are looked for a few times a second.
    /// </summary>
    public class FifthWheel : MonoBehaviour, IFifthWheel
    {
        const float RefreshInterval = 0.25f;

        private Rigidbody tractorBody;
        private float nextRefresh;
        private bool isCoupled;

        public bool IsCoupled
        {
            get
            {
                if (Time.time >= nextRefresh) Refresh();
                return isCoupled;
            }
        }

        private void Refresh()
        {
            nextRefresh = Time.time + RefreshInterval;
            if (tractorBody == null) tractorBody = GetComponentInParent<Rigidbody>() ?? GetComponentInChildren<Rigidbody>();

            isCoupled = false;
            if (tractorBody == null) return;

            foreach (Joint joint in FindObjectsOfType<Joint>())
            {
                if (joint.connectedBody == null) continue;
                Rigidbody jointBody = joint.GetComponent<Rigidbody>();
                bool joinsTractor = joint.connectedBody == tractorBody || jointBody == tractorBody;
                if (joinsTractor && joint.connectedBody != jointBody)
                {
                    isCoupled = true;
                    return;
                }
            }
        }
    }
}
