/*
 * Selects the breathalyzer and tiredness toggles from the original exercise parameters, but only
 * when the product supports both levels. Unmatched values leave the toggles untouched.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_UserBehavior: InstructorHComponent
    {
        private HDES_PI_UserBehavior userBehaviorDescriptor;
        [Inject] private IContextService _contextService;
        [Inject] private IConfiguration _configuration;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            userBehaviorDescriptor = (HDES_PI_UserBehavior) descriptor;

            if (!Available) return;

            string v = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("BREATHALYZER_LEVEL", out v))
            {
                switch (v)
                {
                    case "NONE":
                        (userBehaviorDescriptor.NoneBreathalyzerSelectable as Toggle).isOn = true;
                        break;
                    case "LOW":
                        (userBehaviorDescriptor.LowBreathalyzerSelectable as Toggle).isOn = true;
                        break;
                    case "MEDIUM":
                        (userBehaviorDescriptor.MediumBreathalyzerSelectable as Toggle).isOn = true;
                        break;
                    case "HIGH":
                        (userBehaviorDescriptor.HighBreathalyzerSelectable as Toggle).isOn = true;
                        break;
                }
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue("TIREDNESS_LEVEL", out v))
            {
                switch (v)
                {
                    case "NONE":
                        (userBehaviorDescriptor.NoneTirednessSelectable as Toggle).isOn = true;
                        break;
                    case "MEDIUM":
                        (userBehaviorDescriptor.MediumTirednessSelectable as Toggle).isOn = true;
                        break;
                    case "HIGH":
                        (userBehaviorDescriptor.HighTirednessSelectable as Toggle).isOn = true;
                        break;
                }
            }
        }

        protected override void CheckCategoryAvailability()
        {
            this.Available = _configuration.ProductModel.ProductHasBreathalyzerLevel && _configuration.ProductModel.ProductHasTirednessLevel;
        }
    }
}
