/*
 * Maps one held button to the backhoe loader's seat position: held selects back and released
 * selects front. Update calls SetSeatPosition only when the component's current position differs,
 * so the call isn't repeated every frame.
 */
using VehicleDynamics.Logic;
using Rewired;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class BackhoeLoaderInput : VehicleComponentInput<IBackhoeLoader>
    {
        bool isInFrontPos = true;

        [ActionIdProperty(typeof(RewiredActions))]
        public int changeSeatPosID = 273;
        bool prevValue;

        BackhoeLoader.SeatPositionType CheckPosition()
        {
            if (!inputService.GetButton(changeSeatPosID))
                return BackhoeLoader.SeatPositionType.front;
            else
                return BackhoeLoader.SeatPositionType.back;
        }

        public override void Update()
        {
            var posToSet = CheckPosition(); 
            if(component.SeatPosition != posToSet)
            {
                component.SetSeatPosition(posToSet);
            }
        }
    }
}
