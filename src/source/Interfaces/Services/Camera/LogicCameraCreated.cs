namespace TellaDor.Services
{
	public delegate void LogicCameraCreated();
}
