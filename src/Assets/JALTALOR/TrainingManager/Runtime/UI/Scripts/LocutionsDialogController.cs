/*
 * Stores a locution by passing the alias and text fields to the global editor service's
 * AddOrModifyExerciseLocution. The service is injected twice, once into the field and once through
 * Construct. Construct also casts it to the concrete TrainingManagerEditorGlobalService, and that
 * cast reference is the one StoreLocution calls.
 */
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using UnityEngine.UI;
using UnityEngine;
using Zenject;

public class LocutionsDialogController : MonoBehaviour
{
    #region PUBLIC VARIABLES
    public InputField LocutionText;
    public InputField LocutionAlias;
    #endregion
    #region PRIVATE VARIABLES
    [Inject]
    private ITrainingManagerEditorGlobalService _trainingManagerGlobalService;

    private TrainingManagerEditorGlobalService _tmGlobal;
    #endregion

    #region METHODS
    #region PRIVATE METHODS
    /// <summary>
    /// Injection for ITrainingManagerGlobalService
    /// </summary>
    /// <param name="tmGlobalService"></param>
    [Inject]
    private void Construct(ITrainingManagerEditorGlobalService tmGlobalService)
    {
        _trainingManagerGlobalService = tmGlobalService;
        // With a binding of another type the cast gives null, and StoreLocution could not run.
        _tmGlobal = _trainingManagerGlobalService as TrainingManagerEditorGlobalService;
    }
    #endregion
    #region PUBLIC METHODS

    public void StoreLocution()
    {
        _tmGlobal.AddOrModifyExerciseLocution(LocutionAlias.text, LocutionText.text);
    }
    #endregion
    #endregion    
}
