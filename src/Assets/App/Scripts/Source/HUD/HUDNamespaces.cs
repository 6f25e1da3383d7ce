// The project's own namespaces that the HUD files import and whose types are not part of these sources.
namespace TellaDor.Socrates { }
namespace TellaDor.Socrates.DataBus { }
namespace TellaDor.Infrastructure { }
namespace TellaDor.Debugger { }
namespace TellaDor.HCommons { }
namespace TellaDor.Input { }
namespace TellaDor.Localisation { }
namespace TellaDor.HUD.DataObject { }
namespace TellaDor.Internals { }
namespace TellaDor.Tools { }
namespace TellaDor.Sounds { }
namespace SimuCore.Managers { }
namespace TellaDor.Infrastructure.Session { }
namespace MojoSharp.Context.Factories { }
