/*
 * Holds a growable list of enabled infraction ids plus a separate type count on a Unity component.
 * Initialize must run before AddInfractionEnabled or InfractionsEnabled, because the list only
 * exists after that call. OnDestroy releases the list.
 */
using System.Collections.Generic;
using TellaDor.Log;
using TellaDor.Services.Infraction;
using UnityEngine;

namespace TellaDor.Services
{
    public class Infractions : MonoBehaviour
    {
        private static IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();
        private static string logTag = "Infractions";

        private List<InfractionId> _infractionsList;
        /// <summary>
        /// Set only through InfractionsTypeCount and never checked against the list length.
        /// </summary>
        private int infractionsTypeCount;

        public void Initialize()
        {
            _infractionsList = new List<InfractionId>();
        }

        public int InfractionsTypeCount
        {
            get { return infractionsTypeCount; }
            set { infractionsTypeCount = value; }
        }


        public InfractionId[] InfractionsEnabled
        {
            // ToArray returns a snapshot, so callers editing the array do not change the stored
            // list.
            get { return _infractionsList.ToArray(); }
        }

        public void AddInfractionEnabled(InfractionId infractionId)
        {
            // Duplicates are kept, and insertion order is preserved.
            _infractionsList.Add(infractionId);
        }

        private void OnDestroy()
        {
            _infractionsList.Clear();
            // After destruction, the accessors above would hit a null list.
            _infractionsList = null;
        }
    }
}
