// The project's own namespaces that the start-up files import and whose types are not part of these sources.
namespace TellaDor.Globalization { }
namespace TellaDor.ServicesTestResult { }
namespace TellaDor.RegisterResults { }
namespace TellaDor.UILogic { }
namespace TellaDor.WebAPI { }
namespace TellaDor.Diagnostics.Replay { }
namespace TellaDor.Gas { }
namespace TellaDor.I18n { }
namespace TellaDor.Network { }
namespace TellaDor.FileManager { }
namespace TellaDor.Services.Configurations { }
namespace TellaDor.Services.Configurations.DB { }
