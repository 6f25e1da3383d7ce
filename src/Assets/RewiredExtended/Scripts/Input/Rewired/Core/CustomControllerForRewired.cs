/*
 * Base for classes that feed a Rewired custom controller from other hardware. Initialize finds the
 * controller tagged with GetControllerName on the player named by the injected "InputPlayerName"
 * id, then subscribes to ReInput.InputSourceUpdateEvent, which calls GetInputsFromHardware each
 * time it fires; Dispose unsubscribes.
 */
using System;
using Rewired;
using Zenject;

public abstract class CustomControllerForRewired : IInitializable, IDisposable
{
    [Inject(Id = "InputPlayerName")]
    string inputPlayerName;
	
	protected CustomController rewiredController; 
	
	public virtual void Initialize()
	{
		rewiredController = GetController();
		ReInput.InputSourceUpdateEvent += OnInputSourceUpdate;
	}
	
	public virtual void Dispose()
	{
		ReInput.InputSourceUpdateEvent -= OnInputSourceUpdate;
	}

	CustomController GetController()
	{
		return ReInput.players.GetPlayer(GetPlayerName()).controllers.GetControllerWithTag<CustomController>(GetControllerName());
	}
	
	public abstract string GetControllerName();
    
	void OnInputSourceUpdate()
	{
		GetInputsFromHardware();
	}
	
	public abstract void GetInputsFromHardware();

    public string GetPlayerName()
    {
	    return inputPlayerName;
    }
}
