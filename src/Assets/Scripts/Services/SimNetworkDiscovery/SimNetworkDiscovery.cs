/*
 * Filters LAN discovery broadcasts and turns each accepted one into a simulation session. A
 * broadcast is split on ':' and needs at least five fields. Fields 0, 1, 3 and 4 are stripped of
 * spaces and passed with a student named from field 2 into a SimulatorNetSession for the network
 * service. When a white list is configured, the announced address in field 0 must be on it and
 * must match the real sender.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;
using TellaDor.Configuration;
using TellaDor.Log;

namespace TellaDor.Services.SimNetworkDiscovery
{
    [DisallowMultipleComponent]
    public class SimNetworkDiscovery : NetworkDiscovery
    {
        private IExtendedLogger logger = LogManager.Instance.GetLogger();
        private readonly string logTag = typeof(SimNetworkDiscovery).ToString();
        private ILocalizationService _localization;
        private INetworkService _networkService;

        //use white list
        private string[] friendly_ips;

        [Inject]
        private void ResolveDependencies(INetworkService networkService, IConfiguration configuration, ILocalizationService localization)
        {
            _networkService = networkService;
            _localization = localization;

            //use white list
            try
            {
                // If the configuration lookup throws, the exception is swallowed and friendly_ips
                // stays null, which disables the white-list check for every broadcast.
                friendly_ips = configuration.GetStrDomain("Debug_NetworkWhiteList");
            }
            catch
            {

            }
        }

        public override void OnReceivedBroadcast(string fromAddress, string data)
        {
            IStudent student = new BaseStudent();
            if (data == null)
            {
                return;
            }
            var dataString = data.Split(':');
            if (dataString.Length < 5)
            {
                logger.Log(logTag, string.Format("OnReceivedBroadcast {0} - {1} has an unexpected format. I don't show it", fromAddress, data));
                return;
            }

            //use white list
            if (friendly_ips != null && (!friendly_ips.Contains(dataString[0].Replace(" ", "")) || !IsSenderAddress(fromAddress, dataString[0].Replace(" ", ""))))
            {
                logger.Log(logTag, string.Format("OnReceivedBroadcast {0} - {1} is not in while list. I don't show it", fromAddress, data));
                return;
            }

            // A name containing '-' is shown as the localized "menu_guest" text instead.
            student.Name = dataString[2].Contains("-") ? _localization.Get("menu_guest") : dataString[2].Trim();
            _networkService.AddSimulationSession(new SimulatorNetSession(dataString[0].Replace(" ", ""), dataString[1].Replace(" ", ""), student, dataString[3].Replace(" ", ""), dataString[4].Replace(" ", "")));
        }

        /// <summary>
        /// Accepts an exact match, or a sender ending in ':' plus the announced address, as in the
        /// IPv4-mapped IPv6 form with the "::ffff:" prefix. Empty input never matches.
        /// </summary>
        private static bool IsSenderAddress(string fromAddress, string announcedAddress)
        {
            if (string.IsNullOrEmpty(fromAddress) || string.IsNullOrEmpty(announcedAddress))
            {
                return false;
            }
            var sender = fromAddress.Trim();
            return sender == announcedAddress || sender.EndsWith(":" + announcedAddress);
        }
    }
}
