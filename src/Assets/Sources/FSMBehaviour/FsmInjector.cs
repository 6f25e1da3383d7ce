/*
 * When Zenject injects this component, it walks every PlayMakerFSM on the object, every state in
 * each and every action in each state, and injects each action so its [Inject] members get filled.
 */
using UnityEngine;

using HutongGames.PlayMaker;

using Zenject;

[RequireComponent(typeof(PlayMakerFSM))]
public class FsmInjector : MonoBehaviour {

	[Inject]
	void Inject(DiContainer container)
	{
        PlayMakerFSM[] behaviours = GetComponents<PlayMakerFSM>();
        
        foreach (PlayMakerFSM behaviour in behaviours)
		{
            foreach (FsmState state in behaviour.Fsm.States)
            {
                foreach (FsmStateAction action in state.Actions)
                {
                    container.Inject(action);
                }
            }
        }
    }
}
