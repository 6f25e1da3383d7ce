/*
 * Feeds the Rewired controller tagged "Babel" fixed values instead of hardware readings: on each
 * input-source update it sets every listed button pressed and every listed axis to 1.
 */
using Rewired;

public class FakeBabel : CustomControllerForRewired
{
	public override string GetControllerName() { return "Babel"; }
	
	/// <summary>
	/// Values are rewritten on each update, so the buttons stay held rather than giving a single
	/// press; Initialize must have run first so that rewiredController is set.
	/// </summary>
	public override void GetInputsFromHardware()
	{
		rewiredController.SetButtonValue("LeftBlinker", true);
		rewiredController.SetButtonValue("RightBlinker", true);
           
		rewiredController.SetButtonValue("DPadDown", true);
		rewiredController.SetButtonValue("DPadUp", true);
		rewiredController.SetButtonValue("DPadRight", true);
		rewiredController.SetButtonValue("DPadLeft", true);
		rewiredController.SetButtonValue("DPadCenter", true);    
		rewiredController.SetButtonValue("DPadCenterLeft", true);
		rewiredController.SetButtonValue("DPadCenterRight", true);
  
		rewiredController.SetButtonValue("Claxon", true);
		rewiredController.SetButtonValue("PositionLights", true);
		rewiredController.SetButtonValue("BeamLights", true);
		rewiredController.SetButtonValue("FullBeamLights", true);
		rewiredController.SetButtonValue("FrontFogLights", true);
		rewiredController.SetButtonValue("BackFogLights", true);
        
		rewiredController.SetButtonValue("Wiper1", true);
		rewiredController.SetButtonValue("Wiper2", true);
		rewiredController.SetButtonValue("Wiper3", true);
  
		rewiredController.SetButtonValue("Water", true);
        
		rewiredController.SetButtonValue("Key1", true);
		rewiredController.SetButtonValue("Key2", true);

		rewiredController.SetButtonValue("Warning", true);
		rewiredController.SetButtonValue("HandBrake", true);
		rewiredController.SetButtonValue("Belt", true);
        
		// Brake, Throttle and Clutch all read as fully applied at the same time.
		rewiredController.SetAxisValue("Brake", 1);
		rewiredController.SetAxisValue("Throttle", 1);
		rewiredController.SetAxisValue("Clutch", 1);

		rewiredController.SetAxisValue("Gear", 1);
		// Wheel is stored as 1 directly, whereas the Babel controller's ScaleWheelValue maps a
		// 0..1 reading onto -1..1, where 1 is the top of that range.
		rewiredController.SetAxisValue("Wheel", 1);
	}
}
