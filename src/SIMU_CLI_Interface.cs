/*
 * Obsolete factory contract that returns a login FSM GameObject, optionally for a given product
 * and country.
 */
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.Login
{
	[System.Obsolete]
	public interface IExtendedLoggergerinFsmFactory
	{
		GameObject CreateLoginFSM(string product, string country);

		GameObject CreateLoginFSM();
	}

}
