/*
 * Disposable service that takes an ad configuration and records ad use.
 */
using System;
using TellaDor.ContextData;

namespace TellaDor.Services
{
	public interface IAdvertisement : IService, IDisposable
	{

		void Configure (IAdConfiguration configuration);

		void SaveAdUse (IAdUseInfo adInfo);
	}
}
