/*
 * Global coroutine contract built on MovementEffects float-yielding coroutines. It starts and
 * stops coroutines keyed by an object, optionally in a given Segment, stops every coroutine of one
 * object, and calls an action after a delay.
 */
using TellaDor.QUAVIVEL;
using MovementEffects;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TellaDor.Services
{
	public interface ICoroutineService : IGlobalService
	{
		void CallDelayed(float delay, Action action);

		IEnumerator<float> StartCoroutine(object obj, IEnumerator<float> coroutine);
		
		IEnumerator<float> StartCoroutine(object obj, IEnumerator<float> coroutine, MovementEffects.Segment segment);
		
		void StopCoroutine(object obj, IEnumerator<float> coroutine);

		void StopAllCoroutines(object obj);
	}

}
