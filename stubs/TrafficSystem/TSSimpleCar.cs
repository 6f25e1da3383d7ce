// Stand-in for iTS (Intelligent Traffic System)'s TSSimpleCar: the car body a TSTrafficAI drives (wheel colliders and rigidbodies it holds, wheels rolling and steering, brake light and turn signal hooks); the AI moves the transform, so no forces are applied.
using UnityEngine;

public class TSSimpleCar : MonoBehaviour
{
    /// <summary>Wheel colliders of the car (on its physics piece); their transforms are the wheels the car steers.</summary>
    public WheelCollider[] FrontWheels = new WheelCollider[0];
    public WheelCollider[] BackWheels = new WheelCollider[0];

    /// <summary>Top speed of the car, km/h.</summary>
    public float maxSpeed = 120f;

    /// <summary>Largest steering angle of the front wheels, degrees.</summary>
    public float maxSteerAngle = 35f;

    /// <summary>Centre of mass marker.</summary>
    public Transform CoM;

    /// <summary>When true the wheel colliders are switched off and the wheels are only turned for show.</summary>
    public bool superSimplePhysics = true;

    /// <summary>Plays the engine sound (switched off when the car has no AudioSource).</summary>
    public bool engineAudioEnabled = true;

    /// <summary>Turn signal lamps, blinking while the AI turns that way.</summary>
    public GameObject turnLeftLight;
    public GameObject turnRightLight;

    /// <summary>Seconds a turn signal stays on, then off.</summary>
    public float blinkingTime = 0.5f;

    /// <summary>Shader of the brake lights' emissive material.</summary>
    public Shader brakeLightsShader;

    protected Transform myTransform;
    protected TSTrafficAI trafficAI;
    protected Rigidbody body;
    protected Rigidbody[] bodies = new Rigidbody[0];
    protected AudioSource audioSource;
    protected Transform[] frontWheels = new Transform[0];
    protected Transform[] rearWheels = new Transform[0];

    /// <summary>True while a turn signal blinks.</summary>
    protected bool blinking;
    private GameObject _blinkingLight;
    private float _blinkTimer;

    /// <summary>Wheels of the car (front and back), found under it.</summary>
    protected TSSimpleCar_Wheel[] wheels = new TSSimpleCar_Wheel[0];

    private Vector3 _lastPosition;
    private Vector3 _lastForward;

    public virtual void Awake()
    {
        myTransform = transform;
        trafficAI = GetComponent<TSTrafficAI>();
        body = GetComponent<Rigidbody>();
        bodies = GetComponentsInChildren<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
        wheels = GetComponentsInChildren<TSSimpleCar_Wheel>();
        frontWheels = new Transform[FrontWheels.Length];
        for (int i = 0; i < FrontWheels.Length; i++)
        {
            frontWheels[i] = FrontWheels[i] != null ? FrontWheels[i].transform : null;
        }
        rearWheels = new Transform[BackWheels.Length];
        for (int i = 0; i < BackWheels.Length; i++)
        {
            rearWheels[i] = BackWheels[i] != null ? BackWheels[i].transform : null;
        }
    }

    public virtual void Start()
    {
        if (trafficAI != null)
        {
            trafficAI.OnUpdateAI += OnAIUpdate;
            trafficAI.UpdateCarSpeed += UpdateCarSpeed;
            trafficAI.OnTurnLeft += OnTurnLeft;
            trafficAI.OnTurnRight += OnTurnRight;
        }
    }

    protected virtual void OnEnable()
    {
        if (myTransform == null)
        {
            myTransform = transform;
        }
        _lastPosition = myTransform.position;
        _lastForward = myTransform.forward;
    }

    /// <summary>Rolls every wheel by the distance driven since the last frame.</summary>
    protected virtual void Update()
    {
        if (myTransform == null)
        {
            return;
        }
        float distance = Vector3.Dot(myTransform.position - _lastPosition, myTransform.forward);
        foreach (var wheel in wheels)
        {
            if (wheel != null) wheel.Roll(distance);
        }
        _lastPosition = myTransform.position;

        if (_blinkingLight != null)
        {
            if (!blinking)
            {
                _blinkingLight.SetActive(false);
                _blinkingLight = null;
            }
            else if ((_blinkTimer += Time.deltaTime) >= blinkingTime)
            {
                _blinkTimer = 0f;
                _blinkingLight.SetActive(!_blinkingLight.activeSelf);
            }
        }
    }

    /// <summary>Steers the front wheels by how much the car turned since the last physics step.</summary>
    protected virtual void FixedUpdate()
    {
        if (myTransform == null)
        {
            return;
        }
        Vector3 forward = myTransform.forward;
        float turn = Mathf.Atan2(_lastForward.z * forward.x - _lastForward.x * forward.z, _lastForward.x * forward.x + _lastForward.z * forward.z) * Mathf.Rad2Deg;
        float steer = Mathf.Clamp(turn * 10f, -maxSteerAngle, maxSteerAngle);
        for (int i = 0; i < frontWheels.Length; i++)
        {
            if (frontWheels[i] != null)
            {
                frontWheels[i].localRotation = Quaternion.Euler(0f, steer, 0f);
            }
        }
        _lastForward = forward;
    }

    /// <summary>Called with the AI's acceleration, km/h per second (negative when braking).</summary>
    public virtual void BrakeLight(float myAccel)
    {
    }

    protected virtual void OnAIUpdate(float acceleration)
    {
        BrakeLight(acceleration);
    }

    protected virtual void UpdateCarSpeed(float speed)
    {
    }

    protected virtual void OnTurnLeft(bool isTurning)
    {
        Blink(turnLeftLight, isTurning);
    }

    protected virtual void OnTurnRight(bool isTurning)
    {
        Blink(turnRightLight, isTurning);
    }

    private void Blink(GameObject lamp, bool isTurning)
    {
        if (isTurning)
        {
            if (_blinkingLight != null && _blinkingLight != lamp)
            {
                _blinkingLight.SetActive(false);
            }
            _blinkingLight = lamp;
            _blinkTimer = 0f;
            blinking = lamp != null;
            if (lamp != null)
            {
                lamp.SetActive(true);
            }
        }
        else if (_blinkingLight == lamp)
        {
            blinking = false;
        }
    }
}
