namespace VehicleDynamics.Input
{
    using System;
    using Rewired;

    /// <summary>
    /// A sequential gearbox worked by one lever (motorbikes): up and down shift one gear, neutral goes to neutral.
    /// </summary>
    [Serializable]
    public class SimpleGearInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int gearUp = 46;

        [ActionIdProperty(typeof(RewiredActions))]
        public int gearDown = 49;

        [ActionIdProperty(typeof(RewiredActions))]
        public int neutral = 47;

        private IGearbox gearbox;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            gearbox = v.GetInteriorComponent<IGearbox>();
        }

        public override void Update()
        {
            if (gearbox == null)
            {
                return;
            }

            if (IsButtonDown(gearUp))
            {
                gearbox.ShiftManualGear(1);
            }
            else if (IsButtonDown(gearDown))
            {
                gearbox.ShiftManualGear(-1);
            }
            else if (IsButtonDown(neutral))
            {
                gearbox.SetManualGear(0);
            }
        }
    }
}
