/*
 * Shows a traffic vehicle's load on an animator by scrubbing its "Cargo" state to the cargo ratio
 * of the unload zone container. Start picks a mode from the zone type, and Update applies that
 * mode every frame.
 */
using UnityEngine;
using Zenject;

public class TrafficCargoRepresentation : MonoBehaviour
{
    public bool invertAnimation;

    private Animator _mVisualCargo;
    private UnloadZoneContainer _mContainer;

    private int m_animationHash;
    private bool _updateAnimation;
    [Inject]
    void Start()
    {
        var parent = transform.parent;

        _mVisualCargo = parent.GetComponentInChildren<Animator>();

        _mContainer = GetComponentInChildren<UnloadZoneContainer>();

        // Sand and SandDumper zones follow the ratio every frame, and RockDumper freezes on the
        // first or last frame. Any other zone leaves the animator as it is, with no updates.
        switch (_mContainer._unloadZone)
        {
            case UnloadZone.SandDumper:
                m_animationHash = _mVisualCargo.GetCurrentAnimatorStateInfo(0).shortNameHash;
                _mVisualCargo.enabled = true;
                _updateAnimation = true;
                break;
            case UnloadZone.RockDumper:
                _mVisualCargo.speed = 0;
                _mVisualCargo.Play("Cargo", 0, invertAnimation ? 1 : 0);
                _updateAnimation = false;
                break;
            case UnloadZone.Sand:
                m_animationHash = _mVisualCargo.GetCurrentAnimatorStateInfo(0).shortNameHash;
                _mVisualCargo.enabled = true;
                _updateAnimation = true;
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (!_updateAnimation)
            return;

        // Normalized time tracks the ratio and is inverted when invertAnimation is set. Example: a
        // ratio of 0.25 plays at 0.75 when inverted.
        if (invertAnimation)
            _mVisualCargo.Play("Cargo", 0, 1f - _mContainer.GetCargoRatio);
        else
            _mVisualCargo.Play("Cargo", 0, _mContainer.GetCargoRatio);
    }
}
