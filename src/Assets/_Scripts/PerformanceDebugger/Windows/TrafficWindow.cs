/*
 * Builds a debug panel of buttons. The buttons ask the injected traffic service to spawn crossing
 * entities, accidents, broken cars or an emergency vehicle, or to set the overall traffic
 * intensity. PrintWindow draws every section inside one scroll view on each GUI pass, and a click
 * acts in the same pass that draws it. The only state kept between passes is the scroll offset.
 */
using TellaDor.Services;
using S4OVR.VR.Debug;
using UnityEngine;
using VehiclePhysics;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class TrafficWindow : BaseWindow
    {
        /// <summary>
        /// The scroll offset is fed back into BeginScrollView on every pass, so the view keeps its
        /// position from one frame to the next.
        /// </summary>
        private Vector2 scroll = Vector2.zero;
        [Inject]
        private ITrafficService trafficService;

        protected override Vector2 WindowSize ( )
        {
            return new Vector2( 250, 400 );
        }

        protected override void PrintWindow ( )
        {
            scroll = GUILayout.BeginScrollView( scroll );
            PrintCrossing();
            PrintAccidentAndBrokenCar();
            PrintEmergency();
            PrintIntensities();
            GUILayout.EndScrollView();
        }

        private void PrintCrossing ( )
        {
            // Draws one button per value of TCrossingEntityType, so a new value in that enum gets
            // its own button without any change to this method.
            var enumValues = EnumUtils.GetValues<TCrossingEntityType>();
            foreach ( var type in enumValues )
            {
                GUILayout.BeginHorizontal();
                if ( GUILayout.Button( type.ToString() ) )
                {
                    // Every spawn from this window uses Medium difficulty, and the panel has no
                    // control for choosing another.
                    trafficService.SpawnCrossingEntityByDifficulty( type, TDifficulty.Medium );
                }
                GUILayout.EndHorizontal();
            }
        }

        private void PrintAccidentAndBrokenCar ( )
        {
            GUILayout.BeginHorizontal();
            if ( GUILayout.Button( "Accident" ) )
            {
                trafficService.SpawnAccidentByDifficulty( TDifficulty.Medium );
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if ( GUILayout.Button( "Broken Car" ) )
            {
                trafficService.SpawnBrokenCarByDifficulty( TDifficulty.Medium );
            }
            GUILayout.EndHorizontal();
        }

        private void PrintEmergency ( )
        {
            GUILayout.BeginHorizontal();
            if ( GUILayout.Button( "Emergency" ) )
            {
                // Requests an emergency vehicle, passing 50 as the distance argument.
                trafficService.SpawnVehicleByDistance( TVehicleType.emergency, 50);
            }
            GUILayout.EndHorizontal();
        }

        private void PrintIntensities ( )
        {
            GUILayout.BeginHorizontal();
            if ( GUILayout.Button( "Intensity: None" ) )
            {
                // The four presets set intensity to 0, 0.33, 0.66 and 1. None sets it to zero and
                // High sets it to 1, the top value the panel offers.
                trafficService.TrafficIntensity = 0f;
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if ( GUILayout.Button( "Intensity: Low" ) )
            {
                trafficService.TrafficIntensity = 0.33f;
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if ( GUILayout.Button( "Intensity: Mid" ) )
            {
                trafficService.TrafficIntensity = 0.66f;
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if ( GUILayout.Button( "Intensity: High" ) )
            {
                trafficService.TrafficIntensity = 1f;
            }
            GUILayout.EndHorizontal();
        }
    }
}
