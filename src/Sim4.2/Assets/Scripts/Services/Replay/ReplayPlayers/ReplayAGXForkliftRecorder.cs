/*
 * Records an AGX forklift's moving parts for replay. Init collects transforms in a fixed order,
 * seven named parts followed by every wheel, and that order defines each record's layout. Default
 * data stores only the transform count as a 16-bit value, for example 11 for four wheels. A record
 * is written only when ReplayUtils reports that any of these transforms has moved, and each record
 * captures a fresh snapshot of all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Descriptors.Algoryx;
using Object = UnityEngine.Object;

namespace TellaDor.Services.Replay
{
    public class ReplayAGXForkliftRecorder : ReplayBaseRecorder
    {
        List<Transform> _forkliftComponents = new List<Transform>();

        ReplayMultipleTransformData _data;

        public override RecorderID ID
        {
            get
            {
                return RecorderID.AGXFORKLIFT;
            }
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)_forkliftComponents.Count);
        }

        protected override void Init()
        {
            // Relies on an AGXFrontForkPartsDescriptor being present, the same condition
            // ShouldAddRecorder checks.
            var descriptor = GetComponent<AGXFrontForkPartsDescriptor>();
            _forkliftComponents.Add(descriptor.Back.transform);
            _forkliftComponents.Add(descriptor.Chasis.transform);
            _forkliftComponents.Add(descriptor.ExtColumn.transform);
            _forkliftComponents.Add(descriptor.IntColumn.transform);
            _forkliftComponents.Add(descriptor.LeftForkNail.transform);
            _forkliftComponents.Add(descriptor.MidColumn.transform);
            _forkliftComponents.Add(descriptor.RightForkNail.transform);
            var wheelCount = descriptor.Wheels.Count;
            for (int i = 0; i < wheelCount; i++)
            {
                _forkliftComponents.Add(descriptor.Wheels[i]);
            }
            _data = new ReplayMultipleTransformData(_forkliftComponents);
        }

        protected override void DoRecord()
        {
            _data = new ReplayMultipleTransformData(_forkliftComponents);
            _data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return ReplayUtils.AnyHasMoved(_forkliftComponents);
        }

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<AGXFrontForkPartsDescriptor>());
        }

        /// <summary>
        /// Applies the base defaults first, then overrides them with Rate 6 and a 500 KB memory
        /// reservation.
        /// </summary>
        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            Rate = 6;
            MemoryReservationInKiloBytes = 500;
        }

        protected override void Dispose()
        {
            base.Dispose();
            if (_forkliftComponents != null)
            {
                _forkliftComponents.Clear();
                _forkliftComponents = null;
            }
        }
    }
}
