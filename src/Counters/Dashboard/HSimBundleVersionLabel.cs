/*
 * Writes the latest bundle version into a Text label. It does so at once if the bundle service is
 * ready, and otherwise on the first version result, after which it unsubscribes.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

    public class HSimBundleVersionLabel : MonoBehaviour
{
    public Text Label;

    [Inject]
    private IBundleService bundleservice;
    /// <summary>
    /// Zenject injects fields before calling inject methods, so bundleservice is already set when
    /// this runs.
    /// </summary>
    [Inject]
    protected void Initialize()
    {
        if(bundleservice.IsServiceReady)
        {
            Label.text = bundleservice.ReadLatestVersion();
        }
        else
        {
            bundleservice.OnBundleVersionResult += HandleLabelversion;
        }
    }

    void HandleLabelversion(string result)
    {
        Label.text = result;
        bundleservice.OnBundleVersionResult -= HandleLabelversion;
    }

}
