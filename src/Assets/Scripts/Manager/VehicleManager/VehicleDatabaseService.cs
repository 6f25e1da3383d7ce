/*
 * On GlobalInitialization, builds the list of the user's vehicles whose key appears among the menu
 * keys from VehicleDatabaseHelper. Each kept vehicle is wrapped in a UserVehicleHelper initialised
 * from the user data and the vehicle's id. The method then takes the VehiclePiecesCollection on
 * the same GameObject, marks the service ready and raises OnServiceReady. Lookups by menu key or
 * id search this filtered list, while GetMenuKeyFromId reads the unfiltered user data.
 * UserVehicles stays null until GlobalInitialization has run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDatabase;
using VehicleDatabase.DataModel;
using VehicleFactory;

namespace TellaDor.Services
{
    public class VehicleDatabaseService : MonoBehaviour, IVehicleDatabaseService
    {
        public string ServiceName => GetType().Name;
        public bool IsServiceReady { get; private set; }
        public event TellaDor.Services.ServiceReady OnServiceReady;
        public event TellaDor.Services.ServiceInitializationFailed OnServiceFailed;

        [SerializeField] private DataModelManager dataModelManager;

        public List<UserVehicleHelper> UserVehicles { get; private set; }

        public VehiclePiecesCollection PiecesCollection { get; private set; }

        public void GlobalInitialization()
        {
            // The list is built before IsServiceReady is set, so listeners of OnServiceReady
            // already see it filled.
            CreateCollection();

            PiecesCollection = GetComponent<VehiclePiecesCollection>();

            IsServiceReady = true;

            OnServiceReady?.Invoke(this);
        }

        private void CreateCollection()
        {
            UserVehicles = new List<UserVehicleHelper>();

            var filteredUserVehicle =
                FilterUserVehicleByKeys(VehicleDatabaseHelper.GetAllMenuKeys(), dataModelManager.userData.userVehicles);

            foreach (var userVehicle in filteredUserVehicle)
            {
                var vehicle = new UserVehicleHelper();
                vehicle.Init(dataModelManager.userData, userVehicle.id);
                UserVehicles.Add(vehicle);
            }
        }

        private IEnumerable<UserVehicle> FilterUserVehicleByKeys(IEnumerable<string> menuKeys,
            IEnumerable<UserVehicle> userVehicles)
        {
            // Keeps only vehicles whose key is among the menu keys; the key sequence is scanned
            // again for every vehicle.
            return userVehicles.Where(us => menuKeys.Contains(us.key));
        }

        #region Api

        public UserVehicleHelper GetByMenuKey(string menuKey)
        {
            // Returns the first vehicle with that key, or null when none matches.
            return UserVehicles.FirstOrDefault(helper => helper.UserVehicle.key == menuKey);
        }

        public UserVehicleHelper GetById(int id)
        {
            return UserVehicles.FirstOrDefault(helper => helper.UserVehicle.id == id);
        }

        public string GetMenuKeyFromId(int id)
        {
            // Reads the full user data, so it can return the key of a vehicle that was filtered
            // out of UserVehicles.
            return dataModelManager.userData.userVehicles.GetById(id).key;
        }

        #endregion
    }
}
