/*
 * Links scene spawn signals to popups in the GUI service. The constructor sets a flag when the
 * orchestrator reports loading complete and listens to the start and end spawn signals. A start
 * signal shows a spawning popup only once that flag is set, while an end signal closes every popup
 * whether or not the flag is set. InitializeInScene registers the service with the GUI service and
 * marks it ready.
 */
using TellaDor;
using TellaDor.Exceptions;
using TellaDor.HUD;
using TellaDor.Services;
using Zenject;

public class SceneGUIService : AbstractService, ISceneGUIService
{
    #region properties
    private readonly IGUIService _guiService;
    private StartSpawnSignal _startSpawnSignal;
    private EndSpawnSignal _endSpawnSignal;
    /// <summary>
    /// Set by the OnLoadComplete handler and never cleared here, so spawns before the first load
    /// completes show no popup.
    /// </summary>
    private bool _initializationReady;

    public DiContainer Container { get; private set; }

    #endregion

    #region events
    public override event ServiceReady OnServiceReady;
    public override event ServiceInitializationFailed OnServiceFailed;
    #endregion

    #region constructors
    public SceneGUIService(ServiceHelper serviceHelper,
        DiContainer container,
        IGUIService guiService,
        StartSpawnSignal startSpawnSignal,
        EndSpawnSignal endSpawnSignal,
        IOrchestrator orchestrator) : base(serviceHelper)
    {
        Container = container;
        _guiService = guiService;
        orchestrator.OnLoadComplete += () => { _initializationReady = true; };
        _startSpawnSignal = startSpawnSignal;
        _endSpawnSignal = endSpawnSignal;
        _startSpawnSignal.Listen(ShowBeginSpawnPopup);
        _endSpawnSignal.Listen(HideSpawnPopup);
    }

    #endregion

    #region Public functions
    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        if (CheckInstance())
        {
            if (OnServiceFailed != null)
            {
                OnServiceFailed(this, JALTALORExceptionCode.SCENE_INITIALIZATION_FAULT, SERVICE_INITIALIZED_TWICE, string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
            }
            return;
        }

        _guiService.SubscribeSceneGUI(this);


        IsServiceReady = true;
        if (ObjectUtil.IsNotNull(OnServiceReady))
            OnServiceReady(this);
    }

    /// <summary>
    /// Closes all popups, not only the spawn one, so any other popup open when spawning ends is
    /// closed too.
    /// </summary>
    private void HideSpawnPopup() => _guiService.CloseAllPopups();

    private void ShowBeginSpawnPopup()
    {
        if (_initializationReady)
        {
            IPopupData popupData = new PopUpData(PopUpEnums.SPAWN, "Spawning ...");
            _guiService.ShowPopup(popupData);
        }
    }

    public void FinalizeInScene()
    {

    }


    public void OnExerciseEndInScene()
    {
        IsServiceReady = false;
    }
    #endregion
}
