using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Represents a snow plow blade
    /// </summary>
    public partial class Blade : MonoBehaviour, IBlade
    {
        /// <summary>
        /// Side factor for mirrored blades. It multiplies the rotation angle, the gizmo offset, the
        /// bounds and the limit point.
        /// </summary>
        [SerializeField]
        float positionCorrection;
        [SerializeField]
        float maxTurnSpeed = 1f;
        /// <summary>
        /// Turn limits in degrees, with x the minimum and y the maximum; ClampTurn relies on that
        /// order.
        /// </summary>
        [SerializeField]
        Vector2 turnLimits;

        BoxCollider boxCollider;
        float snowDiff;
        float speed;
        TrapezoidalQuadrature integral;

        #region PUBLIC FIELDS

        /// <summary>
        /// The turn for the left or right, based on its positioning
        /// </summary>
        public float TurnInput
        {
            get;
            set;
        }

        /// <summary>
        /// The percentage of the turning
        /// </summary>
        public float TurnPercentage
        {
            get;
            private set;
        }

        /// <summary>
        /// The speed of the blade turning
        /// </summary>
        public float TurnSpeed
        {
            get;
            private set;
        }

        /// <summary>
        /// The current turn
        /// </summary>
        public float Turn
        {
            get;
            private set;
        }

        /// <summary>
        /// The current turn from minimum turn
        /// </summary>
        public float TurnFromMinimum
        {
            get;
            private set;
        }

        /// <summary>
        /// The range between the minimum and the maximum
        /// </summary>
        public float Range
        {
            get;
            private set;
        }

        /// <summary>
        /// Affected area of the blade
        /// </summary>
        public float AffectedArea
        {
            get;
            private set;
        }

        /// <summary>
        /// The affected height
        /// </summary>
        public float AffectedHeight
        {
            get;
            private set;
        }

        /// <summary>
        /// The distance which the snow is going to be thrown
        /// </summary>
        public float ThrowingDistance
        {
            get;
            private set;
        }

        /// <summary>
        /// The rate which the snow is removed
        /// </summary>
        public float RemovingRate
        {
            get;
            private set;
        }

        /// <summary>
        /// The total amount of accumulated snow removed
        /// </summary>
        public float SnowRemovedAccumulated
        {
            get;
            private set;
        }

        /// <summary>
        /// The limits of the blade's area
        /// </summary>
        public Bounds LocalBounds
        {
            get
            {
                return localBounds;
            }
        }

        /// <summary>
        /// The limit position of the area
        /// </summary>
        public Vector3 LimitPosition
        {
            get;
            private set;
        }

        #endregion

        Bounds localBounds;
        Vector2 percentageLimits;

        /// <summary>
        /// offset is derived in Awake and OnValidate from the serialized positionCorrection, so a
        /// value set here afterwards only affects rotation, bounds and the limit point.
        /// </summary>
        public void Configure(float positionCorrection, float initialTurnPercentage, bool percentageInverted)
        {
            /*
             * Since the signal X will be different depending on what side it is located, there is 
             * a position correction that will make the turn correct for both side
             */
            this.positionCorrection = positionCorrection;

            /*
             * This way, if it is inverted, the limit is inverted aswell, making the right side
             * 0% position corresponding to the left side 0% position
             */
            percentageLimits.x = percentageInverted ? turnLimits.y : turnLimits.x;
            percentageLimits.y = percentageInverted ? turnLimits.x : turnLimits.y;

            // Percentage 0 maps to percentageLimits.y and 1 maps to x, matching TurnPercentage.
            // Limits (-30, 30), not inverted, with 0.25 give 15. Lerp clamps the percentage, and
            // the turn is clamped only on the next update.
            float turn = Mathf.Lerp(percentageLimits.y, percentageLimits.x, initialTurnPercentage);
            Turn = turn;
        }

        private void Awake()
        {
            localBounds = new Bounds();

            // In order to calculate the affected area, it is assumed the blade has a pivot
            // in its middle. However, since the pivot must be in the vehicle, there is an offset
            // visually, and to fix that, we count this offset as the correction on the area
            // calculation.

            offset = Vector3.zero;
            offset.x = positionCorrection * 0.5f * size.x; // since the joint is in the middle
            offset.y = 0.5f * size.y; // since the pivot is in the bottom

            integral = new TrapezoidalQuadrature();
        }

        /// <summary>
        /// Turn is updated first because area, throwing distance, bounds and limit point all read
        /// it. Meant to run once per frame, since the integral steps by Time.deltaTime.
        /// </summary>
        public void UpdateBlade(float snowDiff, float speed)
        {
            this.snowDiff = snowDiff;
            // Reversing counts as standing still, so no snow is removed and nothing is thrown.
            this.speed = Mathf.Max(0, speed);

            UpdateTurn();
            CalculatedAffectedArea();
            CalculateSnowRemoved();
            CalculateThrowingDistance();
            CalculateBounds();
            CalculateLimitPosition ();
        }

        void UpdateTurn()
        {
            // Calculates the speed
            TurnSpeed = TurnInput * maxTurnSpeed;

            // Updates the turn
            float turnIncrement = TurnSpeed * Time.deltaTime;
            Turn += turnIncrement;
            // Clamped after the increment, so at a limit TurnSpeed reads 0 instead of the
            // commanded speed.
            ClampTurn();

            // Rotates the blade
            transform.localRotation = Quaternion.Euler(Vector3.up * Turn * positionCorrection);

            // First: inverse lerp
            TurnPercentage = Mathf.InverseLerp(percentageLimits.y, percentageLimits.x, Turn);

            // TurnPercentage above is 0 at percentageLimits.y and 1 at x, clamped. Range with
            // limits (-30, 30) is 60.
            Range = Mathf.Abs(turnLimits.x) + Mathf.Abs(turnLimits.y);

            // Degrees from the 0% end: 0.25 * 60 = 15.
            TurnFromMinimum = TurnPercentage * Range;
        }

        void ClampTurn()
        {
            if (Turn > turnLimits.y)
            {
                Turn = turnLimits.y;
                TurnSpeed = 0;
            }
			else if (Turn < turnLimits.x)
            {
                Turn = turnLimits.x;
                TurnSpeed = 0;
            }
        }

        void CalculatedAffectedArea()
        {
            // Snow above the blade's height isn't counted.
            AffectedHeight = Mathf.Min(snowDiff, size.y);
            // Blade width projected across the direction of travel, times height. Width 3, turn
            // 30° and height 0.2 give about 0.52.
            AffectedArea = size.x * Mathf.Cos(Turn * Mathf.Deg2Rad) * AffectedHeight;
        }

        void CalculateSnowRemoved()
        {
            // Volume per second swept at forward speed, summed with trapezoids over
            // Time.deltaTime.
            RemovingRate = AffectedArea * speed;

            integral.Update(RemovingRate, Time.deltaTime);

            SnowRemovedAccumulated = integral.SumArea;

        }

        void CalculateThrowingDistance()
        {
            float horizontalSpeed = speed * Mathf.Sin(Turn * Mathf.Deg2Rad);
            // v²/g is the range of a projectile launched at 45° with the sideways speed. Speed 5
            // at a turn of 30° gives 2.5 m/s and about 0.64; a turn of 0 throws nothing.
            ThrowingDistance = (horizontalSpeed * horizontalSpeed) / 9.81f;
        }

        /// <summary>
        /// Box from the pivot to the blade tip, in a frame that keeps the parent's rotation but not
        /// the blade's own turn, which is how the gizmo draws it.
        /// </summary>
        void CalculateBounds()
        {
            float angle = Turn * positionCorrection * Mathf.Deg2Rad;
            float hypotenuse = size.x;
            Vector3 origin = Vector3.zero;
            Vector3 max = Vector3.zero;

			float adjacent = hypotenuse * Mathf.Cos(angle) * positionCorrection;
            float opposite = hypotenuse * Mathf.Sin(angle) * -1 * positionCorrection;

            // Negative components go to origin and positive ones to max, so SetMinMax always gets
            // min ≤ max per axis. Width 2, angle 0, factor 1: x spans 0 to 2.
            if (adjacent > 0)
            {
                max.x = adjacent;
            }
            else
            {
                origin.x = adjacent;
            }

            if (opposite > 0)
            {
                max.z = opposite;
            }
            else
            {
                origin.z = opposite;
            }

            Vector3 above = transform.position;
            above.y += size.y;
            // Top of the blade expressed in local units, so the transform's scale is included.
            above = transform.InverseTransformPoint (above);
            max.y = above.y;


            localBounds.SetMinMax(origin, max);
        }

        void CalculateLimitPosition() {
            // Far top corner, with x mirrored by the side factor and y and z at full size,
            // converted to world space.
            Vector3 limitVector = this.size;
            limitVector.x = positionCorrection * limitVector.x;
            LimitPosition = this.transform.TransformPoint (limitVector);
        }

        private void OnDrawGizmos()
        {
            // LimitPosition is already in world space, so it is drawn before switching to the
            // local matrix.
            Gizmos.matrix = Matrix4x4.identity;
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(LimitPosition, 0.1f);

            Gizmos.matrix = transform.localToWorldMatrix;

            // Blade
            Gizmos.color = new Color(0.7f, 0.37f, 0.57f, 0.5f);
            Gizmos.DrawCube(offset, size);

            // Affected area
            Gizmos.color = new Color(1, 1, 1, 0.8f);
            Gizmos.DrawCube(new Vector3(offset.x, AffectedHeight / 2, offset.z), new Vector3(size.x, AffectedHeight, size.z));

            // Throwing distance
            Gizmos.color = Color.blue;
            Gizmos.DrawRay(Vector3.right * offset.x * 2, Vector3.forward * ThrowingDistance);

            // Bounds
            Quaternion rotationOnlyTwo = transform.rotation * Quaternion.Inverse(transform.localRotation);
            Gizmos.matrix = Matrix4x4.TRS(transform.position, rotationOnlyTwo, Vector3.one);
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireCube(localBounds.center, localBounds.size);
            Gizmos.DrawSphere(localBounds.min, 0.05f);
            Gizmos.DrawSphere(localBounds.max, 0.05f);

            // Return to default
            Gizmos.matrix = Matrix4x4.identity;

        }

        #region EDITOR
        private void OnValidate()
        {
            // Keeps the gizmo offset in step with inspector edits.
            offset = Vector3.zero;
            offset.x = positionCorrection * 0.5f * size.x; // since the joint is in the middle
            offset.y = 0.5f * size.y; // since the pivot is in the bottom
        }
        #endregion
    }
}
