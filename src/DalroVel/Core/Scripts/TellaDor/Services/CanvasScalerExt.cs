namespace TellaDor.Services
{
    /// <summary>
    /// Canvas scaler of the GUI root when all the HUD monitors share one display: its reference width is the sum of theirs.
    /// </summary>
    public class CanvasScalerExt : UnityEngine.UI.CanvasScaler
    {
    }
}
