/*
 * On injection, this GameObject stays active only when the configuration's OYDEnabled flag equals
 * _availableOYD; otherwise it is deactivated.
 */
using UnityEngine;

using Zenject;

using TellaDor.Configuration;

public class InterchangeablePiece : MonoBehaviour
{
    [SerializeField]
    private bool _availableOYD;

    [Inject]
    private void OnInject(IConfiguration configuration)
    {
        gameObject.SetActive(configuration.ProductModel.OYDEnabled == _availableOYD);
    }
}
