// The project's own namespaces that the audio managers import and whose types are not part of these sources.
namespace DataBus { }
namespace FileUtilities { }
namespace InputUtilities { }
