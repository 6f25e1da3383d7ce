// The PI/PO camera namespace imported by ILogicCamera; its types are not part of these sources.
namespace TellaDor.Services.AWSPIPO { }
