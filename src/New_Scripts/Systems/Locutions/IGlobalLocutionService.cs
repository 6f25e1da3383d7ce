using System;

namespace TellaDor.Services.Locutions
{
	/// <summary>
	/// Speaks the localized text of a locution id aloud (text to speech) and tells when it has finished.
	/// </summary>
	public interface IGlobalLocutionService : IGlobalService
	{
		/// <summary>
		/// Raised when a spoken locution ends.
		/// </summary>
		event Action OnSpeaked;

		/// <summary>
		/// Speaks the text of the locution id in the configured language.
		/// </summary>
		void Speak(string locutionId);

		/// <summary>
		/// Stops the locution being spoken.
		/// </summary>
		void Stop();
	}
}
