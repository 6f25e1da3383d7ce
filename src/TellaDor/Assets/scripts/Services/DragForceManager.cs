namespace TellaDor.Services
{
    using UnityEngine;
    using Random = UnityEngine.Random;

    /// <summary>
    /// The wind of the scenery: its main velocity (where it blows to, m/s, in world axes or in this object's axes)
    /// and, with gusts, a velocity that rises and falls around it. Pushes the rigidbodies given to it with the drag
    /// of the air moving past them.
    /// </summary>
    public class DragForceManager : MonoBehaviour
    {
        public Space space = Space.World;

        public Vector3 mainVelocity;

        public bool hasGusts;

        [Tooltip("Largest gust, as a part of the main velocity.")]
        [SerializeField]
        private float gustStrength = 0.3f;

        [Tooltip("Seconds between gusts.")]
        [SerializeField]
        private float gustPeriod = 4f;

        [Tooltip("½·ρ·Cd·A of the pushed bodies.")]
        [SerializeField]
        private float dragFactor = 1.5f;

        [SerializeField]
        private Rigidbody[] bodies = new Rigidbody[0];

        private float gust;
        private float gustTarget;
        private float nextGustTime;

        /// <summary>The wind velocity now, gusts included, in world axes.</summary>
        public Vector3 CurrentVelocity
        {
            get
            {
                var velocity = mainVelocity * (1f + gust);
                return space == Space.Self ? transform.TransformDirection(velocity) : velocity;
            }
        }

        public void SetBodies(Rigidbody[] rigidbodies)
        {
            bodies = rigidbodies ?? new Rigidbody[0];
        }

        private void FixedUpdate()
        {
            UpdateGust();
            var wind = CurrentVelocity;
            foreach (var body in bodies)
            {
                if (body == null || body.isKinematic)
                {
                    continue;
                }

                var relative = wind - body.velocity;
                body.AddForce(relative * relative.magnitude * dragFactor);
            }
        }

        private void UpdateGust()
        {
            if (!hasGusts)
            {
                gust = 0f;
                return;
            }

            if (Time.time >= nextGustTime)
            {
                gustTarget = Random.Range(-gustStrength, gustStrength);
                nextGustTime = Time.time + gustPeriod;
            }

            gust = Mathf.MoveTowards(gust, gustTarget, gustStrength * Time.fixedDeltaTime / Mathf.Max(0.1f, gustPeriod * 0.5f));
        }
    }
}
