/*
 * Inspector-configured load panel descriptor. The Data enum picks which one of six single-field
 * panel structs the inspector draws. Each struct wraps one child display reference: a Percent for
 * cargo, or a TonsCargo for each unloaded quantity. Every panel field stays serialized whatever
 * Data holds, because the enum only changes what the inspector shows. The class declares no
 * methods, so its fields are plain data.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_IG_LoadPanel : AbstractHComponentDescriptor
    {
        /// <summary>
        /// EnumToggleButtons draws the enum as a row of buttons, and HideLabel suppresses the
        /// caption. The selected value is what every ShowIf below compares against.
        /// </summary>
        [BoxGroup("Data When selected IG Load Panel"), LabelText("Data Type"), HideLabel, EnumToggleButtons] public DataType Data;

        /// <summary>
        /// Drawn only while Data is Cargo. Switching Data hides this field but keeps whatever
        /// reference it already holds, so stale references survive a change of type.
        /// </summary>
        [BoxGroup("Data When selected IG Load Panel"), LabelText("Cargo In Game Load Panel"), ShowIf("Data", DataType.Cargo), HideReferenceObjectPicker, HideLabel] public CargoIGPanel cargoInGamePanel;
        /// <summary>
        /// The remaining panel fields follow the same pattern, each drawn only for its own DataType
        /// value.
        /// </summary>
        [BoxGroup("Data When selected IG Load Panel"), LabelText("Sand Unloaded On Dumper In Game Load Panel"), ShowIf("Data", DataType.SandUnloadedOnDumper), HideReferenceObjectPicker, HideLabel] public SandUnloadedOnDumperIGPanel SandUnloadedOnDumperInGamePanel;
        [BoxGroup("Data When selected IG Load Panel"), LabelText("Sand Unloaded On Ground In Game Load Panel"), ShowIf("Data", DataType.SandUnloadedOnGround), HideReferenceObjectPicker, HideLabel] public SandUnloadedOnGroundIGPanel SandUnloadedOnGroundInGamePanel;
        [BoxGroup("Data When selected IG Load Panel"), LabelText("Rocks Unloaded On Ground In Game Load Panel"), ShowIf("Data", DataType.RocksUnloadedOnGround), HideReferenceObjectPicker, HideLabel] public RocksUnloadedOnGroundIGPanel RocksUnloadedOnGroundInGamePanel;
        [BoxGroup("Data When selected IG Load Panel"), LabelText("Rocks Unloaded On Dumper In Game Load Panel"), ShowIf("Data", DataType.RocksUnloadedOnDumper), HideReferenceObjectPicker, HideLabel] public RocksUnloadedOnDumperIGPanel RocksUnloadedOnDumperInGamePanel;
        [BoxGroup("Data When selected IG Load Panel"), LabelText("Material Unloaded On Crusher In Game Load Panel"), ShowIf("Data", DataType.MaterialUnloadedOnCrusher), HideReferenceObjectPicker, HideLabel] public MaterialUnloadedOnCrusherIGPanel MaterialUnloadedOnCrusherInGamePanel;

        /// <summary>
        /// Each panel is a serializable struct, so Unity stores it inline in this component.
        /// Copying a panel into a local variable and changing that local leaves the component's
        /// field unchanged.
        /// </summary>
        [System.Serializable]
        public struct CargoIGPanel
        {
            /// <summary>
            /// Cargo is the only panel that uses a Percent. The five unloaded-quantity panels use
            /// TonsCargo.
            /// </summary>
            [LabelText("Cargo Percent"), ChildGameObjectsOnly] public Percent CargoPercent;
        }

        [System.Serializable]
        public struct SandUnloadedOnDumperIGPanel
        {
            [LabelText("Sand Unloaded On Dumper Tons"), ChildGameObjectsOnly] public TonsCargo SandUnloadedOnDumper;
        }

        [System.Serializable]
        public struct SandUnloadedOnGroundIGPanel
        {
            [LabelText("Sand Unloaded On Ground Tons"), ChildGameObjectsOnly] public TonsCargo SandUnloadedOnGround;
        }

        [System.Serializable]
        public struct RocksUnloadedOnGroundIGPanel
        {
            [LabelText("Rocks Unloaded On Ground Tons"), ChildGameObjectsOnly] public TonsCargo RocksUnloadedOnGround;
        }

        [System.Serializable]
        public struct RocksUnloadedOnDumperIGPanel
        {
            [LabelText("Rocks Unloaded On Dumper Tons"), ChildGameObjectsOnly] public TonsCargo RocksUnloadedOnDumper;
        }
        [System.Serializable]
        public struct MaterialUnloadedOnCrusherIGPanel
        {
            [LabelText("Material Unloaded On Crusher Tons"), ChildGameObjectsOnly] public TonsCargo MaterialUnloadedOnCrusher;
        }

        /// <summary>
        /// Members are numbered from zero in declaration order, so Cargo is 0 and
        /// MaterialUnloadedOnCrusher is 5. Unity stores enums by number, so reordering members
        /// changes what saved data maps to.
        /// </summary>
        public enum DataType
        {
            Cargo,
            SandUnloadedOnDumper,
            SandUnloadedOnGround,
            RocksUnloadedOnGround,
            RocksUnloadedOnDumper,
            MaterialUnloadedOnCrusher,
            /// <summary>
            /// No panel field above names this value in its ShowIf, so selecting it leaves every
            /// panel field hidden.
            /// </summary>
            PercentageOfCargoFilled
        }

    }
}
