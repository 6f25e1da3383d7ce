/* Stand-in for the native ProSimuladorCOM library (WebServices/ProSimuladorCOM, the ProSimulador web-service client
   that the ProSimulador class calls through P/Invoke). The ProSimulador service cannot be reached from here, so, as
   the other web-service stand-ins refuse, sendSOAPMessage gets no answer (a null response) and sendLog sends
   nothing. Stubs.csproj builds it into WebServices/ProSimuladorCOM.so beside the assemblies. */
#include <stddef.h>

const char *sendSOAPMessage(const char *request)
{
    (void)request;
    return NULL;
}

void sendLog(const char *serialNumber, const char *hwid, const char *title, const char *message, const char *timeStamp, const char *tag)
{
    (void)serialNumber; (void)hwid; (void)title; (void)message; (void)timeStamp; (void)tag;
}
