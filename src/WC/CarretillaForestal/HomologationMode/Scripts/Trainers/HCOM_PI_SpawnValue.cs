/*
 * Acts as a spawn point button. Each click asks the vehicle spawner service to spawn at the
 * descriptor's SpawnPointIndex, then raises OnClickPISelectable with this object's Selectable so a
 * listening panel can record the choice. ShowComponent does nothing.
 */
using TellaDor.Services;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_SpawnValue : AbstractHComponent, IPointerClickHandler
    {
        [Inject]
        private IVehicleSpawnerService _vehicleSpawnerService;

        private HDES_PI_SpawnValue piDescriptor;

        public event Action<UnityEngine.UI.Selectable> OnClickPISelectable;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            piDescriptor = descriptor as HDES_PI_SpawnValue;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _vehicleSpawnerService.RequestSpawnAt(piDescriptor.SpawnPointIndex);

            if (OnClickPISelectable != null)
            {
                OnClickPISelectable.Invoke(GetComponent<Selectable>());
            }
        }

        public override void ShowComponent(object screenData)
        {
        }
    }
}
