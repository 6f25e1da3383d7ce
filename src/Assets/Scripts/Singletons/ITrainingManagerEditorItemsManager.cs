/// <summary>
/// Edits one kind of item (spawn points, triggers, assets, entities, goals, scripts) of the Training Manager
/// exercise template that is being edited; TKey is the key that identifies an item (id or alias/filename).
/// </summary>
public interface ITrainingManagerEditorItemsManager<TItem, TKey>
{
    /// <summary>
    /// Sets the exercise template whose items are edited.
    /// </summary>
    void Init(TellaDor.ExerciseTemplate et);

    void SetItem(TItem item);

    TKey AddOrModify(TItem item);

    TItem GetItem(TKey key);

    void DeleteItem(TKey key);

    /// <summary>
    /// Checks the items of the template: TrainingManagerErrors.NoError or the error code found.
    /// </summary>
    int Validate();

    /// <summary>
    /// Whether exactly one item of the template has this name.
    /// </summary>
    bool Unique(string name);
}
