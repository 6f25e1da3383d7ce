/*
 * Keeps camera pivots grouped by pivot type, separately for local and remote sources, and cycles
 * through each group for the PI and PO monitors. Pivots arrive through AddPivot, or automatically
 * when the creation service reports a new object whose pivot has an active DRIVING type. Each
 * group is a linked list in insertion order, and per-monitor dictionaries hold a cursor node per
 * type that NextPivot advances and wraps. Dispose must be called to detach from the creation
 * service event.
 */
using TellaDor.Log;
using TellaDor.Services.AWSCamera;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services
{

    public class PivotHandler : IDisposable
    {
        private const string logTag = "PivotHandler";

        /// <summary>
        /// For each pivot type, every pivot that has that type active, in the order added. A list
        /// is created together with its first pivot, so a stored list is never empty.
        /// </summary>
        private Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedList<Services.AWSCamera.Pivot>> localPivotsByType;
        private Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedList<Services.AWSCamera.Pivot>> remotePivotsByType;

        /// <summary>
        /// One cursor node per type for each source and monitor. A type's key is added with a null
        /// cursor when its list is created, and null means the next request starts at the first
        /// pivot.
        /// </summary>
        private Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedListNode<Services.AWSCamera.Pivot>> currentLocalPivotsInPIMonitorByType;
        private Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedListNode<Services.AWSCamera.Pivot>> currentLocalPivotsInPOMonitorByType;
        private Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedListNode<Services.AWSCamera.Pivot>> currentRemotePivotsInPIMonitorByType;
        private Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedListNode<Services.AWSCamera.Pivot>> currentRemotePivotsInPOMonitorByType;

        /// <summary>
        /// RetrievePivot writes the type it last cycled on each monitor here.
        /// </summary>
        private Services.AWSCamera.PIVOT_TYPE currentTypeInPIMonitor;
        private Services.AWSCamera.PIVOT_TYPE currentTypeInPOMonitor;

        /// <summary>
        /// Every pivot added through either source; used to reject repeats and to build the Pivots
        /// snapshot.
        /// </summary>
        private List<Services.AWSCamera.Pivot> allPivots;

        private IGameObjectCreationService _gameObjectCreationService;

        protected IExtendedLogger logger = LogManager.Instance.GetLogger();


        public PivotHandler(IGameObjectCreationService gameObjectCreationService)
        {
            _gameObjectCreationService = gameObjectCreationService;

            localPivotsByType = new Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedList<Services.AWSCamera.Pivot>>();
            remotePivotsByType = new Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedList<Services.AWSCamera.Pivot>>();

            currentLocalPivotsInPIMonitorByType = new Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedListNode<Services.AWSCamera.Pivot>>();
            currentLocalPivotsInPOMonitorByType = new Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedListNode<Services.AWSCamera.Pivot>>();
            currentRemotePivotsInPIMonitorByType = new Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedListNode<Services.AWSCamera.Pivot>>();
            currentRemotePivotsInPOMonitorByType = new Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedListNode<Services.AWSCamera.Pivot>>();

            allPivots = new List<Services.AWSCamera.Pivot>();

            _gameObjectCreationService.OnGameObjectCreation += HandleOnGoGameObjectCreation;
        }



        private void HandleOnGoGameObjectCreation(GameObject obj)
        {
            // Only the first Pivot found on the object or its children is considered, and it is
            // added as local.
            Services.AWSCamera.Pivot pivot = obj.GetComponentInChildren<Services.AWSCamera.Pivot>();
            if (pivot != null)
            {
                PivotTypeIsUsed pivotTypeIsUsed = pivot.GetPivotTypeInfo(Services.AWSCamera.PIVOT_TYPE.DRIVING);
                if (pivotTypeIsUsed != null && pivotTypeIsUsed.IsActive)
                {
                    AddPivot(pivot, false);
                }
            }
        }

        public Services.AWSCamera.Pivot[] Pivots
        {
            get
            {
                // Returns a new array copy, so changes to it do not affect the handler.
                Services.AWSCamera.Pivot[] result = null;
                if (allPivots != null)
                {
                    result = allPivots.ToArray();
                }
                return result;
            }
        }

        public void AddPivot (Services.AWSCamera.Pivot pivot, bool isRemote)
        {
            //prevent adding pivots twice
            if (allPivots.Contains(pivot))
            {
                // The check spans both sources, so a pivot already added as local is ignored when
                // it is later added as remote, and vice versa.
                return;
            }

            logger.Log(logTag, (pivot + " Remote " + isRemote));

            allPivots.Add(pivot);

            var pivotsByType = isRemote ? remotePivotsByType : localPivotsByType;
            var currentPivotsInPIMonitorByType = isRemote ? currentRemotePivotsInPIMonitorByType : currentLocalPivotsInPIMonitorByType;
            var currentPivotsInPOMonitorByType = isRemote ? currentRemotePivotsInPOMonitorByType : currentLocalPivotsInPOMonitorByType;

            // The pivot is appended to the list of every type it has active, so one pivot can
            // appear in several lists; inactive types are skipped.
            for (int i = 0; i < pivot.Pivots.Count; i++)
            {
                PivotTypeIsUsed pivotTypeIsUsed = pivot.Pivots[i];
                if (pivotTypeIsUsed.IsActive)
                {
                    //if it did not exists in the pivots by type dictionary, create a new pivots linked list
                    if (!pivotsByType.ContainsKey(pivotTypeIsUsed.pivotType))
                    {
                        LinkedList<Services.AWSCamera.Pivot> newPivotList = new LinkedList<Services.AWSCamera.Pivot>();
                        newPivotList.AddLast(pivot);
                        pivotsByType.Add(pivotTypeIsUsed.pivotType, newPivotList);

                        //add also a reference to the current pivot type node in monitor, to keep track this for each pivot type in monitor
                        currentPivotsInPIMonitorByType.Add(pivotTypeIsUsed.pivotType, null);
                        currentPivotsInPOMonitorByType.Add(pivotTypeIsUsed.pivotType, null);
                    }
                    else// if it exists, retrieve the list and add it to the end
                    {
                        pivotsByType[pivotTypeIsUsed.pivotType].AddLast(pivot);
                    }
                }
            }

        }


        public LinkedList<Services.AWSCamera.Pivot> GetPivotsByType(PIVOT_SOURCE source, Services.AWSCamera.PIVOT_TYPE type)
        {
            // Any source other than LOCAL reads the remote table.
            var pivotsByType = source == PIVOT_SOURCE.LOCAL ? localPivotsByType : remotePivotsByType;
            LinkedList<Services.AWSCamera.Pivot> pivots;
            if (!pivotsByType.TryGetValue(type, out pivots))
            {
                // Null when no pivot of this type was added for the source. Otherwise the live
                // list is returned, so a caller that modifies it changes the handler's state.
                return null;
            }
            return pivots;
        }

        public Services.AWSCamera.Pivot FirstPivot(PIVOT_SOURCE source, Services.AWSCamera.PIVOT_TYPE type)
        {
            LinkedList<Services.AWSCamera.Pivot> pivots = GetPivotsByType(source, type);
            if (pivots != null)
            {
                // Stored lists always hold at least one pivot, so First is non-null here.
                return pivots.First.Value;
            }
            return null;
        }


        public void NextPivot(PIVOT_SOURCE source, Services.AWSCamera.PIVOT_TYPE type, APPLY_ON_CAMERA applyOn, out List<Services.AWSCamera.Pivot> pivots)
        {
            // The output always has two slots, each filled at the index equal to the
            // APPLY_ON_CAMERA value cast to int. A slot stays null when its monitor is not
            // requested or no pivot of the type exists.
            pivots = new List<Services.AWSCamera.Pivot>( new Services.AWSCamera.Pivot[2]);

            bool applyOnPI = applyOn == APPLY_ON_CAMERA.PI_CAMERA || applyOn == APPLY_ON_CAMERA.BOTH;
            bool applyOnPO = applyOn == APPLY_ON_CAMERA.PO_CAMERA || applyOn == APPLY_ON_CAMERA.BOTH;

            LinkedList<Services.AWSCamera.Pivot> pivotsByType = GetPivotsByType(source, type);

            var currentPivotsInPIMonitorByType = source == PIVOT_SOURCE.REMOTE ? currentRemotePivotsInPIMonitorByType : currentLocalPivotsInPIMonitorByType;
            var currentPivotsInPOMonitorByType = source == PIVOT_SOURCE.REMOTE ? currentRemotePivotsInPOMonitorByType : currentLocalPivotsInPOMonitorByType;

            if (applyOnPI)
            {
                RetrievePivot(APPLY_ON_CAMERA.PI_CAMERA, type, pivots, currentPivotsInPIMonitorByType, pivotsByType, ref currentTypeInPIMonitor);
            }

            if (applyOnPI && applyOnPO)
            {
                // For BOTH, only the PI cursor advances and its pivot is copied into the second
                // slot; the PO cursor stays where it was.
                pivots[1] = pivots[0];
            }
            else if (applyOnPO)
            {
                RetrievePivot(APPLY_ON_CAMERA.PO_CAMERA, type, pivots, currentPivotsInPOMonitorByType, pivotsByType, ref currentTypeInPOMonitor);
            }
        }

        private void RetrievePivot(APPLY_ON_CAMERA applyOn, Services.AWSCamera.PIVOT_TYPE type, List<Services.AWSCamera.Pivot> pivots, Dictionary<Services.AWSCamera.PIVOT_TYPE, LinkedListNode<Services.AWSCamera.Pivot>> pivotsInMonitor, LinkedList<Services.AWSCamera.Pivot> currentList, ref Services.AWSCamera.PIVOT_TYPE currentType)
        {
            if (currentList == null)
            {
                // With no pivots of this type, the slot and the cursor are left untouched.
                return;
            }
            LinkedListNode<Services.AWSCamera.Pivot> currentPivotInMonitor;
            if (!pivotsInMonitor.TryGetValue(type, out currentPivotInMonitor) && currentList != null)
            {
                // A missing key falls back to the first node, and the cursor then advances from
                // it. That path yields the second pivot, or the first again when only one exists.
                currentPivotInMonitor = currentList.First;
            }

            LinkedListNode<Services.AWSCamera.Pivot> newPivotInMonitor;
            // A null cursor or the last node wraps to the head: with list A, B, C, successive
            // calls return A, B, C, then A again.
            if (currentPivotInMonitor == null || currentPivotInMonitor.Next == null)
            {
                newPivotInMonitor = currentList.First;
            }
            else
            {
                newPivotInMonitor = currentPivotInMonitor.Next;
            }
            // Stores the new cursor, writes its pivot into the monitor's slot, and records the
            // type.
            pivotsInMonitor[type] = newPivotInMonitor;
            pivots[(int)applyOn] = newPivotInMonitor.Value;
            currentType = type;
        }

        #region IDisposable Support
        public void Dispose()
        {
            // Clears every table and the list and unsubscribes from the creation event; the pivot
            // objects themselves are not destroyed.
            localPivotsByType.Clear();
            remotePivotsByType.Clear();
            currentLocalPivotsInPIMonitorByType.Clear();
            currentLocalPivotsInPOMonitorByType.Clear();
            currentRemotePivotsInPIMonitorByType.Clear();
            currentRemotePivotsInPOMonitorByType.Clear();

            allPivots.Clear();

            _gameObjectCreationService.OnGameObjectCreation -= HandleOnGoGameObjectCreation;
        }
        #endregion

        public Services.AWSCamera.Pivot GetPivotInPosition(int posCamera)
        {
            // Zero-based position among local EXTERNAL pivots in the order added. ElementAt throws
            // ArgumentOutOfRangeException past the end, and ArgumentNullException when no local
            // EXTERNAL pivot exists, because the lookup then returns null.
            return GetPivotsByType(PIVOT_SOURCE.LOCAL, Services.AWSCamera.PIVOT_TYPE.EXTERNAL).ElementAt(posCamera);
        }
    }
}
