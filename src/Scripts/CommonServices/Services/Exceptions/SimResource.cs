namespace TellaDor.Exceptions
{
    public static class SimResource
    {
        public enum Group
        {
            Orchestrator = 43,
            Network = 44,
        }

        public enum OrchestratorErrorCode
        {
            ServiceNotFound = 1,
        }

        public enum NetworkErrorCode
        {
            NetworkError = 1,
        }
    }
}
