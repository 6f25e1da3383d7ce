/*
 * A PlayMaker action that finds a place from a PlaceManager near the origin component's position
 * and stores the place, its pose and its world position and rotation in FSM variables. The hidden
 * option field chooses the lookup: 0 calls GetBetterPlace, 1 calls GetClosestPlace, and any other
 * value throws. The action finishes during OnEnter.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace TellaDor.Services.Passengers.FSM
{
	[ActionCategory("Passenger")]
	public class GetPlace : FsmStateAction
	{
		/// <summary>
		/// Not shown in the inspector; only 0 and 1 are accepted by DoGetPlace.
		/// </summary>
		[HideInInspector] public int option;

		[RequiredField]
		[ObjectType(typeof(Component))]
		public FsmObject origin;
		
		[RequiredField]
		[ObjectType(typeof(TellaDor.Services.Passengers.PlaceManager))]
		public FsmObject placeManager;

		[ActionSection("Store")]
		[RequiredField]
		[ObjectType(typeof(TellaDor.Services.Passengers.Place))]
		public FsmObject place;

		[ObjectType(typeof(TellaDor.Services.Passengers.Pose))]
		public FsmEnum pose;

		public FsmVector3 targetPosition;
		public FsmQuaternion targetRotation;
		
		public override void OnEnter()
		{
			var result = DoGetPlace();
			place.Value = result;
			// Reads the result's members with no null check, so the lookup must return a place.
			pose.Value = result.Pose;
			targetPosition.Value = result.transform.position;
			targetRotation.Value = result.transform.rotation;
			Finish();
		}

		private TellaDor.Services.Passengers.Place DoGetPlace()
		{
			var placeManager = this.placeManager.Value as TellaDor.Services.Passengers.PlaceManager;
			// The origin object is cast directly to Component, so a value of any other type throws
			// here.
			Vector3 origin = ((Component) this.origin.Value).transform.position;
			switch (option)
			{
				case 0:
					return placeManager.GetBetterPlace(origin);
				case 1:
					return placeManager.GetClosestPlace(origin);
				default:
					throw new ArgumentOutOfRangeException("option", "Option not valid");
			}
		}
	}
}
