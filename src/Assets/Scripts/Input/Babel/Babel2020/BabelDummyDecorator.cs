/// <summary>
///  Use this class when you want to add any functionality without
///  using Inheritance.
/// </summary>
public class BabelDummyDecorator : CustomControllerDecorator
{
    public override void GetInputsFromHardware()
    {
        base.GetInputsFromHardware();

        // Runs after the wrapped controller's poll, so it overrides the DPadUp value reported by
        // the hardware.
        rewiredController.SetButtonValue("DPadUp", true);
    }
}
