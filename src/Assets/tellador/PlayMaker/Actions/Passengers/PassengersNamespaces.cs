// The project's own namespaces that the passenger actions import and whose types are not part of these sources.
namespace TellaDor.Pooling { }
