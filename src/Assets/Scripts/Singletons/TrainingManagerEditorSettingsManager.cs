/*
 * Items managers that each edit one list of an exercise template's TrainingManagerExercise:
 * assets, entities, goals, user vehicle scripts, spawn points, triggers and runtime scripts. Init
 * must be called with the template first, since the other members read it. For the id-keyed kinds,
 * SetItem looks the item up by Id and passes the new and stored items to the modify call when
 * found, otherwise adds. The field-based AddOrModify builds a new item, with an id from a new
 * GUID's hash code and a free name, before handing it to SetItem. Validate returns an int
 * TrainingManagerErrors code: the first problem found, or NoError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TrainingManager;
using UnityEngine;

/// <summary>
/// Manager for the exercise's assets, keyed by an int Id.
/// </summary>
public class TrainingManagerEditorAssetsManager : ITrainingManagerEditorItemsManager<TMAsset, int>
{
    #region Privates
    TellaDor.ExerciseTemplate _exerciseTemplate;
    #endregion

    public void Init(TellaDor.ExerciseTemplate et)
    {
        _exerciseTemplate = et;
    }

    public void SetItem(TMAsset item)
    {
        // Upsert by Id: an item already stored under this id goes to ModifyAsset together with the
        // stored one; otherwise the item is added.
        TMAsset tmpitem = _exerciseTemplate.TrainingManagerExercise.GetAsset(item.Id);
        if (ObjectUtil.IsNotNull(_exerciseTemplate.TrainingManagerExercise.GetAsset(item.Id)))
        {
            _exerciseTemplate.TrainingManagerExercise.ModifyAsset(item, tmpitem);
        }
        else
        {
            _exerciseTemplate.TrainingManagerExercise.AddAsset(item);
        }
    }

    /// <summary>
    /// Prefab keeps the raw prefab name while Name is made free among existing asset names; param1,
    /// param2 and param3 become Collisionable, Enabled and TransparencyLevel.
    /// </summary>
    public int AddOrModify(string name, string guid, Vector3 position, Vector3 rotation, Vector3 scale, bool param1, bool param2, float param3)
    {
        TMAsset item = new TMAsset
        {
            Id = Guid.NewGuid().GetHashCode(),
            Name = TrainingManagerEditorItemNames.Free(name, _exerciseTemplate.TrainingManagerExercise.Assets.Select(a => a.Name).ToList()),
            Prefab = name,
            Guid = guid,
            Position = position,
            Angle = rotation,
            Size = scale,
            Collisionable = param1,
            Enabled = param2,
            TransparencyLevel = param3,
        };
        this.SetItem(item);

        return item.Id;
    }

    /// <summary>
    /// Upserts the given item under its own id and returns that id.
    /// </summary>
    public int AddOrModify(TMAsset item)
    {
        this.SetItem(item);

        return item.Id;
    }

    /// <summary>
    /// Lookup by id through the exercise's GetAsset; the result for an unknown id is whatever that
    /// call returns.
    /// </summary>
    public TMAsset GetItem(int id)
    {
        return _exerciseTemplate.TrainingManagerExercise.GetAsset(id);
    }

    /// <summary>
    /// Removal goes through RemoveAsset under the given id.
    /// </summary>
    public void DeleteItem(int id)
    {
        _exerciseTemplate.TrainingManagerExercise.RemoveAsset(id);
    }

    /// <summary>
    /// Each name is counted against the whole list, so two assets both named "Car_0" make the first
    /// of them fail and return AssetNameDuplicated.
    /// </summary>
    public int Validate()
    {

        foreach (TMAsset item in _exerciseTemplate.TrainingManagerExercise.Assets)
        {
            if (!this.Unique(item.Name))
            {
                return (int)TrainingManagerErrors.AssetNameDuplicated;
            }
        }

        return (int)TrainingManagerErrors.NoError;
    }

    /// <summary>
    /// True only when exactly one item has the name: a name held by none, or by two or more, gives
    /// false. string.Equals compares ordinally, so case matters.
    /// </summary>
    public bool Unique(String name)
    {
        int searchingText = 0;
        foreach (TMAsset item in _exerciseTemplate.TrainingManagerExercise.Assets)
        {
            if (item.Name.Equals(name))
            {
                searchingText++;
            }
        }
        if (searchingText != 1)
        {
            return false;
        }
        return true;


    }
}

/// <summary>
/// Manager for the exercise's entities, keyed by int Id, with the same field mapping as assets.
/// </summary>
public class TrainingManagerEditorEntitiesManager : ITrainingManagerEditorItemsManager<TMEntity, int>
{
    #region Privates
    TellaDor.ExerciseTemplate _exerciseTemplate;
    #endregion

    public void Init(TellaDor.ExerciseTemplate et)
    {
        _exerciseTemplate = et;
    }

    /// <summary>
    /// Same upsert-by-Id rule as for assets, through ModifyEntity or AddEntity.
    /// </summary>
    public void SetItem(TMEntity item)
    {
        TMEntity tmpItem = _exerciseTemplate.TrainingManagerExercise.GetEntity(item.Id);
        if (ObjectUtil.IsNotNull(tmpItem))
        {
            _exerciseTemplate.TrainingManagerExercise.ModifyEntity(item, tmpItem);
        }
        else
        {
            _exerciseTemplate.TrainingManagerExercise.AddEntity(item);
        }
    }

    public int AddOrModify(string name, string guid, Vector3 position, Vector3 rotation, Vector3 scale, bool param1, bool param2, float param3)
    {
        // The free name is chosen among the existing entity names.
        TMEntity item = new TMEntity
        {
            Id = Guid.NewGuid().GetHashCode(),
            Name = TrainingManagerEditorItemNames.Free(name, _exerciseTemplate.TrainingManagerExercise.Entities.Select(e => e.Name).ToList()),
            Prefab = name,
            Guid = guid,
            Position = position,
            Angle = rotation,
            Size = scale,
            Collisionable = param1,
            Enabled = param2,
            TransparencyLevel = param3,
        };
        this.SetItem(item);

        return item.Id;
    }

    public int AddOrModify(TMEntity item)
    {
        this.SetItem(item);

        return item.Id;
    }

    public TMEntity GetItem(int id)
    {
        return _exerciseTemplate.TrainingManagerExercise.GetEntity(id);
    }

    public void DeleteItem(int id)
    {
        _exerciseTemplate.TrainingManagerExercise.RemoveEntity(id);
    }

    /// <summary>
    /// Stops at the first entity whose name is not held exactly once.
    /// </summary>
    public int Validate()
    {
        foreach (TMEntity item in _exerciseTemplate.TrainingManagerExercise.Entities)
        {
            if (!this.Unique(item.Name))
            {
                return (int)TrainingManagerErrors.EntityNameDuplicated;
            }
        }

        return (int)TrainingManagerErrors.NoError;
    }

    /// <summary>
    /// Same exactly-once count as for assets, over entity names.
    /// </summary>
    public bool Unique(String name)
    {
        int searchingText = 0;
        foreach (TMEntity item in _exerciseTemplate.TrainingManagerExercise.Entities)
        {
            if (item.Name.Equals(name))
            {
                searchingText++;
            }
        }

        if (searchingText != 1)
        {
            return false;
        }

        return true;
    }
}

/// <summary>
/// Manager for goals, keyed by the string alias rather than an int id.
/// </summary>
public class TrainingManagerEditorGoalsManager : ITrainingManagerEditorItemsManager<TMGoal, string>
{
    #region Privates
    TellaDor.ExerciseTemplate _exerciseTemplate;
    #endregion

    public void Init(TellaDor.ExerciseTemplate et)
    {
        _exerciseTemplate = et;
    }

    public void SetItem(TMGoal item)
    {
    }

    /// <summary>
    /// Builds a goal with the alias and the count as Repetitions, adds it to the exercise and
    /// returns the goal itself.
    /// </summary>
    public TMGoal AddOrModify(string alias, int count)
    {
        TMGoal item = new TMGoal
        {
            Alias = alias,
            Repetitions = count,
        };

        _exerciseTemplate.TrainingManagerExercise.AddGoal(item);

        return item;
    }

    public string AddOrModify(TMGoal item)
    {
        this.SetItem(item);

        return item.Alias;
    }

    /// <summary>
    /// Passes the whole list to the exercise's AddGoals in one call.
    /// </summary>
    public void AddOrModify(List<TMGoal> goals)
    {
        _exerciseTemplate.TrainingManagerExercise.AddGoals(goals);
    }

    public TMGoal GetItem(string alias)
    {
        return _exerciseTemplate.TrainingManagerExercise.GetGoal(alias);
    }

    public void DeleteItem(string alias)
    {        
    }

    /// <summary>
    /// Goals are checked by alias, since they carry no name.
    /// </summary>
    public int Validate()
    {

        foreach (TMGoal item in _exerciseTemplate.TrainingManagerExercise.Goals)
        {
            if (!this.Unique(item.Alias))
            {
                return (int)TrainingManagerErrors.GoalNameDuplicated;
            }
        }

        return (int)TrainingManagerErrors.NoError;
    }

    /// <summary>
    /// A goal alias counts as unique only when exactly one goal holds it.
    /// </summary>
    public bool Unique(String name)
    {
        int searchingText = 0;
        foreach (TMGoal item in _exerciseTemplate.TrainingManagerExercise.Goals)
        {
            if (item.Alias.Equals(name))
            {
                searchingText ++;
            }
        }
        if (searchingText != 1)
        {
            return false;
        }          
        return true;
    }
}

/// <summary>
/// Manager for the exercise's user vehicle scripts, keyed by script file name; its Validate and
/// Unique accept every state.
/// </summary>
public class TrainingManagerEditorUserVehicleScriptsManager : ITrainingManagerEditorItemsManager<TMScript, string>
{
    #region Privates
    TellaDor.ExerciseTemplate _exerciseTemplate;
    #endregion

    public void Init(TellaDor.ExerciseTemplate et)
    {
        _exerciseTemplate = et;
    }

    public void SetItem(TMScript item)
    {
    }

    /// <summary>
    /// Storing goes through the list's AddWithCheck, and the file name is returned as the key.
    /// </summary>
    public string AddOrModify(TMScript item)
    {
        _exerciseTemplate.TrainingManagerExercise.UserVehicleScripts.AddWithCheck(item);

        return item.FileName;
    }

    public TMScript GetItem(string filename)
    {


        return null;
    }

    public List<TMScript> GetItems()
    {
        return _exerciseTemplate.TrainingManagerExercise.UserVehicleScripts;
    }

    public void DeleteItem(string filename)
    {

    }

    public int Validate()
    {
        return (int)TrainingManagerErrors.NoError;
    }

    public bool Unique(String name)
    {
        return true;
    }
}

/// <summary>
/// Manager for spawn points, keyed by int Id; its Validate also requires exactly one initial spawn
/// point.
/// </summary>
public class TrainingManagerEditorSpawnPointsManager : ITrainingManagerEditorItemsManager<TMSpawnPoint, int>
{
    #region Injections
    [Zenject.Inject] private TellaDor.Services.IGameObjectCreationService _gameObjectCreationService;
    #endregion

    #region Privates
    TellaDor.ExerciseTemplate _exerciseTemplate;
    #endregion

    public void Init(TellaDor.ExerciseTemplate et)
    {
        _exerciseTemplate = et;
    }

    public void SetItem(TMSpawnPoint item)
    {
        TMSpawnPoint tmpItem = _exerciseTemplate.TrainingManagerExercise.GetSpawnPoint(item.Id);
        if (ObjectUtil.IsNotNull(tmpItem))
        {
            _exerciseTemplate.TrainingManagerExercise.ModifySpawnPoint(item, tmpItem);
        }
        else
        {
            _exerciseTemplate.TrainingManagerExercise.AddSpawnPoint(item);
        }
    }

    /// <summary>
    /// Only the name, position, rotation and param1 (as Enabled) are taken into the spawn point.
    /// </summary>
    public int AddOrModify(string name, Vector3 position, Vector3 rotation, Vector3 scale, bool param1, bool param2, float param3)
    {
        TMSpawnPoint item = new TMSpawnPoint
        {
            Id = Guid.NewGuid().GetHashCode(),
            Name = TrainingManagerEditorItemNames.Free(name, _exerciseTemplate.TrainingManagerExercise.SpawnPoints.Select(s => s.Name).ToList()),
            Position = position,
            Angle = rotation,
            Enabled = param1,
        };

        // The first spawn point added to an empty list becomes the initial one; later ones are
        // not.
        if (_exerciseTemplate.TrainingManagerExercise.SpawnPoints.Count == 0)
        {
            item.InitialSpawnPoint = true;
        }
        else
        {
            item.InitialSpawnPoint = false;
        }

        this.SetItem(item);
        return item.Id;
    }

    public int AddOrModify(TMSpawnPoint item)
    {
        this.SetItem(item);

        return item.Id;
    }

    public TMSpawnPoint GetItem(int id)
    {
        return _exerciseTemplate.TrainingManagerExercise.GetSpawnPoint(id);
    }

    public void DeleteItem(int id)
    {
        _exerciseTemplate.TrainingManagerExercise.RemoveSpawnPoint(id);
    }

    /// <summary>
    /// Checks run in this order: an empty list fails at once; while walking the list, a second
    /// initial spawn point fails before that item's name is checked; after the walk, a list with no
    /// initial spawn point fails. E.g. [A initial, B initial] returns MoreThanOneInitialSpawnPoint
    /// at B.
    /// </summary>
    public int Validate()
    {
        if (_exerciseTemplate.TrainingManagerExercise.SpawnPoints.Count == 0)
        {
            return (int)TrainingManagerErrors.NoSpawnPoints;
        }

        int initialSpawnPoints = 0;

        foreach (TMSpawnPoint item in _exerciseTemplate.TrainingManagerExercise.SpawnPoints)
        {
            if (item.InitialSpawnPoint)
            {
                initialSpawnPoints++;
                if (initialSpawnPoints > 1)
                {
                    return (int)TrainingManagerErrors.MoreThanOneInitialSpawnPoint;
                }
            }

            if (!this.Unique(item.Name))
            {
                return (int)TrainingManagerErrors.SpawnPointNameDuplicated;
            }

        }

        if (initialSpawnPoints == 0)
        {
            return (int)TrainingManagerErrors.NoInitialSpawnPoint;
        }

        return (int)TrainingManagerErrors.NoError;
    }

    /// <summary>
    /// Same exactly-once count, over spawn point names.
    /// </summary>
    public bool Unique(String name)
    {
        int searchingText = 0;

        foreach (TMSpawnPoint item in _exerciseTemplate.TrainingManagerExercise.SpawnPoints)
        {
            if (item.Name.Equals(name))
            {
                searchingText++;
            }
        }

        if (searchingText != 1)
        {
            return false;
        }

        return true;
    }
}

/// <summary>
/// Manager for triggers, keyed by int Id.
/// </summary>
public class TrainingManagerEditorTriggersManager : ITrainingManagerEditorItemsManager<TMTrigger, int>
{
    #region Privates
    TellaDor.ExerciseTemplate _exerciseTemplate;
    #endregion

    public void Init(TellaDor.ExerciseTemplate et)
    {
        _exerciseTemplate = et;
    }

    public void SetItem(TMTrigger item)
    {
        // Same upsert-by-Id rule, through ModifyTrigger or AddTrigger.
        TMTrigger tmpItem = _exerciseTemplate.TrainingManagerExercise.GetTrigger(item.Id);

        if (ObjectUtil.IsNotNull(tmpItem))
        {
            _exerciseTemplate.TrainingManagerExercise.ModifyTrigger(item, tmpItem);
        }
        else
        {
            _exerciseTemplate.TrainingManagerExercise.AddTrigger(item);
        }
    }

    /// <summary>
    /// Unlike spawn points, the scale is kept as Size; param1 again becomes Enabled.
    /// </summary>
    public int AddOrModify(string name, Vector3 position, Vector3 rotation, Vector3 scale, bool param1, bool param2, float param3)
    {
        TMTrigger item = new TMTrigger
        {
            Id = Guid.NewGuid().GetHashCode(),
            Name = TrainingManagerEditorItemNames.Free(name, _exerciseTemplate.TrainingManagerExercise.Triggers.Select(t => t.Name).ToList()),
            Position = position,
            Angle = rotation,
            Size = scale,
            Enabled = param1,
        };

        this.SetItem(item);
        return item.Id;
    }

    public int AddOrModify(TMTrigger item)
    {
        this.SetItem(item);

        return item.Id;
    }

    public TMTrigger GetItem(int id)
    {
        return _exerciseTemplate.TrainingManagerExercise.GetTrigger(id);
    }

    public void DeleteItem(int id)
    {
        _exerciseTemplate.TrainingManagerExercise.RemoveTrigger(id);
    }

    /// <summary>
    /// Only duplicate trigger names are reported.
    /// </summary>
    public int Validate()
    {
        foreach (TMTrigger item in _exerciseTemplate.TrainingManagerExercise.Triggers)
        {
            if (!this.Unique(item.Name))
            {
                return (int)TrainingManagerErrors.TriggerNameDuplicated;
            }
        }

        return (int)TrainingManagerErrors.NoError;
    }

    public bool Unique(String name)
    {
        int searchingText = 0;
        foreach (TMTrigger item in _exerciseTemplate.TrainingManagerExercise.Triggers)
        {
            if (item.Name.Equals(name))
            {
                searchingText++;
            }
        }
        if (searchingText != 1)
        {
            return false;
        }
        return true;
    }
}

/// <summary>
/// Manager for the exercise's runtime scripts, keyed by file name like the user vehicle scripts.
/// </summary>
public class TrainingManagerEditorRuntimeScriptsManager : ITrainingManagerEditorItemsManager<TMScript, string>
{
    #region Privates
    TellaDor.ExerciseTemplate _exerciseTemplate;
    #endregion

    public void Init(TellaDor.ExerciseTemplate et)
    {
        _exerciseTemplate = et;
    }

    public void SetItem(TMScript item)
    {
    }

    /// <summary>
    /// Goes through the RuntimeScripts list's AddWithCheck and returns the file name as the key.
    /// </summary>
    public string AddOrModify(TMScript item)
    {
        _exerciseTemplate.TrainingManagerExercise.RuntimeScripts.AddWithCheck(item);

        return item.FileName;
    }

    public TMScript GetItem(string filename)
    {
        return null;
    }

    public List<TMScript> GetItems()
    {
        return _exerciseTemplate.TrainingManagerExercise.RuntimeScripts;
    }

    public void DeleteItem(string filename)
    {

    }

    public int Validate()
    {
        return (int)TrainingManagerErrors.NoError;
    }

    public bool Unique(String name)
    {
        return true;
    }
}

/// <summary>The name of an item added in the editor: its prefab's name and a number, the count of the items of its kind
/// or, where one of them holds that name (an earlier item was deleted), the next number that none holds.</summary>
static class TrainingManagerEditorItemNames
{
    /// <summary>
    /// For name "Car" with taken ["Car_0", "Car_2"], the count gives "Car_2", which is held, so the
    /// loop moves on to "Car_3"; with an empty list the result is "Car_0".
    /// </summary>
    public static string Free(string name, List<string> taken)
    {
        int suffix = taken.Count;
        while (taken.Contains(name + "_" + suffix))
        {
            suffix++;
        }
        return name + "_" + suffix;
    }
}
