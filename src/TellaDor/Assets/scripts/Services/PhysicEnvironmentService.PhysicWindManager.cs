namespace TellaDor.Services
{
    using UnityEngine;

    public partial class PhysicEnvironmentService
    {
        public string GetWindDirectionName(WindDirection direction)
        {
            return windManager.GetDirectionName(direction);
        }

        /// <summary>
        /// The wind's state: the unit direction it blows to, the directions by instructor choice and by exercise
        /// name, and the resulting velocity.
        /// </summary>
        public partial class PhysicWindManager
        {
            private Vector3 direction;
            private Vector3 velocity;
            private MultiKeyDictionary<WindDirection, string, Vector3> directionDict;

            /// <summary>The exercise's name of the direction (NORTH, EAST, SOUTH, WEST).</summary>
            public string GetDirectionName(WindDirection directionEnum)
            {
                return directionDict.GetSecondKey(directionEnum);
            }
        }
    }
}
