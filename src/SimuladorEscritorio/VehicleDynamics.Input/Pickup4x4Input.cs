/*
 * Reads a two-button transfer selector, the rdlock button and the chains button, and pushes the
 * transfer state, the differential block flag and chain toggles to the ITransfer component each
 * frame.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class Pickup4x4Input : VehicleComponentInput<ITransfer> {
        [ActionId(typeof(RewiredActions))]
        public int trans1 = 0x108;
        [ActionId(typeof(RewiredActions))]
        public int trans2 = 0x109;     
        [ActionId(typeof(RewiredActions))]
        public int rdlock = 0x43;
        [ActionId(typeof(RewiredActions))]
        public int rotaryLights = 0xf8;
        [ActionId(typeof(RewiredActions))]
        public int chains = 0x10A;

        public override void Update() {
            // GetTransferStatus also sets the TwoH, FourH and FourL flags on the component before
            // the state is passed in.
            component.SetTransferInput(GetTransferStatus());
            // A held check, so the differential block lasts only while the button is held.
            component.SetDifferentialBlock(inputService.GetButton(rdlock));
            // GetButtonDown calls SetChains once per press, not every frame the button is held.
            if(inputService.GetButtonDown(chains)) {
                SetChains();
            }
        }


        protected TransferState GetTransferStatus() {
            bool pUP = inputService.GetButton(trans1);
            bool pDW = inputService.GetButton(trans2);
            // Neither button held gives TwoH, only trans2 held gives FourL, and trans1 held gives
            // FourH whatever trans2 reads.
            if(!pUP) {
                if(!pDW) {
                    component.SetTwoH(true);
                    component.SetFourH(false);
                    component.SetFourL(false);
                    return TransferState.TwoH;
                } else {
                    component.SetTwoH(false);
                    component.SetFourH(false);
                    component.SetFourL(true);
                    return TransferState.FourL;
                }
            } else {
                component.SetTwoH(false);
                component.SetFourH(true);
                component.SetFourL(false);
                return TransferState.FourH;
            }
        }

        private void SetChains() {
            component.SetChains();
        }
    }
}
