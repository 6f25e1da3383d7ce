using UnityEngine.UI;
using TellaDor.Services;

namespace TellaDor.HUD
{
    /// <summary>
    /// Lamps of the seat belt, the handbrake and the engine preheating of a machine's panel. They follow the
    /// data bus while the contact is given or the engine runs (the belt lamp lights while the belt is unfastened)
    /// and are dark when the key is taken out.
    /// </summary>
    public class MSPBeltHandbrakePreheatingHandler : TruckPanelHandler
    {
        private const int KeyOut = -1;

        private HDES_BHP_BeltHandbrakePreheating _desc;
        private int _keyState = KeyOut;
        private bool _isEngineRunning;
        private bool _isBeltFastened;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _desc = GetComponent<HDES_BHP_BeltHandbrakePreheating>();
            base.InitializeComponent(screen, descriptor);
        }

        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.HandBrake, _desc.Handbrake);
            AddSprite(DataBusKey.MotorPreheating, _desc.Preheating);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel);
            databus.SubscribeOnWriteValue(DataBusKey.Belt, HandleBelt);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel);
            databus.UnsubscribeOnWriteValue(DataBusKey.Belt, HandleBelt);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _keyState = GetValue(DataBusKey.IgnitionKey, KeyOut);
            _isEngineRunning = GetValue(DataBusKey.EngineRunning, false);
            _isBeltFastened = GetValue(DataBusKey.Belt, false);
            Refresh();
        }

        private bool IsPanelOn()
        {
            return _isEngineRunning || _keyState == 0;
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (IsPanelOn())
            {
                base.ApplyOnPanel(dataBusObject);
            }
            else
            {
                foreach (Image sprite in sprites[dataBusObject.Id])
                {
                    SetActive(sprite, false);
                }
            }
        }

        private void HandleBelt(DataBusObject dataBusObject)
        {
            _isBeltFastened = (bool)dataBusObject.Value;
            SetActive(_desc.Belt, IsPanelOn() && !_isBeltFastened);
        }

        private void HandleIgnition(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            Refresh();
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            Refresh();
        }

        private void Refresh()
        {
            bool on = IsPanelOn();
            SetActive(_desc.Belt, on && !_isBeltFastened);
            SetActive(_desc.Handbrake, on && GetValue(DataBusKey.HandBrake, false));
            SetActive(_desc.Preheating, on && GetValue(DataBusKey.MotorPreheating, false));
        }
    }
}
