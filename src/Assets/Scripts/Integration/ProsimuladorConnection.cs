/*
 * Sends SOAP requests through a proSimSOAP object that is created on the first call and reused
 * afterwards, and reports the PRO_SIMULADOR error group as a numeric string.
 */
using ProSimuladorDLL;
using TellaDor.Log;
using UnityEngine;

public class ProsimuladorConnectionManager : IConnectionManager
{
    private proSimSOAP prosimulador;

        public string Call(string request)
        {

			if (prosimulador == null)
				prosimulador = new proSimSOAP();

            return prosimulador.sendSOAPMessage(request);
        }

        public string GetGroupErrorCode()
        {
            return ((int) WebServicesErrorGroups.PRO_SIMULADOR).ToString();
        }
}
