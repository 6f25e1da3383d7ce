/// <summary>
/// Error codes of the validation of a Training Manager exercise template (TrainingManagerEditorGlobalService.ValidateExercise,
/// which uses -1 for no template, 1 for no id and 2 for no title).
/// </summary>
public enum TrainingManagerErrors
{
    NoError = 0,
    NoSpawnPoints = 10,
    NoInitialSpawnPoint = 11,
    MoreThanOneInitialSpawnPoint = 12,
    SpawnPointNameDuplicated = 13,
    TriggerNameDuplicated = 20,
    AssetNameDuplicated = 30,
    EntityNameDuplicated = 40,
    GoalNameDuplicated = 50
}
