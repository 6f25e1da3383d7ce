/*
 * Passes initialization, disposal, the controller name and each hardware read through to a
 * Zenject-injected inner controller, so a subclass extends behaviour by overriding one member and
 * calling base.
 */
using Zenject;

public abstract class CustomControllerDecorator : CustomControllerForRewired
{
	[Inject]
	public CustomControllerForRewired controllerToDecorate;

	public override void Initialize()
	{
		controllerToDecorate.Initialize();
	}

	public override void Dispose()
	{
		controllerToDecorate.Dispose();
	}
	
	public override string GetControllerName()
	{
		return controllerToDecorate.GetControllerName();
	}

	public override void GetInputsFromHardware()
	{
		controllerToDecorate.GetInputsFromHardware();
	}
}
