/*
 * Mirrors a traffic vehicle's dust particle emission to instructor clients. NetUpdate sends the
 * local emission state through CmdBroadcast, and the server relays it with Rpc. Each client
 * without authority builds the vehicle graphics once in Instructor mode, then switches its own
 * dust clone's emission and active state to match.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Networking;
using Traffic._dictionaries;
using Traffic.scripts;
using VehicleDynamics.DRE;
using TellaDor;

namespace TellaDor.Services.Replay
{
    public class JALTALORTrafficVehicleGraphicsSync : NetAuthorityBehaviour
    {
        bool _initialized;
        public SMKTrafficVehicleGraphicsDescriptor _descriptor;
        JaltalorVehicleGraphicsCreator _creator;

        protected override void NetUpdate()
        {
            // _initialized is set only inside Rpc, past the authority check, so an instance that
            // never reaches that point keeps sending on each net update.
            if (_initialized)
            {
                return;
            }
            if (ObjectUtil.IsNotNull(_descriptor) && ObjectUtil.IsNotNull(_descriptor.DustParticleClone))
            {
                CmdBroadcast(_descriptor.DustParticleClone.emission.enabled);
            }
        }

        //SERVER
        [Command(channel = 5)]
        void CmdBroadcast(bool emission)
        {
            Rpc(emission);
        }

        //CLIENT Instructor
        [ClientRpc(channel = 5)]
        void Rpc(bool enabled)
        {
            if (hasAuthority)
            {
                return;
            }
            
            // Graphics are created only on the first received value; later calls reuse _creator.
            if (!_initialized)
            {
                _creator = DescriptorCreators<SMKTrafficVehicleGraphicsDescriptor, JaltalorVehicleGraphicsCreator>.Create(gameObject);
                _creator.CreateGOs(SimulatorModes.Mode.Instructor);
            }
            _initialized = true;
            if (ObjectUtil.IsNull(_creator.Descriptor) || ObjectUtil.IsNull(_creator.Descriptor.DustParticleClone))
            {
                return;
            }
            // Skipping when isEmitting already matches avoids resetting emission and SetActive on
            // every message.
            if (_creator.Descriptor.DustParticleClone.isEmitting == enabled)
            {
                return;
            }
            BehaviourEmitter(enabled);
        }

        private void BehaviourEmitter(bool enabled)
        {
            var ems = _creator.Descriptor.DustParticleClone.emission;
            ems.enabled = enabled;
            _creator.Descriptor.DustParticleClone.gameObject.SetActive(enabled);
        }

        /// <summary>
        /// Caches the descriptor that NetUpdate reads; the behaviour applies only to objects with
        /// an SMKTrafficVehicleGraphicsDescriptor.
        /// </summary>
        protected override bool ShouldAddBehaviour()
        {
            _descriptor = GetComponent<SMKTrafficVehicleGraphicsDescriptor>();
            return ObjectUtil.IsNotNull(_descriptor);
        }

        protected override void AddBehaviourToGameObject()
        {
            _descriptor = GetComponent<SMKTrafficVehicleGraphicsDescriptor>();
        }

        protected override void DefaultConfiguration()
        {
            sendRate = 1;
        }
    }
}
