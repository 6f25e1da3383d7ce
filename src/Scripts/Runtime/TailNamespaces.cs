// The project's own namespaces that the remaining (tail) files import and whose types are not part of these sources.
namespace TellaDor.Components.FingerPrintLoader { }
namespace TellaDor.Tutorials { }
namespace TellaDor.EventsManager { }
namespace Atenea.Data.Descriptors { }
namespace Data.Descriptors.AGX { }
