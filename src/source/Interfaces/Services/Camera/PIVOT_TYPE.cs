namespace TellaDor.Services.AWSCamera
{
	public enum PIVOT_TYPE
	{
		DRIVING,
		EXTERNAL
	}
}
