// The project's own namespaces that the MojoSharp files and their callers import and whose types are not part of these
// sources (EnumUtils, the only thing Environment.cs used from TellaDor.CTN, is global here).
namespace TellaDor.CTN { }
namespace TellaDor.Framework { }
namespace Memoria.Assets { }
namespace MojoSharp.Utilities { }
namespace MojoSharp.Extensions { }
