// Stand-in for Unity's ISerializationCallbackReceiver: the hooks Unity calls around serializing an object. No asset
// serialization runs here, so nothing calls them unless code does.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
