/*
 * Turns three lights on or off from the cargo ratio of the UnloadZoneContainer on the same object.
 * It reacts only when that container raises OnCargoVariationInZone, and all lights start off.
 */
using UnityEngine;

public class SceneryLoadweightSystem : MonoBehaviour
{
    public GameObject GreenLight;
    public GameObject YellowLight;
    public GameObject RedLight;

    private UnloadZoneContainer unloadZone;

    // Start is called before the first frame update
    void Start()
    {
        unloadZone = GetComponent<UnloadZoneContainer>();
        unloadZone.OnCargoVariationInZone += new UnloadZoneContainer.CargoVariationInZone(OnCargoVariation);
        GreenLight.SetActive(false);
        YellowLight.SetActive(false);
        RedLight.SetActive(false);
    }

    void OnCargoVariation(float addedCargo, UnloadZone Zone )
    {
        // Bands: up to 0.2 all lights are off, above 0.2 up to 0.7 green, above 0.7 and below 1
        // yellow, and 1 or more red. Example: 0.7 is green and 0.71 is yellow.
        if (unloadZone.GetCargoRatio <= 0.2f)
        {
            GreenLight.SetActive(false);
            YellowLight.SetActive(false);
            RedLight.SetActive(false);
        }
        else if (unloadZone.GetCargoRatio <= 0.7f)
        {
            GreenLight.SetActive(true);
            YellowLight.SetActive(false);
            RedLight.SetActive(false);
        }
        else if (unloadZone.GetCargoRatio < 1)
        {
            GreenLight.SetActive(false);
            YellowLight.SetActive(true);
            RedLight.SetActive(false);
        }
        else
        {
            GreenLight.SetActive(false);
            YellowLight.SetActive(false);
            RedLight.SetActive(true);
        }
    }
}
