/*
 * Shows one data-bus value as a row of digits. The descriptor's Data field chooses which value:
 * the cargo fill rate or one of five unloaded-material amounts. Each digit place is an array of
 * Text elements in which element i stands for digit i, and a digit is shown by making only its
 * matching Text opaque. InitializeComponent subscribes to the chosen key's change event and draws
 * the current value. OnDisable unsubscribes, and OnEnable subscribes and redraws again. The
 * _subscribedToBus flag keeps InitializeComponent and OnEnable from registering the same handler
 * twice.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services;
using TellaDor.Infrastructure.Session;
using Zenject;

namespace TellaDor.HUD
{	
	public class HCOM_IG_LoadPanel : AbstractHComponent
	{
        [Inject]
        protected IDataBusService databus;
        [Inject]
        protected VehicleDynamics.IVehicleService vehicleService;

        private Atlas atlas;

        private HDES_IG_LoadPanel _descLoadPanel;

        /// <summary>
        /// True while a change handler is registered. OnDisable clears it so that the next OnEnable
        /// can register again.
        /// </summary>
        private bool _subscribedToBus;

        public void PostInject(){
			atlas = _guiService.GetAtlas("HUD_InGameAtlas.asset", null);
		}

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
			base.InitializeComponent(screen, descriptor);

            _descLoadPanel = (HDES_IG_LoadPanel)descriptor;

            SubscribeToBus();
            SetInitialValues();
		}

		public override void ShowComponent(object screenData){}

        /// <summary>
        /// Returns defaultValue when the key has not been written yet, so the panel starts at 0. A
        /// stored value of another type makes the cast throw.
        /// </summary>
        private T GetValue<T>(DataBusKey id, T defaultValue){
			DataBusObject dataBusObject;
			if(!databus.TryRead (id, out dataBusObject))
				return defaultValue;
			
			return (T)dataBusObject.Value;
		}

        private void SetInitialValues() 
        {

            // Only the branch matching Data runs. Each branch wraps the current value in a new
            // DataBusObject, so the same Draw handler serves both this first draw and later change
            // events.
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.PercentageOfCargoFilled)
            {
                this.DrawCargoPercent(new DataBusObject(DataBusKey.CargoFillRate, this.GetValue<float>(DataBusKey.CargoFillRate, 0f)));
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.MaterialUnloadedOnCrusher)
            {
                this.DrawMaterialUnloadedOnCrusher(new DataBusObject(DataBusKey.MaterialUnloadedOnCrusher, this.GetValue<float>(DataBusKey.MaterialUnloadedOnCrusher, 0f)));
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.RocksUnloadedOnDumper)
            {
                this.DrawRocksUnloadedOnDumper(new DataBusObject(DataBusKey.RocksUnloadedOnDumper, this.GetValue<float>(DataBusKey.RocksUnloadedOnDumper, 0f)));
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.RocksUnloadedOnGround)
            {
                this.DrawRocksUnloadedOnGround(new DataBusObject(DataBusKey.RocksUnloadedOnGround, this.GetValue<float>(DataBusKey.RocksUnloadedOnGround, 0f)));
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.SandUnloadedOnDumper)
            {
                this.DrawSandUnloadedOnDumper(new DataBusObject(DataBusKey.SandUnloadedOnDumper, this.GetValue<float>(DataBusKey.SandUnloadedOnDumper, 0f)));
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.SandUnloadedOnGround)
            {
                this.DrawSandUnloadedOnGround(new DataBusObject(DataBusKey.SandUnloadedOnGround, this.GetValue<float>(DataBusKey.SandUnloadedOnGround, 0f)));
            }
        }

        /// <summary>
        /// The early return on the flag makes a second call, whether from InitializeComponent or
        /// OnEnable, register nothing.
        /// </summary>
        private void SubscribeToBus()
        {
            if (_subscribedToBus)
                return;
            _subscribedToBus = true;

            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.PercentageOfCargoFilled)
            {
                databus.SubscribeOnChangeValue(DataBusKey.CargoFillRate, DrawCargoPercent);
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.MaterialUnloadedOnCrusher)
            {
                databus.SubscribeOnChangeValue(DataBusKey.MaterialUnloadedOnCrusher, DrawMaterialUnloadedOnCrusher);
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.RocksUnloadedOnDumper)
            {
                databus.SubscribeOnChangeValue(DataBusKey.RocksUnloadedOnDumper, DrawRocksUnloadedOnDumper);
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.RocksUnloadedOnGround)
            {
                databus.SubscribeOnChangeValue(DataBusKey.RocksUnloadedOnGround, DrawRocksUnloadedOnGround);
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.SandUnloadedOnDumper)
            {
                databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnDumper, DrawSandUnloadedOnDumper);
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.SandUnloadedOnGround)
            {
                databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, DrawSandUnloadedOnGround);
            }
            
        }

        /// <summary>
        /// Mirrors SubscribeToBus branch by branch. It must test the same Data value, because
        /// removal needs the same key and handler that were registered.
        /// </summary>
        private void UnsubscribeToBus()
        {
            
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.PercentageOfCargoFilled)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.CargoFillRate, DrawCargoPercent);
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.MaterialUnloadedOnCrusher)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.MaterialUnloadedOnCrusher, DrawMaterialUnloadedOnCrusher);
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.RocksUnloadedOnDumper)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.RocksUnloadedOnDumper, DrawRocksUnloadedOnDumper);
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.RocksUnloadedOnGround)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.RocksUnloadedOnGround, DrawRocksUnloadedOnGround);
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.SandUnloadedOnDumper)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnDumper, DrawSandUnloadedOnDumper);
            }
            if (_descLoadPanel.Data == HDES_IG_LoadPanel.DataType.SandUnloadedOnGround)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, DrawSandUnloadedOnGround);
            }

        }

        /// <summary>
        /// Hides a digit by setting its text color's alpha to 0 instead of deactivating it. The
        /// element keeps its place in the layout and keeps its other color channels.
        /// </summary>
        public void SetActive(Text number, bool set)
        {
            Color _color = number.color;

            _color.a = set ? 1f : 0f;

            number.color = _color;
        }

        /// <summary>
        /// Expects a fraction: the value times 100 is floored and padded to three digits. For 0.456
        /// the percent is 45 and the string is "045". The units place shows 5, the tens place shows
        /// 4, and the hundreds place is blanked because the percent is below 100. The tens place is
        /// blank below 10, and 1.0 gives "100" with all three places lit.
        /// </summary>
        public void DrawPercent(DataBusObject dataBusObject, AbstractHComponentDescriptor.Percent numbers)
        {

            int percent = Mathf.FloorToInt((float)dataBusObject.Value * 100);
            int _out;



            string _string = percent.ToString("000");
            for (int i = 0; i < numbers.NumbersUnit.Length; i++)
            {
                int.TryParse(_string.Substring(2, 1), out _out);
                this.SetActive(numbers.NumbersUnit[i], i == _out);
            }
            for (int i = 0; i < numbers.NumbersTen.Length; i++)
            {
                int.TryParse(_string.Substring(1, 1), out _out);
                if (percent >= 10)
                    this.SetActive(numbers.NumbersTen[i], i == _out);
                else
                    this.SetActive(numbers.NumbersTen[i], false);
            }
            for (int i = 0; i < numbers.NumbersHundred.Length; i++)
            {
                int.TryParse(_string.Substring(0, 1), out _out);
                if (percent >= 100)
                    this.SetActive(numbers.NumbersHundred[i], i == _out);
                else
                    this.SetActive(numbers.NumbersHundred[i], false);
            }
        }

        public void DrawCargoPercent(DataBusObject dataBusObject){
            DrawPercent(dataBusObject, _descLoadPanel.cargoInGamePanel.CargoPercent);
        }

        /// <summary>
        /// Rounds value times multiplier, pads the result to four digits, and lights one Text per
        /// place from the right. A leading place stays blank until the number reaches it, unless
        /// multiplier is at least that place's value. With multiplier 10 and a value of 0.3 the
        /// number is 3, and the tens place still shows 0. With the default multiplier of 1, 7.6
        /// rounds to 8 and gives "0008", so only the unit 8 is lit, while 1234.4 lights all four
        /// places.
        /// </summary>
        public void DrawMaterialUnloaded(DataBusObject dataBusObject, AbstractHComponentDescriptor.TonsCargo numbers, int multiplier = 1)
        {

            int percent = Mathf.RoundToInt((float)dataBusObject.Value * multiplier);
            int _out;

            string _string = percent.ToString("0000");
            for (int i = 0; i < numbers.NumbersUnit.Length; i++)
            {
                int.TryParse(_string.Substring(3, 1), out _out);
                this.SetActive(numbers.NumbersUnit[i], i == _out);
            }
            for (int i = 0; i < numbers.NumbersTen.Length; i++)
            {
                int.TryParse(_string.Substring(2, 1), out _out);
                if ((percent >= 10) || multiplier >= 10)
                    this.SetActive(numbers.NumbersTen[i], i == _out);
                else
                    this.SetActive(numbers.NumbersTen[i], false);
            }
            for (int i = 0; i < numbers.NumbersHundred.Length; i++)
            {
                int.TryParse(_string.Substring(1, 1), out _out);
                if ((percent >= 100) || multiplier >= 100)
                    this.SetActive(numbers.NumbersHundred[i], i == _out);
                else
                    this.SetActive(numbers.NumbersHundred[i], false);
            }
            for (int i = 0; i < numbers.NumbersUnitThousand.Length; i++)
            {
                int.TryParse(_string.Substring(0, 1), out _out);
                if ((percent >= 1000) || multiplier >= 1000)
                    this.SetActive(numbers.NumbersUnitThousand[i], i == _out);
                else
                    this.SetActive(numbers.NumbersUnitThousand[i], false);
            }
        }

        /// <summary>
        /// The five handlers below all call DrawMaterialUnloaded with the default multiplier of 1.
        /// Each points at its own sub-panel's digit set in the descriptor.
        /// </summary>
        public void DrawSandUnloadedOnDumper(DataBusObject dataBusObject){
            DrawMaterialUnloaded(dataBusObject, _descLoadPanel.SandUnloadedOnDumperInGamePanel.SandUnloadedOnDumper);
        }
        
        public void DrawRocksUnloadedOnDumper(DataBusObject dataBusObject){
            DrawMaterialUnloaded(dataBusObject, _descLoadPanel.RocksUnloadedOnDumperInGamePanel.RocksUnloadedOnDumper);
        }
        
        public void DrawSandUnloadedOnGround(DataBusObject dataBusObject){
            DrawMaterialUnloaded(dataBusObject, _descLoadPanel.SandUnloadedOnGroundInGamePanel.SandUnloadedOnGround);
        }
        
        public void DrawRocksUnloadedOnGround(DataBusObject dataBusObject){
            DrawMaterialUnloaded(dataBusObject, _descLoadPanel.RocksUnloadedOnGroundInGamePanel.RocksUnloadedOnGround);
        }
        
        public void DrawMaterialUnloadedOnCrusher(DataBusObject dataBusObject){
            DrawMaterialUnloaded(dataBusObject, _descLoadPanel.MaterialUnloadedOnCrusherInGamePanel.MaterialUnloadedOnCrusher);
        }

        /// <summary>
        /// _descLoadPanel is assigned only in InitializeComponent, so an OnEnable before that is
        /// skipped. After that, each re-enable registers again and redraws the current value, which
        /// covers changes missed while disabled.
        /// </summary>
        void OnEnable(){
            if (_descLoadPanel != null)
            {
                SubscribeToBus();
                SetInitialValues();
            }
        }

        /// <summary>
        /// Clearing the flag after unsubscribing lets the next OnEnable register again.
        /// </summary>
        void OnDisable(){
            UnsubscribeToBus();
            _subscribedToBus = false;
		}
	}
}
