using System;
using TellaDor.Services;
using Zenject;

// Base of the input filters: an IInputService that wraps the real one (decoratedService) and passes every call on to
// it. A filter overrides the reads it changes (GetButton, GetButtonUp, GetButtonDown, GetAxis) and keeps its own
// state up to date once a frame in Tick().
// Subscriptions go to the decorated service as they are: their callbacks get the unfiltered event.
public abstract class InputServiceDecorator : IInputService, ITickable, IDisposable
{
    [Inject(Id = "DecoratedInputService")]
    protected IInputService decoratedService;

    public event ServiceReady OnServiceReady;
    public event ServiceInitializationFailed OnServiceFailed;

    public string ServiceName
    {
        get { return GetType().Name + " (" + decoratedService.ServiceName + ")"; }
    }

    public bool IsServiceReady
    {
        get { return ObjectUtil.IsNotNull(decoratedService) && decoratedService.IsServiceReady; }
    }

    public virtual void GlobalInitialization()
    {
        if (!decoratedService.IsServiceReady)
        {
            decoratedService.GlobalInitialization();
        }
        Initialize();
    }

    /// <summary>
    /// Filters set up their state first, then call this: it reports the filter ready when the decorated service is.
    /// </summary>
    public virtual void Initialize()
    {
        decoratedService.OnServiceReady -= DecoratedServiceReady;
        decoratedService.OnServiceFailed -= DecoratedServiceFailed;

        if (decoratedService.IsServiceReady)
        {
            DecoratedServiceReady(decoratedService);
            return;
        }

        decoratedService.OnServiceReady += DecoratedServiceReady;
        decoratedService.OnServiceFailed += DecoratedServiceFailed;
    }

    public virtual void Tick()
    {
    }

    public virtual void Dispose()
    {
    }

    private void DecoratedServiceReady(IService service)
    {
        decoratedService.OnServiceReady -= DecoratedServiceReady;
        decoratedService.OnServiceFailed -= DecoratedServiceFailed;
        if (OnServiceReady != null)
        {
            OnServiceReady(this);
        }
    }

    private void DecoratedServiceFailed(IService service, int groupError, int errorCode, string reason)
    {
        decoratedService.OnServiceReady -= DecoratedServiceReady;
        decoratedService.OnServiceFailed -= DecoratedServiceFailed;
        if (OnServiceFailed != null)
        {
            OnServiceFailed(this, groupError, errorCode, reason);
        }
    }

    public virtual int[] GetActionAxis()
    {
        return decoratedService.GetActionAxis();
    }

    public virtual int[] GetActionButtons()
    {
        return decoratedService.GetActionButtons();
    }

    public virtual bool GetAnyButton()
    {
        return decoratedService.GetAnyButton();
    }

    public virtual bool GetButton(int actionButton)
    {
        return decoratedService.GetButton(actionButton);
    }

    public virtual bool GetButtonUp(int actionButton)
    {
        return decoratedService.GetButtonUp(actionButton);
    }

    public virtual bool GetButtonDown(int actionButton)
    {
        return decoratedService.GetButtonDown(actionButton);
    }

    public virtual float GetButtonTimePressed(int actionButton)
    {
        return decoratedService.GetButtonTimePressed(actionButton);
    }

    public virtual bool GetButtonTimedPressUp(int actionId, float time, float maxTime)
    {
        return decoratedService.GetButtonTimedPressUp(actionId, time, maxTime);
    }

    public virtual bool GetButtonTimedPressDown(int actionId, float pressedTime)
    {
        return decoratedService.GetButtonTimedPressDown(actionId, pressedTime);
    }

    public virtual bool GetButtonTimedPress(int actionId, float pressedTime)
    {
        return decoratedService.GetButtonTimedPress(actionId, pressedTime);
    }

    public virtual float GetAxis(int actionAxis)
    {
        return decoratedService.GetAxis(actionAxis);
    }

    public void SubscribeAxis(Action<InputEventData> callback, int action)
    {
        decoratedService.SubscribeAxis(callback, action);
    }

    public void SubscribeButtonPressed(Action<InputEventData> callback, int action)
    {
        decoratedService.SubscribeButtonPressed(callback, action);
    }

    public void SubscribeButtonReleased(Action<InputEventData> callback, int action)
    {
        decoratedService.SubscribeButtonReleased(callback, action);
    }

    public void UnsubscribeAxis(Action<InputEventData> callback, int action)
    {
        decoratedService.UnsubscribeAxis(callback, action);
    }

    public void UnsubscribeButtonPressed(Action<InputEventData> callback, int action)
    {
        decoratedService.UnsubscribeButtonPressed(callback, action);
    }

    public void UnsubscribeButtonReleased(Action<InputEventData> callback, int action)
    {
        decoratedService.UnsubscribeButtonReleased(callback, action);
    }
}
