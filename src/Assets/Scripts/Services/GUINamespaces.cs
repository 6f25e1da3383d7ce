// The project's own namespaces that the GUI service files import and whose types are not part of these sources.
namespace TellaDor.Common { }
namespace TellaDor.GUI { }
namespace TellaDor.GUI.Notification { }
namespace TellaDor.GUI.PO { }
namespace TellaDor.Logs { }
namespace TellaDor.QUAVIVEL.Messages { }
namespace TellaDor.Configuration.Model { }
