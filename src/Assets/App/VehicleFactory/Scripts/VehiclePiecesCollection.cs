/*
 * Scene component that holds the serialized lists of user, motor and trailer piece collections and
 * finds one by its id. Each typed getter goes through the same generic lookup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VehicleFactory {
    #region Vehicle Pieces Interface Definition
    
    public class VehiclePiecesCollection : MonoBehaviour
    {
        [SerializeField] private List<UserVehiclePieceCollection> userVehicles;
        [SerializeField] private List<MotorVehiclePieceCollection> motorVehicles;
        [SerializeField] private List<TrailerPieceCollection> trailers;

        public List<UserVehiclePieceCollection> UserVehicles {
            get {
                return userVehicles;
            }
            set {
                userVehicles = value;
            }
        }

        public List<MotorVehiclePieceCollection> MotorVehicles {
            get {
                return motorVehicles;
            }
            set {
                motorVehicles = value;
            }
        }

        public List<TrailerPieceCollection> Trailers {
            get {
                return trailers;
            }
            set {
                trailers = value;
            }
        }

        public UserVehiclePieceCollection GetUserVehiclePieceCollection(int id) {
            return GetPieceCollectionById(userVehicles, id);
        }

        public MotorVehiclePieceCollection GetMotorVehiclePieceCollection(int id) {
            return GetPieceCollectionById(motorVehicles, id);
        }

        public TrailerPieceCollection GetTrailerPieceCollection(int id) {
            return GetPieceCollectionById(trailers, id);
        }

        /// <summary>
        /// Returns the first entry in list order whose id matches, so with ids 3, 5, 3 a request
        /// for 3 gets the first entry. First throws InvalidOperationException when nothing matches
        /// and ArgumentNullException when the list is null, so a missing id never comes back as
        /// null.
        /// </summary>
        private T GetPieceCollectionById<T>(List<T> pieceCollections, int id) where T : BaseVehiclePieceCollection {
            return pieceCollections.First((T element) => { return element.id == id; });
        }
    }

    #endregion
}
