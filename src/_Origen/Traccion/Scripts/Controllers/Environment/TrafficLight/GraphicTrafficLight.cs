using UnityEngine;

/// <summary>
/// Used by the descriptor for trigger the graphic lights depending on the current light state
/// </summary>

[ExecuteInEditMode]
public class GraphicTrafficLight : MonoBehaviour
{
    [SerializeField]
    public int _id;

    public  event System.Action OnBarrierCollision;
    
    public int ID =>_id;
    public GameObject _Halo;
    
    void Start()
    {
        // Every halo child starts hidden. Because of ExecuteInEditMode this also runs in the
        // editor.
        foreach (Transform carg in _Halo.transform)
            carg.gameObject.SetActive(false);
    }

    [ContextMenu("Fill")]
    void Fill()
    {
        // The ID comes from the sibling order and the halo is taken as the third child (index 2),
        // so reordering the hierarchy changes both.
        _id = transform.GetSiblingIndex();
        _Halo = transform.GetChild(2).gameObject;
    }

    private void OnTriggerEnter(Collider other)
    {
        // The event fires only when a handler is subscribed, and only for non-trigger colliders.
        if(ObjectUtil.IsNotNull(OnBarrierCollision) && !other.isTrigger)
        {
            OnBarrierCollision.Invoke();
        }
    }
}
