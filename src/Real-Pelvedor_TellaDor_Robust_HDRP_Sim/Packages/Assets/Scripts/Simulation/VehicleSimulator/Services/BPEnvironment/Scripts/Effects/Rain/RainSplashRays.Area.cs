using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public partial class RainSplashRays
    {
        /// <summary>
        /// The box around the splashes' origin where the rays look for ground: DistanceLimit on each side and
        /// DistanceLimit high.
        /// </summary>
        public Vector3 Size
        {
            get { return new Vector3(DistanceLimit * 2f, DistanceLimit, DistanceLimit * 2f); }
        }
    }
}
