/*
 * Shows the main vehicle's current world position and lets the user type whole-number coordinates.
 * The Respawn button then asks the spawner service to place the vehicle there. The panel is
 * redrawn on each GUI pass.
 */
using S4OVR.VR.Debug;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{

    public partial class UserVehicleWindow : BaseWindow
    {
        private Vector2 scroll = Vector2.zero;

        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;
        [Inject]
        private IVehicleSpawnerService spawnService;

        protected override Vector2 WindowSize ( )
        {
            return new Vector2(300, 150);
        }

        protected override void PrintWindow ( )
        {
            scroll = GUILayout.BeginScrollView( scroll );
            // Read on every pass, so MainVehicle and its Model3D must exist whenever the window is
            // drawn.
            Vector3 userPosition = vehicleService.MainVehicle.Model3D.transform.position;
            GUILayout.BeginHorizontal( GUI.skin.box );
            GUILayout.Label( "User Position" );
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal( GUI.skin.box );
            GUILayout.Label( string.Format( "X: {0}", userPosition.x ) );
            GUILayout.Label( string.Format( "Y: {0}", userPosition.y ) );
            GUILayout.Label( string.Format( "Z: {0}", userPosition.z ) );
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            int parsedValue;
            // TryParse writes only when it succeeds, so partial or non-integer input such as "-"
            // or "12.5" keeps the previous component. The field then shows the stored value again
            // on the next pass.
            if ( int.TryParse( GUILayout.TextField( spawnPosition.x.ToString() ), out parsedValue ) ) spawnPosition.x = parsedValue;
            if ( int.TryParse( GUILayout.TextField( spawnPosition.y.ToString() ), out parsedValue ) ) spawnPosition.y = parsedValue;
            if ( int.TryParse( GUILayout.TextField( spawnPosition.z.ToString() ), out parsedValue ) ) spawnPosition.z = parsedValue;
            GUILayout.EndHorizontal();
            if ( GUILayout.Button( "Respawn" ) )
            {
                // Spawns at the typed position with identity rotation, whatever the vehicle's
                // current heading.
                spawnService.RequestSpawnAt( spawnPosition, Quaternion.identity );
            }
            GUILayout.EndScrollView();
        }
    }
}
