/*
 * Global service that resets head-tracking centering.
 */
using TellaDor.Services;

namespace TellaDor.Services
{
    public interface IHeadTrackingService : IGlobalService
    {
        void ResetCentering();
    }
}
