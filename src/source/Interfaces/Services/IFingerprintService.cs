/*
 * Fingerprint reader contract: CheckIsWorking and ReadFingerPrint come with bool events for a
 * working answer and a finished read, CancelRead stops reading, and properties expose the
 * fingerprint in three formats.
 */
using System;

namespace TellaDor.Services
{
	public interface IFingerprintService : IGlobalService
	{

		string SocratesFingerprint {get;}

		string ProSimuladorFingerprint {get;}

		string WSQFingerprint {get;}

		event System.Action<bool> IsWorkingAnswerReceived;

		event System.Action<bool> ReadFingerprintDone;

		void CheckIsWorking();

		void ReadFingerPrint();
		
		void CancelRead();
	}
}
