using Zenject;

namespace TellaDor.Services
{
	/// <summary>
	/// The GUI service of a scene: subscribes itself to the global GUI service, which then makes the scene's
	/// screens and prefabs with the scene's container.
	/// </summary>
	public interface ISceneGUIService : ISceneService
	{
		DiContainer Container { get; }
	}
}
