/*
 * A ScriptableObject asset of configuration values assigned in the Inspector. Most values are
 * booleans covering load, on-board driving aids, snow, chains, wind, ABS, ASR, ESP, the
 * inclinometer and handicapped adaptation. It also holds a list of LoadTypeId values and a
 * UserVehicleType. Each private serialized field has a read-only property, so these values come
 * only from the asset data.
 */
using System.Collections.Generic;
using TellaDor.Services.Infraction;
using UnityEngine;

namespace TellaDor.HUD
{
   /// <summary>
   /// Holds HUD configuration parameters data.
   /// </summary>
   public class HUDConfigurationParametersData : ScriptableObject
   {

      /// <summary>
      /// Unity keys saved asset values on these private field names. Renaming any field, for
      /// example _aBS, drops its stored value in existing assets unless FormerlySerializedAs is
      /// added.
      /// </summary>
      [SerializeField] private bool           _allowableLoad;
      /// <summary>
      /// This flag is separate from the list below. Reading it tells nothing about whether the list
      /// has entries.
      /// </summary>
      [SerializeField] private bool           _allowableLoadType;      
      [SerializeField] private List<LoadTypeId> _allowableLoadTypeList;
      [SerializeField] private bool           _allowableLoadViscosity;
      [SerializeField] private bool           _speedLimiterOnBoard;
      [SerializeField] private bool           _cruiseSpeedOnBoard;
      [SerializeField] private bool           _blindSpotOnBoard;
      [SerializeField] private bool           _parkingSensorOnBoard;
      [SerializeField] private bool           _snowThickness;
      [SerializeField] private bool           _availableChains;
      /// <summary>
      /// This is the only enum-valued setting. Apart from the load type list, every other field is
      /// a boolean.
      /// </summary>
      [SerializeField] private UserVehicleType _userVehicleType;
      [SerializeField] private bool _allowableLoadLevel;
      [SerializeField] private bool _windDirection;
      [SerializeField] private bool _windIntensity;
      [SerializeField] private bool _aBS;
      [SerializeField] private bool _aSR;
      [SerializeField] private bool _eSP;
      [SerializeField] private bool _inclinometer;
      [SerializeField] private bool _isAdaptedForHandicapped;
     
      public bool AllowableLoad
      {
         get { return _allowableLoad; }
      }

      public bool AllowableLoadType{ get{ return _allowableLoadType;}}      

      /// <summary>
      /// The property returns the serialized list itself, not a copy, so a caller that adds or
      /// removes entries changes the list held by the loaded asset.
      /// </summary>
      public List<LoadTypeId> AllowableLoadTypeList
      {
         get
         { 
            return _allowableLoadTypeList;
         }
      }

      public bool AllowableLoadViscosity
      {
         get { return _allowableLoadViscosity; }
      }

      public bool SpeedLimiterOnBoard
      {
         get { return _speedLimiterOnBoard; }
      }

      public bool CruiseSpeedOnBoard
      {
         get { return _cruiseSpeedOnBoard; }
      }

      public bool BlindSpotOnBoard
      {
         get { return _blindSpotOnBoard; }
      }

      public bool ParkingSensorOnBoard
      {
         get { return _parkingSensorOnBoard; }
      }

      public bool SnowThickness
      {
         get { return _snowThickness; }
      }

      public bool AvailableChains
      {
         get { return _availableChains; }
      }

      public UserVehicleType UserVehicleType
      {
         get { return _userVehicleType; }
      }

      public bool AllowableLoadLevel {
         get { return _allowableLoadLevel; }
      }

      public bool WindDirection
      {
         get { return _windDirection; }
      }

      public bool WindIntensity
      {
         get { return _windIntensity; }
      }

      /// <summary>
      /// The property names ABS, ASR and ESP differ in casing from their backing fields _aBS, _aSR
      /// and _eSP. Code should use the properties.
      /// </summary>
      public bool ABS {
         get { return _aBS; }
      }

      public bool ASR {
         get { return _aSR; }
      }

      public bool ESP {
         get { return _eSP; }
      }

      public bool Inclinometer {
         get { return _inclinometer; }
      }

      public bool IsAdaptedForHandicapped {
         get { return _isAdaptedForHandicapped; }
      }
   }
}
