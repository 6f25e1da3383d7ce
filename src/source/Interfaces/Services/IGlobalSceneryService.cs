/*
 * Global scenery contract: holds scenery data and the load source, loads scenes singly or
 * additively, and raises OnSceneryLoaded.
 */
namespace TellaDor.Services 
{
    public interface IGlobalSceneryService : IGlobalService {

        SceneryData SceneryData { get; set; }

		LoadFromSource LoadSceneFrom {get;}

		event SceneryLoaded OnSceneryLoaded;

		void LoadScene(string sceneName);

		void LoadSceneAdditive(string sceneName);
	}
}
