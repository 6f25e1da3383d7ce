/*
 * Holds the inspector references a traffic vehicle's visuals need: the chassis renderer, the
 * minimap icon, dust particles, the dip light, each with its pivot transform, and the animator.
 * Other code reads them through public properties. ValidateDescriptor checks that the references
 * are filled before the base validation runs, and OnDestroy releases the chassis renderer's
 * material instances.
 */
using UnityEngine;

public class SMKTrafficVehicleGraphicsDescriptor : BaseDescriptor
{
    [SerializeField]
    private Renderer _chasisRenderer;

    [SerializeField]
    private GameObject _minimapIcon;

    [SerializeField]
    private Transform _minimapIconPivot;

    [SerializeField]
    private ParticleSystem _dustParticleSystems;

    [SerializeField]
    private Transform _dustParticleSystemPivot;

    [SerializeField]
    private Light _dipLight;

    [SerializeField]
    private Transform _dipLightPivot;

    [SerializeField]
    private Animator _animator;

    private MaterialPropertyBlock _materialPropertyBlock;

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure, leaving that failure's text in
    /// ValidateMsg. Every visual except the chassis renderer is checked as a pair with its pivot,
    /// so a missing pivot fails the same as a missing object. Only when all checks pass does the
    /// result come from the base validation.
    /// </summary>
    public override bool ValidateDescriptor()
    {
        if (ObjectUtil.IsNull(ChasisRenderer))
        {
            ValidateMsg = "There is no ChasisRenderer attached to SMKTrafficVehicleGraphicsDescriptor. Please fill";
            return false;
        }

        if (ObjectUtil.IsNull(MinimapIconPivot) || ObjectUtil.IsNull(MinimapIcon))
        {
            ValidateMsg = "There is no MinimapIcon attached to SMKTrafficVehicleGraphicsDescriptor. Please fill";
            return false;
        }

        if (ObjectUtil.IsNull(DustParticleSystemPivot) || ObjectUtil.IsNull(DustParticleSystem))
        {
            ValidateMsg = "There is no DustParticleSystem attached to SMKTrafficVehicleGraphicsDescriptor. Please fill";
            return false;
        }

        if (ObjectUtil.IsNull(DipLightPivot) || ObjectUtil.IsNull(DipLight))
        {
            ValidateMsg = "There is no DipLight attached to SMKTrafficVehicleGraphicsDescriptor. Please fill";
            return false;
        }

        if (ObjectUtil.IsNull(VehicleAnimator))
        {
            ValidateMsg = "There is no DipLight attached to SMKTrafficVehicleGraphicsDescriptor. Please fill";
        }

        return base.ValidateDescriptor();
    }

    public GameObject MinimapIcon { get => _minimapIcon; set => _minimapIcon = value; }
    public Renderer ChasisRenderer { get => _chasisRenderer; set => _chasisRenderer = value; }
    public Light DipLight { get => _dipLight; set => _dipLight = value; }
    public ParticleSystem DustParticleSystem { get => _dustParticleSystems; set => _dustParticleSystems = value; }
    public Animator VehicleAnimator { get => _animator; set => _animator = value; }
    public Transform MinimapIconPivot { get => _minimapIconPivot; set => _minimapIconPivot = value; }
    public Transform DustParticleSystemPivot { get => _dustParticleSystemPivot; set => _dustParticleSystemPivot = value; }
    public Transform DipLightPivot { get => _dipLightPivot; set => _dipLightPivot = value; }
    /// <summary>
    /// The setters are protected internal, so only subclasses or code in the same assembly can
    /// store these clones.
    /// </summary>
    public Light DipLightClone { get; protected internal set; }
    public ParticleSystem DustParticleClone { get; protected internal set; }

    [SerializeField]
    void OnDestroy()
    {
        // Reading Renderer.materials returns this renderer's own material instances and creates
        // them on first access. Unity does not free these with the GameObject, so each one is
        // destroyed here to avoid leaking materials.
        for(int i = 0 ; i < ChasisRenderer.materials.Length ; ++i)
        {
            Destroy(ChasisRenderer.materials[i]);
        }
    }
}
