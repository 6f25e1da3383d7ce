/*
 * Reader contract that initializes, parses a named file into an object and reports its config file
 * paths.
 */
namespace TellaDor.HUD
{
	public interface IXMLScreenComponentsReader
	{
		bool Initialize();

		object ParseFile(string filename);
		
		string GetDefaultConfigFilePath();

		string GetMainMenuConfigFilePath();

		bool InitializeExtraConfig();
	}
}
