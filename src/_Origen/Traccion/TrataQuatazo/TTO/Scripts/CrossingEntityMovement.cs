/*
 * Moves a crossing entity such as a pedestrian along its own forward axis at a speed given in
 * km/h, and changes that speed gradually. Every 0.1 s it snaps the entity onto the ground layers.
 * After Zenject injection, all of this starts only in simulation mode. The entity removes itself
 * after a shared timeout, or 3 s after a user vehicle hits it, by moving to the scenery's
 * unused-assets position and handing itself to the creation service. It also offers named actions
 * looked up by reflection in a dictionary that subclasses can supply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;
using Debug = UnityEngine.Debug;

public class CrossingEntityMovement : MonoBehaviour
{
    public float acceleration;
    public float kmhSpeed;
    public TCrossingEntityType Type;

    public Animator Animator { get; private set; }

    public bool autoDestroy = true;
    public bool AutoDestroy
    {
        get { return autoDestroy; }
        set { autoDestroy = value; }
    }

    /// <summary>
    /// The timeout is static, so it is shared by every instance, and it is read when each entity is
    /// injected. Changing it later does not affect entities already scheduled.
    /// </summary>
    static public float Autodestroy_time
    {
        get { return autodestroy_time; }
        set { autodestroy_time = value; }
    }
    static private float autodestroy_time = 15.0f;

    protected virtual Dictionary<string, System.Reflection.MethodInfo> ActionDictionary
    {
        get { return actionDictionary; }
    }

    const float COLLISION_DESTROY_TIME = 3.0f;

    /// <summary>
    /// InitActionDict returns an empty dictionary, so the base class exposes no actions. Subclasses
    /// override ActionDictionary to supply their own name-to-method map.
    /// </summary>
    static protected Dictionary<string, System.Reflection.MethodInfo> actionDictionary = InitActionDict<CrossingEntityMovement>();

    [Inject] private ISimulatorModes _simMode;
    [Inject] private IGameObjectCreationService _gameObjectCreationService;
    [Inject] private IGlobalSceneryService _globalSceneryService;

    private bool _stop = false;
    public bool Stop
    {
        get { return _stop; }
        set { _stop = value; }
    }

    [Range(0, 360), SerializeField]
    private float _angleTolerance = 40;

    public void StopAnimation()
    {
        if (Animator != null)
        {
            Animator.StopPlayback();
        }
    }

    protected void Awake()
    {
        Animator = GetComponentInChildren<Animator>();
    }

    [Inject]
    private void PostInjetc()
    {
        if (IsProductWithTraffic())
        {
            if (autoDestroy)
            {
                // DestroyEntity is invoked by name, here and in the collision handler, so renaming
                // that method silently breaks both calls.
                Invoke("DestroyEntity", autodestroy_time);
            }

            StartCoroutine(UpdateYPosition());
            UpdateAnimatorParameter();
        }
        else
        {
            enabled = false;
        }
    }

    private bool IsProductWithTraffic() => _simMode.IsSimulationMode();

    /// <summary>
    /// Places the entity at the start and turns it to face the end point. Speed then changes
    /// through Accelerate instead of jumping to the new value.
    /// </summary>
    public virtual void Cross(Vector3 startPosition, Vector3 endPosition, float newKmhSpeed)
    {
        transform.position = startPosition;
        var np = endPosition - startPosition;
        transform.rotation = Quaternion.LookRotation(np);
        SetKmHSpeed(newKmhSpeed);
    }

    public void Cross(Vector3 startPosition, Vector3 endPosition)
    {
        Cross(startPosition, endPosition, kmhSpeed);
    }

    protected virtual void Update()
    {
        if (_stop)
        {
            return;
        }

        // Dividing by 3.6 converts km/h to m/s, so 5 km/h becomes about 1.39 m/s. The virtual
        // corrective factor then scales it; the base factor is 1. Translate moves in local space,
        // so "forward" is the entity's facing.
        var finalSpeed = kmhSpeed / 3.6f;
        finalSpeed *= GetCorrectiveSpeedValue();

        transform.Translate(Vector3.forward * Time.deltaTime * finalSpeed);
    }

    public void SetKmHSpeed(float newSpeed)
    {
        StartCoroutine(Accelerate(newSpeed));
    }

    private IEnumerator Accelerate(float toSpeed)
    {
        if (acceleration <= 0)
        {
            kmhSpeed = toSpeed;
            UpdateAnimatorParameter();
            yield break;
        }

        // The step is the acceleration in km/h per second, with its sign pointing toward the
        // target. For example, acceleration 2 from 0 to 5 km/h adds about 2 km/h each second and
        // ends after about 2.5 s. The value is not clamped, so it can pass the target by up to one
        // frame's step.
        float step = System.Math.Abs(acceleration) * ((toSpeed > kmhSpeed) ? 1 : -1);
        while ((step > 0) ? kmhSpeed < toSpeed : kmhSpeed > toSpeed)
        {
            kmhSpeed += step * Time.deltaTime;
            UpdateAnimatorParameter();
            yield return null;
        }
    }

    private IEnumerator UpdateYPosition()
    {
        var waitFor = new WaitForSeconds(0.1f);
        float heightTolerance = 0.3f;
        float stepUpDistance = 5.0f;
        float raycastDistance = 10.0f;
        float raycastExtraDistance = 0.7f;

        // Rays hit only the P_Ground and P_GroundTerrain layers. Each ray starts 5 m above the
        // entity and is 10 m long, so it finds ground from 5 m above to 5 m below, along the
        // entity's own down axis.
        LayerMask groundLayerMask = 1 << LayerMask.NameToLayer("P_Ground");
        groundLayerMask |= 1 << LayerMask.NameToLayer("P_GroundTerrain");

        while (true)
        {
            RaycastHit hitDown;
            // Create a ray from the entity pointing downwards.
            if (Physics.Raycast(transform.position + Vector3.up * stepUpDistance, transform.up * -1, out hitDown, raycastDistance, groundLayerMask))
            {
                RaycastHit hitForward;
                RaycastHit hitBackward;
                bool forwardBackwardVerify = true;

                if (Physics.Raycast(transform.position + Vector3.up * stepUpDistance + transform.forward * raycastExtraDistance, transform.up * -1, out hitForward, raycastDistance, groundLayerMask)
                    && Physics.Raycast(transform.position + Vector3.up * stepUpDistance - transform.forward * raycastExtraDistance, transform.up * -1, out hitBackward, raycastDistance, groundLayerMask))
                {
                    // Uses heights sampled 0.7 m ahead and behind. The snap is refused only when
                    // both differences are at least 0.3 m and have opposite signs, which marks a
                    // bump or dip under the centre. For example, heights 0, 0.5, 0 give d1 = -0.5
                    // and d2 = 0.5, so the entity is not moved that tick. If either extra ray
                    // misses, the snap goes ahead.
                    var d1Update = hitBackward.point.y - hitDown.point.y;
                    var d2Update = hitDown.point.y - hitForward.point.y;
                    forwardBackwardVerify = System.Math.Abs(d1Update) < heightTolerance || System.Math.Abs(d2Update) < heightTolerance || d2Update * d1Update > 0;
                }

                if (forwardBackwardVerify)
                {
                    // Up to the tolerance (40° by default) the entity tilts to the ground normal.
                    // Steeper normals make it stand upright, and it is placed 0.02 m above the hit
                    // point.
                    if (Vector3.Angle(transform.up, hitDown.normal) <= _angleTolerance)
                    {
                        transform.rotation = Quaternion.FromToRotation(transform.up, hitDown.normal) * transform.rotation;
                    }
                    else
                    {
                        transform.rotation = Quaternion.FromToRotation(transform.up, Vector3.up) * transform.rotation;
                    }
                    transform.position = new Vector3(transform.position.x, hitDown.point.y + 0.02f, transform.position.z);
                }
            }

            yield return waitFor;
        }
    }

    /// <summary>
    /// Moving the entity to the unused-assets position first takes it out of view, because the
    /// creation service destroys it only after 5 s.
    /// </summary>
    public void DestroyEntity()
    {
        transform.position = _globalSceneryService.SceneryData.unusedAssetsPosition;
        _gameObjectCreationService.Destroy(this.gameObject, 5.0f);
    }

    private void UpdateAnimatorParameter()
    {
        if (Animator != null)
        {

        }
    }

    protected virtual float GetCorrectiveSpeedValue() { return 1; }

    public bool PerformAction(string action, string param)
    {
        float f = 0;

        // A failed parse leaves f at 0. float.TryParse uses the current culture, so the decimal
        // separator depends on that culture.
        float.TryParse(param, out f);
        return PerformAction(action, f);
    }

    /// <summary>
    /// Returns whether the action name was found, not whether a method was called. A method is
    /// invoked only when it takes no parameters or exactly one.
    /// </summary>
    public bool PerformAction(string action, object param)
    {
        var mi = GetMethodInfo(action);
        bool found = mi != null;

        if (found)
        {
            var pms = mi.GetParameters();

            if (pms.Length == 0)
            {
                mi.Invoke(this, null);
            }
            else if (pms.Length == 1)
            {
                var o = new object[] { param };
                mi.Invoke(this, o);
            }
        }
        else
        {
            LogActionNotFoundError(action);
        }

        return found;
    }

    public string[] GetActions()
    {
        return ActionDictionary.Keys.ToArray();
    }

    /// <summary>
    /// Unknown actions also return 0, the same as an action that takes no parameters.
    /// </summary>
    public int GetActionNumParams(string action)
    {
        var mi = GetMethodInfo(action);
        if (mi != null)
        {
            var pms = mi.GetParameters();
            return pms.Length;
        }
        return 0;
    }

    protected System.Reflection.MethodInfo GetMethodInfo(string key)
    {

        System.Reflection.MethodInfo retVal;
        if (!ActionDictionary.TryGetValue(key, out retVal)) return null;
        return retVal;
    }

    void LogActionNotFoundError(string action)
    {
        Debug.Log("Action: " + action + " not found, please try [" + GetActionsInOneString() + "]", gameObject);
    }

    string GetActionsInOneString()
    {
        var actions = GetActions();

        if (actions.Length == 0)
            return "(Action Dictionary Empty)";

        string fullString = string.Join(" | ", actions);

        return fullString;
    }

    protected static Dictionary<string, System.Reflection.MethodInfo> InitActionDict<T>() where T : CrossingEntityMovement
    {
        Dictionary<string, System.Reflection.MethodInfo> retVal = new Dictionary<string, System.Reflection.MethodInfo>();
        return retVal;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Reacts only to the first hit from the P_UserVehicle layer. It stops movement, lets the
        // Rigidbody fall under physics, and stops all coroutines, which ends acceleration and
        // ground snapping so physics takes over. Any pending removal is replaced by one 3 s later.
        // A Rigidbody is required on this object.
        if (_stop == false && collision.collider.gameObject.layer == LayerMask.NameToLayer("P_UserVehicle"))
        {
            _stop = true;
            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().useGravity = true;
            StopAnimation();
            StopAllCoroutines();
            if (autoDestroy)
            {
                CancelInvoke("DestroyEntity");
                Invoke("DestroyEntity", COLLISION_DESTROY_TIME);
            }
        }
    }

    public void OnDestroy()
    {
        StopAllCoroutines();
    }
}
