namespace TellaDor.Services.VR
{
  /// <summary>
  /// VR service of a scene: ready when the scene's VR rig is, which is when calibrated pieces take their place.
  /// </summary>
  public interface ISceneVRService : ISceneService
  {
  }
}
