// The project's own namespaces that the session confirmation action imports and whose types are not part of these sources.
namespace TellaDor.Services.RRO { }
namespace TellaDor.Utils.Levenshtein { }
