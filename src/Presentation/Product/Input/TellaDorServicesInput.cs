// The namespace that the input filters and some input callers (DialFilter, COM_Popup, HornAudioManager...) import.
// The input service types they use (IInputService, InputEventData, the InputServiceDecorator filters) are declared
// in TellaDor.Services and the global namespace, so this namespace holds no type of its own.
namespace TellaDor.Services.Input
{
}
