/*
 * Tallies unloaded cargo by zone in a scenery level. InitializedByService subscribes to every
 * UnloadZoneContainer found in the scene and to the remote unload zone from the deformable meshes
 * service. Each cargo change event adds its amount to that zone's total. Containers can also be
 * subscribed or unsubscribed one by one, and Dispose removes the container and remote zone
 * subscriptions, using the remote zone that InitializedByService stored.
 */
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services;

/// <summary>
/// Cargo manager of scenery.
/// Sums the cargo unloaded on each zone of the scenery level.
/// </summary>
public class SceneryCargoManager : MonoBehaviour, ISceneryCargoManager
{
   private float _cargoInVehicle;
   private float _cargoFillRate;
   private float _sandUnloadedOnDumper;
   private float _rocksUnloadedOnDumper;
   private float _sandUnloadedOnGround;
   private float _rocksUnloadedOnGround;
   private float _materialUnloadedOnCrusher;
   private IDeformableMeshesOperationsService deformableMeshesOperations;
   private RemoteUnloadZone remoteZone;
   private List<UnloadZoneContainer> unloadZonesList = new List<UnloadZoneContainer>();

   public void InitializedByService(IDeformableMeshesOperationsService _deformableMeshesOperationsService)
   {
      deformableMeshesOperations = _deformableMeshesOperationsService;
      // FindObjectsOfType returns only active objects, so containers inactive at this point are
      // counted only if subscribed separately later.
      foreach (UnloadZoneContainer container in Object.FindObjectsOfType<UnloadZoneContainer>())
      {
         SubscribeToCargoOperations(container);
      }
      remoteZone = deformableMeshesOperations.GetRemoteUnloadZone();
      remoteZone.OnCargoVariationInZone += CargoOperations;
   }

   private void CargoOperations(float addedCargo, UnloadZone zone)
   {
      // For example, a Rocks event of 2.5 adds 2.5 to RocksUnloadedOnGround, and a negative amount
      // lowers the total. A zone outside these five cases changes no total.
      if (zone == UnloadZone.Rocks)
      {
         RocksUnloadedOnGround += addedCargo;
      }
      if (zone == UnloadZone.Sand)
      {
         SandUnloadedOnGround += addedCargo;
      }
      if (zone == UnloadZone.Crusher)
      {
         MaterialUnloadedOnCrusher += addedCargo;
      }
      if (zone == UnloadZone.RockDumper)
      {
         RocksUnloadedOnDumper += addedCargo;
      }
      if (zone == UnloadZone.SandDumper)
      {
         SandUnloadedOnDumper += addedCargo;
      }
   }

   /// <summary>
   /// Subscribing the same container twice adds it to the list twice and registers the handler
   /// twice, so each of its events is counted twice until it is unsubscribed twice.
   /// </summary>
   public void SubscribeToCargoOperations(UnloadZoneContainer UZContainer)
   {
      unloadZonesList.Add(UZContainer);
      UZContainer.OnCargoVariationInZone += CargoOperations;
   }

   public void UnsubscribeToCargoOperations(UnloadZoneContainer UZContainer)
   {
      UZContainer.OnCargoVariationInZone -= CargoOperations;
      unloadZonesList.Remove(UZContainer);
   }

   /// <summary>
   /// No event handled in this class changes CargoInVehicle. It holds only what callers set.
   /// </summary>
   public float CargoInVehicle
   {
      get { return _cargoInVehicle; }
      set { _cargoInVehicle = value; }
   }

   public float SandUnloadedOnDumper
   {
      get { return _sandUnloadedOnDumper; }
      set { _sandUnloadedOnDumper = value; }
   }

   public float RocksUnloadedOnDumper
   {
      get { return _rocksUnloadedOnDumper; }
      set { _rocksUnloadedOnDumper = value; }
   }

   public float SandUnloadedOnGround
   {
      get { return _sandUnloadedOnGround; }
      set { _sandUnloadedOnGround = value; }
   }

   public float RocksUnloadedOnGround
   {
      get { return _rocksUnloadedOnGround; }
      set { _rocksUnloadedOnGround = value; }
   }

   public float MaterialUnloadedOnCrusher
   {
      get { return _materialUnloadedOnCrusher; }
      set { _materialUnloadedOnCrusher = value; }
   }

   public void Dispose()
   {
      // Walks backward because each unsubscribe removes its entry from the list being iterated.
      for (int i = unloadZonesList.Count - 1; i >= 0; i--)
      {
         UnsubscribeToCargoOperations(unloadZonesList[i]);
      }
      remoteZone.OnCargoVariationInZone -= CargoOperations;
   }
}
