/*
 * Lets the user vehicle knock a cone over once, and puts the cone back when the vehicle service
 * reports a completed spawn. Start caches the Rigidbody, the cone's colliders and its starting
 * pose. OnTriggerEnter turns the cone into a free physics body that ignores the vehicle and its
 * trailers, then launches it with a velocity and a torque. The spawn handler undoes this and
 * restores the stored pose, while knockedDown makes sure the knock happens only once between
 * resets.
 */
using System.Collections.Generic;
using TellaDor.Services.Audio;
using UnityEngine;
using VehicleDynamics;
using Zenject;

/// <summary>
/// Script to control a cone physics when the user vehicle presses it
/// </summary>
public partial class ConeInteraction : MonoBehaviour
{
    /// <summary>
    /// Only NORMAL lets OnTriggerEnter knock the cone; a knock sets KNOCKED and the spawn reset
    /// sets NORMAL again.
    /// </summary>
    public enum ConeStatus
    {
        NORMAL,
        KNOCKED,
        OFF
    }

    private const float DISTANCE_TO_CHECK = 1f;

    public ConeStatus knockedDown = ConeStatus.NORMAL;

    //Cone Throw Constants
    private const float AIR_FRICTION = 20f;
    //Gravity force;
    private const float GRAVITY = 9.8f;

    private IVehicleService _vehicleService;
    private IVehicle _query;

    private Rigidbody rb;

    private Transform userVehicle;

    private Transform myT;

    /// <summary>
    /// Every collider on the cone and its children, collected in Start and switched between trigger
    /// and solid all together.
    /// </summary>
    private Collider[] colliders;

    /// <summary>
    /// Colliders of the last vehicle (and its trailers) that hit the cone, kept so the reset can
    /// undo the ignored collisions.
    /// </summary>
    private List<Collider> vehicleColliders;

    private RaycastHit hit;

    private PlayingAudioId coneTouchSound;

    protected IGlobalAudioService globalAudioService;

    // Called to inject dependencies during gameobject construction
    [Inject]
    private void ResolveDependencies(IVehicleService vs,
        IGlobalAudioService _globalAudioService)
    {
        this._vehicleService = vs;
        this.globalAudioService = _globalAudioService;
        // Subscribed here so every completed spawn resets the cone.
        this._vehicleService.OnCompletedSpawn += VehicleService_OnCompletedSpawn;
    }

    private void VehicleService_OnCompletedSpawn()
    {
        knockedDown = ConeStatus.NORMAL;
        // Kinematic with no gravity keeps the cone fixed at the pose restored just below.
        rb.isKinematic = true;
        rb.useGravity = false;
        transform.position = originalPosition;
        transform.rotation = originalRotation;

        // As triggers, the cone colliders report the next vehicle through OnTriggerEnter instead
        // of blocking it.
        DisableColliders();
        // Null until some vehicle has hit the cone, in which case there are no ignored collisions
        // to undo.
        if (ObjectUtil.IsNotNull(vehicleColliders))
        {
            foreach (Collider collider in vehicleColliders)
            {
                foreach (Collider myCollider in colliders)
                {
                    Physics.IgnoreCollision(collider, myCollider, false);
                }
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
        myT = transform;
        colliders = GetComponentsInChildren<Collider>();
        originalPosition = transform.position;
        originalRotation = transform.rotation;
    }

    /// <summary>
    /// On trigger enters do the calculus to know how much to push the cone
    /// and if push it.
    /// </summary>
    /// <param name="other">Other.</param>
    private void OnTriggerEnter(Collider other)
    {
        // Skips other trigger volumes, so only a solid collider can knock the cone.
        if (other.isTrigger)
        {
            return;
        }

        if (knockedDown != ConeStatus.NORMAL)
        {
            return;
        }

        // Only objects on the P_UserVehicle layer knock the cone.
        if (LayerMask.LayerToName(other.gameObject.layer).Equals("P_UserVehicle"))
        {
            userVehicle = other.transform;

            Rigidbody vehicleRb = other.gameObject.GetComponent<Rigidbody>();
            // The Rigidbody is looked up on the collider's object, then in its children, then in
            // its parents.
            if (ObjectUtil.IsNull(vehicleRb)) vehicleRb = other.gameObject.GetComponentInChildren<Rigidbody>();
            if (ObjectUtil.IsNull(vehicleRb)) vehicleRb = other.gameObject.GetComponentInParent<Rigidbody>();

            vehicleColliders = new List<Collider>();
            vehicleColliders.AddRange(vehicleRb.gameObject.GetComponentsInChildren<Collider>());

            // Trailer colliders are added so that trailers also pass through the flying cone.
            if (_vehicleService.Trailers.Length > 0)
            {
                for (int i = 0; i < _vehicleService.Trailers.Length; i++)
                {
                    vehicleColliders.AddRange(_vehicleService.Trailers[i].GetComponentsInVehicle<Collider>());
                }
            }

            // Ignoring every vehicle and cone collider pair lets the now solid cone fly off
            // without being shoved by the vehicle body.
            foreach (var collider in vehicleColliders)
            {
                foreach (var myCollider in colliders)
                {
                    Physics.IgnoreCollision(collider, myCollider, true);
                }
            }
            
            // The cone becomes a normal physics body with solid colliders, so it falls and lands
            // on the ground.
            rb.isKinematic = false;
            rb.useGravity = true;
            EnableColliders();

            // Example: forward (0,0,1) and vehicle velocity z of 10 give (2, 0.75, 6), which is a
            // fixed sideways and upward part plus half the vehicle's z speed.
            knockSpeed =
                new Vector3(userVehicle.forward.x + 2f, 0.75f, userVehicle.forward.z + vehicleRb.velocity.z / 2);

            // With forward (0,0,1) the torque is (0,0,20).
            knockTorque = userVehicle.forward * AIR_FRICTION;

            rb.velocity = knockSpeed;
            rb.AddTorque(knockTorque);

            coneTouchSound = globalAudioService.PlayEvent(AudioConstants.Event.Collision_Low, _vehicleService.MainVehicle.Model3D);

            // Set last, so any later contact is ignored until the next reset.
            knockedDown = ConeStatus.KNOCKED;
        }
    }

    private void DisableColliders()
    {
        foreach(Collider c in colliders)
        {
            c.isTrigger = true;
        }
    }

    private void EnableColliders()
    {
        foreach(Collider c in colliders)
        {
            c.isTrigger = false;
        }
    }

}
