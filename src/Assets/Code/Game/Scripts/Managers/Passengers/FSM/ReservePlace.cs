/*
 * A PlayMaker action that reserves the given place for a passenger when reserve is true, or
 * releases the passenger's place when it is false. It finishes in OnEnter.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace TellaDor.Services.Passengers.FSM
{
	[ActionCategory("Passenger")]
	public class ReservePlace : FsmStateAction
	{
		[RequiredField]
		[ObjectType(typeof(TellaDor.Services.Passengers.Passenger))]
		public FsmObject passenger;
		[RequiredField]
		[ObjectType(typeof(TellaDor.Services.Passengers.Place))]
		public FsmObject place;
		[UIHint(UIHint.FsmBool)]
		public FsmBool reserve;

		public override void OnEnter()
		{
			var place = this.place.Value as TellaDor.Services.Passengers.Place;
			var passenger = this.passenger.Value as TellaDor.Services.Passengers.Passenger;

			if (reserve.Value)
			{
				passenger.ReservePlace(place);
			}
			else
			{
				// Releasing does not read the place variable; the passenger itself decides which
				// place it frees.
				passenger.ReleasePlace();
			}
			Finish();
		}
	}
}
