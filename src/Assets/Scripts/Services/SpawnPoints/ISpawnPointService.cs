using TrainingManager;

namespace TellaDor.Services
{
    /// <summary>
    /// Scene service that knows the scenery's spawn points (the places where the trainee's vehicle can be put),
    /// by index: those of the scenery and those that a Training Manager exercise adds.
    /// </summary>
    public interface ISpawnPointService : ISceneService
    {
        /// <summary>Adds a spawn point of a Training Manager exercise, with the point's id as its index.</summary>
        void RegisterTrainingManagerSpawnPoint(TMSpawnPoint spawnPoint);

        /// <summary>The spawn point with that index; null when there is none.</summary>
        SpawnPointDescriptor GetSpawnPointByIndex(int index);
    }
}
