/*
 * Records the physics state of an object in Awake and puts it back in Respawn. If the object has
 * its own Rigidbody, one entry holds its world pose. If not, there is one entry per direct child,
 * with local pose and FixedJoint data. Respawn indexes goStates by child position, so it needs
 * Awake to have run first, and it needs the children to keep the same count and order.
 */
using UnityEngine;

public class StatefulGODescriptor : MonoBehaviour {

    /// <summary>
    /// One snapshot per body. breakforce and connectedBody are only filled in when hasJoint is
    /// true.
    /// </summary>
    private struct GOState {
        public Rigidbody             ownRigidbody;
        public bool                  hasJoint;
        public float                 breakforce;
        public Rigidbody             connectedBody;
        public Quaternion            rotarion;
        public Vector3               position;
        public bool                  composedGO;
    }
    private GOState[] goStates;
    private Vector3   m_initialPosition;
    private Quaternion m_initialRotation;

    /// <summary>
    /// Awake this instance to save the GO bodies and joints initial states.
    /// </summary>
    private void Awake() {
        m_initialPosition = transform.position;
        m_initialRotation = transform.rotation;
        Rigidbody bodyRoot = GetComponent<Rigidbody>();

        if ( bodyRoot != null ) {
            // In the root-body case only the object itself is recorded, and its children are not
            // visited.
            goStates = new GOState[1];

            GOState goState = new GOState() {
                ownRigidbody = bodyRoot,
                composedGO   = false,
                position     = m_initialPosition,
                rotarion     = m_initialRotation
            };

            goStates[0] = goState;
        } else {
            // Only direct children are recorded, and grandchildren are not visited. A child with
            // no Rigidbody gets a null ownRigidbody.
            goStates = new GOState[transform.childCount];
            for(int i = 0; i < transform.childCount; i++) {
                Transform childTransform = transform.GetChild(i);
                GOState goState = new GOState() {
                    ownRigidbody = childTransform.GetComponent<Rigidbody>(),
                    position     = childTransform.localPosition,
                    rotarion     = childTransform.localRotation
                };

                // Only FixedJoint is captured; any other joint type on a child is not restored
                // later.
                FixedJoint joint = childTransform.GetComponent<FixedJoint>();
                if (joint != null) {
                    goState.hasJoint       = true;
                    goState.connectedBody  = joint.connectedBody;
                    goState.breakforce     = joint.breakForce;
                }
                goStates[i] = goState;
            }
        }
            
    }
    /// <summary>
    /// Raises the destroy event and clear goStates.
    /// </summary>
    private void OnDestroy() {
        // Drops the snapshot array when the component is destroyed.
        goStates = null;
    }

    /// <summary>
    /// Respawn this instance restoring the bodies and joints initial states.
    /// </summary>
    public void Respawn() {
        // restore GO transform
        transform.position = m_initialPosition;
        transform.rotation = m_initialRotation;
        // restore GO bodies
        Rigidbody bodyRoot = GetComponent<Rigidbody>();
        // The object is turned inactive and kinematic while it is moved, so physics does not act
        // on the pose change; Sleep then stops leftover motion before the body is made dynamic
        // again.
        if ( bodyRoot != null) {
            gameObject.SetActive(false);
            bodyRoot.isKinematic = true;

            GOState goState = goStates[0]; // always a root body
            // In this branch the stored pose equals m_initialPosition and m_initialRotation, so
            // these lines set the values that were already applied above.
            transform.position = goState.position;
            transform.rotation = goState.rotarion;
            bodyRoot.velocity        = Vector3.zero;
            bodyRoot.Sleep();
            bodyRoot.isKinematic = false;
            gameObject.SetActive(true);
        } else {
            for(int i = 0; i < transform.childCount; i++) {
                Transform childTransform = transform.GetChild(i);
                // Child i is matched to snapshot i. If more children exist than were recorded in
                // Awake, this index goes out of range.
                GOState goState = goStates[i];
                childTransform.gameObject.SetActive(false);
                Rigidbody childRigidBody = childTransform.GetComponent<Rigidbody>();
                if (childRigidBody != null) {
                    childRigidBody.isKinematic = true;
                }
                childTransform.localPosition = goState.position;
                childTransform.localRotation = goState.rotarion;
                // restore joint if it has
                if (goState.hasJoint) {
                    FixedJoint joint = childTransform.gameObject.GetComponent<FixedJoint>();
                    if (joint == null) {
                        // A joint that is no longer present, for example one Unity destroyed after
                        // its break force was exceeded, is added again before the stored settings
                        // are applied.
                        joint = childTransform.gameObject.AddComponent<FixedJoint>();
                    }
                    joint.connectedBody = goState.connectedBody;
                    joint.breakForce    = goState.breakforce;
                }

                if (childRigidBody != null) {
                    childRigidBody.velocity        = Vector3.zero;
                    childRigidBody.Sleep();
                    // The body becomes dynamic only after its pose and joint have been restored,
                    // and the child is reactivated last.
                    childRigidBody.isKinematic = false;
                }

                childTransform.gameObject.SetActive(true);
            }
        }
    }
}
