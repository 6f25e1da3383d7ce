/*
 * Shows two counters, infractions (Category.Infraction) and driving errors (Category.Praxis), each
 * as a row of bars plus an "xN" label. The counts are always read from the infraction service. A
 * write to DataBusKey.Infraction only tells which of the two counters to redraw. The component
 * subscribes in InitializeComponent and unsubscribes in OnDestroy.
 */
using System;
using UnityEngine;
using TellaDor.Infrastructure.Session;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_InfractionsBar : AbstractHComponent
    {
		private HDES_IG_InfractionsBar infractionBarDescriptor;
		[Inject]
		protected IDataBusService databus;
		[Inject] private IInfractionService infractionService;


		public int maxValue = 4;

		public override void ShowComponent(object screenData)
		{
			
		}

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor){
        	base.InitializeComponent(screen, descriptor);
			infractionBarDescriptor = (HDES_IG_InfractionsBar) descriptor;
			SubscribeToBus();
			SetInitialValues();
		}

		/// <summary>
		/// Bar i fades to full alpha over 0.4 s when i is below the count, and to zero otherwise. A
		/// count of 2 with four bars shows bars 0 and 1. A count above the bar count lights every
		/// bar, and the label still shows the full number.
		/// </summary>
		private void SetInfractionErrors(int number)
		{
			for (int i = 0; i < infractionBarDescriptor.infractionBars.Length; i++)
			{
				var mode = i < number ? 1 : 0;
				infractionBarDescriptor.infractionBars[i].CrossFadeAlpha(mode, 0.4f, false);
			}

			infractionBarDescriptor.counterInfraction.text = "x" + number;
		}
		
		private void SetDrivingErrors(int number)
		{
			for (int i = 0; i < infractionBarDescriptor.errorBars.Length; i++)
			{
				var mode = i < number ? 1 : 0;
				infractionBarDescriptor.errorBars[i].CrossFadeAlpha(mode, 0.4f, false);
			}

			infractionBarDescriptor.counterError.text = "x" + number;
		}

		private void SubscribeToBus(){
				databus.SubscribeOnWriteValue(DataBusKey.Infraction, SetErrors);
		}
	
		private void UnsubscribeToBus(){
				databus.UnsubscribeOnWriteValue(DataBusKey.Infraction, SetErrors);
		}

		/// <summary>
		/// Reads the service directly, so counts recorded before the subscription appear at once.
		/// </summary>
		private void SetInitialValues(){
			SetInfractionErrors(infractionService.Count(Category.Infraction));
			SetDrivingErrors(infractionService.Count(Category.Praxis));
		}

		private void SetErrors(DataBusObject data){

			// The bus value is cast to InfractionEventData. Categories other than these two change
			// nothing.
			if(data.Id.Equals(DataBusKey.Infraction)){

				if (((InfractionEventData) data.Value).Category.Equals(Category.Infraction))
				{
					SetInfractionErrors(infractionService.Count(Category.Infraction));
				}
				else if(((InfractionEventData) data.Value).Category.Equals(Category.Praxis))
				{
					SetDrivingErrors(infractionService.Count(Category.Praxis));
				}
			}
		}
	
		private T GetValue<T>(DataBusKey id, T defaultValue){
			DataBusObject dataBusObject;
			if(!databus.TryRead (id, out dataBusObject))
				return defaultValue;
			
			return (T)dataBusObject.Value;
		}

		private void OnDestroy()
		{
			UnsubscribeToBus();
		}
	}
}
