/*
 * Runtime helper for tuning mirrors: a bound input button reloads the known mirror objects by name
 * and toggles shouldShow. Input subscription waits for the input service to be ready, and the
 * component removes itself when no input service is injected. WriteFile writes the general scale
 * factor and each found mirror's local position, rotation and stored scale to a
 * semicolon-separated file under Temp.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using Zenject;

public class RearviewRuntimeTool : MonoBehaviour
{
    private const int cameraToolInputName = 96;
    private const string LeftRvName = "RearViewLeft_bn";
    private const string RightRvName = "RearViewRight_bn";
    private const string TopFrontRvName = "RearViewFrontSup_bn";
    private const string TopRightRvName = "RearViewLatSup_bn";
    private const string RearviewBackInterior = "RearviewBackInterior_bn";
    private const string RearviewFrontInterior = "RearviewFrontInterior_bn";
    private const string RearviewCenterInterior = "RearViewCenter_bn";
    private const string RearviewMidInterior = "RearViewMid_bn";
    private List<GameObject> rearViews = new List<GameObject>();
    private List<float> scaleFactors = new List<float>();
    private float scaleFactor = 1;

    [Inject]
    private IInputService inputService;
    private bool shouldShow = false;
    private Vector2 scrollPosition;

    [Inject]
    private void Resolve(IInputService input)
    {
        inputService = input;
        if (inputService == null)
        {
            Destroy(this);
            return;
        }

        // Already ready: subscribe now, passing null so OnInputReady knows there is no event
        // handler to remove.
        if (inputService.IsServiceReady)
        {
            OnInputReady(null);
            return;
        }

        inputService.OnServiceReady += OnInputReady;
    }

    private void OnInputReady(IService service)
    {
        if (service != null)
        {
            inputService.OnServiceReady -= OnInputReady;
        }

        inputService.SubscribeButtonPressed(OnButtonPressed, cameraToolInputName);
    }

    private void LoadRearviews()
    {
        // Both lists are cleared together so rearViews and scaleFactors stay index-aligned.
        rearViews.Clear();
        scaleFactors.Clear();

        LoadRearview(LeftRvName);
        LoadRearview(RightRvName);
        LoadRearview(TopFrontRvName);
        LoadRearview(TopRightRvName);
        LoadRearview(RearviewBackInterior);
        LoadRearview(RearviewFrontInterior);
        LoadRearview(RearviewCenterInterior);
        LoadRearview(RearviewMidInterior);
    }

    private void OnDestroy()
    {
        rearViews.Clear();
        rearViews = null;
        scaleFactors.Clear();
        scaleFactors = null;
    }

    private void LoadRearview(string name)
    {
        var inMirror = GameObject.Find(name);

        // Mirrors not present in the current scene are skipped, so the lists hold only the names
        // that were found.
        if (ObjectUtil.IsNull(inMirror))
        {
            return;
        }

        rearViews.Add(inMirror);
        // Stores the mirror's X scale at load time as its scale factor.
        scaleFactors.Add(rearViews.Last().transform.localScale.x);
    }

    private void OnButtonPressed(InputEventData inputEventData)
    {
        // Each press rescans the scene before toggling, so mirrors spawned later are found.
        LoadRearviews();
        shouldShow = !shouldShow;
    }

    private void WriteFile()
    {
        List<string> fileLines = new List<string>();

        fileLines.Add("Rearview Options");

        // Lines use ';' between label and values, e.g. a scale of 1 gives 'General Scale
        // Factor;1'.
        fileLines.Add("General Scale Factor;" + scaleFactor);

        for (var i = 0; i < rearViews.Count; i++)
        {
            fileLines.AddRange(WriteRearview(rearViews[i], scaleFactors[i]));
        }

        WriteTempFileUtils.WriteFile("Temp/CameraAndRearviews.csv", fileLines);
    }

    private List<string> WriteRearview(GameObject rearview, float scale)
    {
        List<string> fileLines = new List<string>();

        fileLines.Add(rearview.name);
        // Each mirror adds four lines: its name, then local position, local Euler rotation and
        // scale factor.
        fileLines.Add("Local Position;" + rearview.transform.localPosition.x + ";" + rearview.transform.localPosition.y + ";" + rearview.transform.localPosition.z);
        fileLines.Add("Local Rotation;" + rearview.transform.localEulerAngles.x + ";" + rearview.transform.localEulerAngles.y + ";" + rearview.transform.localEulerAngles.z);
        fileLines.Add("Scale Factor;" + scale);

        return fileLines;
    }
}
