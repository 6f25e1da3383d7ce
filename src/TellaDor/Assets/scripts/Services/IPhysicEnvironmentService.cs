namespace TellaDor.Services
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Scene service for the physical side of the environment: ground materials by weather, wind and snow.
    /// </summary>
    public interface IPhysicEnvironmentService : ISceneService
    {
        /// <summary>Raised when the wind changes direction (from the instructor).</summary>
        event Action<PhysicEnvironmentService.WindDirection> OnChangeWindDirection;

        PhysicEnvironmentService.WindDirection CurrentWindDirection { get; }

        void SetWindDirection(PhysicEnvironmentService.WindDirection direction);

        /// <summary>The exercise's WIND_DIRECTION value of a direction (NORTH, EAST, SOUTH, WEST).</summary>
        string GetWindDirectionName(PhysicEnvironmentService.WindDirection direction);

        /// <summary>The snow's height at a world position.</summary>
        float GetSnowHeight(Vector3 position);
    }
}
