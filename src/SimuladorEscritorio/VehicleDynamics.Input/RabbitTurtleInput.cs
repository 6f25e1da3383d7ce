/*
 * Chooses Turtle while the turtle button is held and Rabbit otherwise, calling SetMode only when
 * that choice differs from the previous frame's.
 */
using TellaDor.Services;
using System;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class RabbitTurtleInput : VehicleComponentInput<IRabbitTurtleControl> {
        [ActionId(typeof(RewiredActions))]
        public int RabbitModeInput = 301;
        [ActionId(typeof(RewiredActions))]
        public int TurtleModeInput = 302;
        
        RabbitTurtleControl rabbitTurtleControl;
        /// <summary>
        /// Starts at the enum's default value, so the first frame calls SetMode only if the
        /// selected mode differs from that default.
        /// </summary>
        RabbitTurtleControl.Mode prevMode;
        bool prevValue;

        public override void Update() {
            if(prevMode != ChangePosition()) {
                component.SetMode(ChangePosition());
            }
            prevMode = ChangePosition();
        }

        private RabbitTurtleControl.Mode ChangePosition() {
            bool pos1 = inputService.GetButton(RabbitModeInput);
            bool pos2 = inputService.GetButton(TurtleModeInput);
          
            // Only the turtle button decides the result; with it released the mode is Rabbit.
            return pos2 ? RabbitTurtleControl.Mode.Turtle : RabbitTurtleControl.Mode.Rabbit;       
        }
    }
}
