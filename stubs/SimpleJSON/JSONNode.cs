// Stand-in for SimpleJSON's JSONNode: the namespace RegistryService imports (it uses no JSON member here).
namespace SimpleJSON
{
    public abstract class JSONNode
    {
    }
}
