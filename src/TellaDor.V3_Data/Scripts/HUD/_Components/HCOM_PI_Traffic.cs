/*
 * The traffic category is available only when the product model enables entities crossing.
 */
using TellaDor.Configuration;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_Traffic : InstructorHComponent
    {
        [Inject] private IConfiguration _configuration;
        protected override void CheckCategoryAvailability()
        {
            this.Available = _configuration.ProductModel.ProductEnableEntitiesCrossing;
        }
    }
}
