/*
 * Wraps the DumperControl on the vehicle physics object, so dump commands reach the body only
 * while the engine is working; the factory returns null when there is no DumperControl.
 * FloatingDump is a plain flag stored here, which SafetySpeedLimiter reads to choose its speed
 * limits.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class Dumper : IDumper
    {
        private DumperControl dumperControl;
        private IEngine engine;
        private bool floatingDump;
        public static Dumper CreateIfDumper(Vehicle vehicle)
        {
            
            DumperControl dumper =  vehicle.VehicleBase.GetComponent<DumperControl>();

            if(dumper != null)
            {
                IEngine engine = vehicle.GetInteriorComponent<IEngine>();
                return new Dumper(dumper,engine);   
            }

            return null;
        }

        private Dumper(DumperControl dumperControl, IEngine engine)
        {
            this.engine = engine;
            this.dumperControl = dumperControl;
        }


        /******** Public Methods ********/
        public void SetDumpInput(float input)
        {
            // When the engine is not working, 0 is written instead of skipping the write, so an
            // earlier nonzero input does not stay on the control.
            dumperControl.input = engine.IsWorking() ? input : 0f;
        }


        /******** Properties ********/
        public Quaternion DumpLocalRotation
        {
            get
            {
                return dumperControl.dumpBodyJoint.transform.localRotation;
            }
        }

        public float DumpPosition
        {
            get
            {
                return dumperControl.position;
            }
        }

        public bool FloatingDump
        {
            get
            {
                return floatingDump;
            }

            set
            {
                floatingDump = value;
            }
        }
    }
}
