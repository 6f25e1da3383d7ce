/*
 * Models a manual shifter as states for neutral (0) and gears 1 to 5, starting in neutral. Each
 * event either follows a transition from the current state or stays put, and the resulting gear is
 * then always sent to the IGearbox through SetManualGear. Dispose clears every state's
 * transitions.
 */
using System.Collections.Generic;
using UnityEngine;
using VPSimulator.Vehicle.API;

namespace VehicleDynamics
{
	public class GearboxStateMachine : IGearStateMachine
	{
		public enum Event
		{
			MiddleDown,
			FullDown,
			MiddleUp,
			FullUp,
		}

		class State
		{
			public int gear;
			Dictionary<Event, State> transitions;

			public State(int gear)
			{
				this.gear = gear;
				this.transitions = new Dictionary<Event, State>();
			}

			public void AddTransition(Event e, State s)
			{
				transitions[e] = s;
			}
			
			/// <summary>
			/// An event with no transition keeps the current state. For example, FullUp in 5th
			/// stays in 5th, and FullDown in 1st stays in 1st.
			/// </summary>
			public State HandleEvent(Event e)
			{
				State state;
				bool foundInTransition = transitions.TryGetValue(e, out state);
				
				if(foundInTransition)	
					return state;

				return this;
			}

			public void Dispose()
			{
				transitions.Clear();
				transitions = null;
			}
		}

		State[] gears;
		State currentState;
		IGearbox gearbox;

		public GearboxStateMachine(IGearbox gearbox)
		{
			this.gearbox = gearbox;
			CreateStateMachine();
		}

		void CreateStateMachine()
		{
			State _1stGear = new State(1);
			State neutralGear = new State(0);
			State _2ndGear = new State(2);
			State _3ndGear = new State(3);
			State _4ndGear = new State(4);
			State _5ndGear = new State(5);

			gears = new State[6];
			gears[0] = neutralGear;
			gears[1] = _1stGear;
			gears[2] = _2ndGear;
			gears[3] = _3ndGear;
			gears[4] = _4ndGear;
			gears[5] = _5ndGear;

			_1stGear.AddTransition(Event.FullUp, _2ndGear);
			_2ndGear.AddTransition(Event.FullUp, _3ndGear);
			_3ndGear.AddTransition(Event.FullUp, _4ndGear);
			_4ndGear.AddTransition(Event.FullUp, _5ndGear);

			_5ndGear.AddTransition(Event.FullDown, _4ndGear);
			_4ndGear.AddTransition(Event.FullDown, _3ndGear);
			_3ndGear.AddTransition(Event.FullDown, _2ndGear);
			_2ndGear.AddTransition(Event.FullDown, _1stGear);

			// Neutral is reached only from 1st via MiddleUp or from 2nd via MiddleDown. From
			// neutral, FullDown goes to 1st and FullUp goes to 2nd.
			_1stGear.AddTransition(Event.MiddleUp, neutralGear);

			_2ndGear.AddTransition(Event.MiddleDown, neutralGear);

			neutralGear.AddTransition(Event.FullDown, _1stGear);
			neutralGear.AddTransition(Event.FullUp, _2ndGear);

			currentState = neutralGear;
		}

		public int GetCurrentGear()
		{
			return currentState.gear;
		}

		public void NextGear(Event e)
		{
			this.currentState = currentState.HandleEvent(e);
			// Sent even when the state did not change; SetManualGear itself skips identical gears,
			// and its return value is ignored here.
			gearbox.SetManualGear(currentState.gear);
		}

		/// <summary>
		/// NextGear must not be called after this, since HandleEvent on a cleared state reads its
		/// transitions dictionary, which is now null.
		/// </summary>
		public void Dispose()
		{
			for (int i = 0; i < gears.Length; i++)
			{
				gears[i].Dispose();
			}

			gears = null;
		}
	}
}
