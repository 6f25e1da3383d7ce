/*
 * Entity factory contract: checks whether an entity is loaded, loads its asset with a callback and
 * creates an instance by name.
 */
using System;
using UnityEngine;

namespace TellaDor.Services
{

	public interface IAbstractEntityFactory
	{
		bool IsLoaded(string entityName);

		void LoadAsset(string entityName, Action<GameObject> onLoad);

		GameObject CreateInstance(string entityName);
	}
}
