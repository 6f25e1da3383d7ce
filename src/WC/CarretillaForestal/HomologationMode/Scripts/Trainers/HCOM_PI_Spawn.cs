/*
 * Lets the instructor choose a vehicle spawn point and rolls the choice back when a spawn network
 * error arrives. InitializeComponent shows only the spawn buttons valid for the exercise scenario
 * and pre-selects the one named by the SPAWN_POINT parameter. ShowComponent subscribes to the
 * click event of every spawn button, whichever of the two click components it carries, and of the
 * optional front and back buttons, plus network errors. OnDisable removes the same subscriptions.
 * Clicks go into a two-entry history that RestorePreviousState reads.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Network;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using UnityEngine.EventSystems;
using TellaDor.Services.Network.Messages;
using TellaDor.Configuration;

namespace TellaDor.HUD
{
    public class HCOM_PI_Spawn : InstructorHComponent
    {
        /// <summary>
        /// Click history of at most two entries, oldest first. Clicks A, then B, then C give [A],
        /// then [A, B], then [B, C], because C drops A.
        /// </summary>
        LinkedList<UnityEngine.UI.Selectable> selectables = new LinkedList<UnityEngine.UI.Selectable>();

        private HDES_PI_Spawn spawnDescriptor;
        [Inject]
        IContextService _contextService;

        [Inject]
        private INetworkMessageService networkMessageService;

        [Inject]
        private IConfiguration _configutation;

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            foreach (var selectable in spawnDescriptor.SpawnButtons)
            {
                // A button without HCOM_PI_SpawnValue is expected to carry HCOM_PI_Value instead.
                if (ObjectUtil.IsNotNull(selectable.GetComponent<HCOM_PI_SpawnValue>()))
                {
                    selectable.GetComponent<HCOM_PI_SpawnValue>().OnClickPISelectable += OnClickPISelectable;
                }
                else
                {
                    selectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPISelectable;
                }
            }

            if (ObjectUtil.IsNotNull(spawnDescriptor.SpawnFrontSelectable))
            {
                spawnDescriptor.SpawnFrontSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPISelectable;
            }
            if (ObjectUtil.IsNotNull(spawnDescriptor.SpawnBackSelectable))
            {
                spawnDescriptor.SpawnBackSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton += OnClickPISelectable;
            }

            networkMessageService.onNetError += OnNetError;
        }

        /// <summary>
        /// SPAWN_POINT is 1-based, so "3" selects SpawnButtons[2]. int.Parse throws on a
        /// non-numeric value, and the indexer throws if the number is out of range.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            spawnDescriptor = (HDES_PI_Spawn)descriptor;

            CheckItemsAvailability();

            string spawn = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SPAWN_POINT", out spawn))
            {
                spawnDescriptor.SpawnButtons[int.Parse(spawn) - 1].GetComponent<Toggle>().isOn = true;
            }
        }

        private void OnNetError(NetError obj)
        {
            if (obj == NetError.SPAWN && selectables.Count > 0)
            {
                RestorePreviousState();
            }
        }

        /// <summary>
        /// Falls back to the older entry. With [A, B], B is removed, leaving [A], and A's toggle
        /// goes back on. With a single entry [A], nothing is removed and A is selected again.
        /// </summary>
        private void RestorePreviousState()
        {
            Selectable previousSelectable = selectables.First();
            if (ObjectUtil.IsNotNull(selectables.Last()) && previousSelectable != selectables.Last())
            {
                selectables.RemoveLast();
            }

            if (previousSelectable.GetComponent<Toggle>())
            {
                previousSelectable.GetComponent<Toggle>().isOn = true;
            }
        }

        private void OnClickPISelectable(Selectable obj)
        {
            if (obj != null)
            {
                if (selectables.Count > 1)
                {
                    selectables.RemoveFirst();
                }

                selectables.AddLast(obj);

                if (obj.GetComponent<Toggle>())
                {
                    obj.GetComponent<Toggle>().isOn = true;
                }
            }
        }

        /// <summary>
        /// Keeps the SPAWN_POINT values whose Reference is the current scenario, and shows button i
        /// only if some value parses to i + 1. For example, values "1" and "3" show buttons 0 and 2
        /// and hide button 1. Without a SCENARIO parameter, visibility is left unchanged.
        /// </summary>
        private void CheckItemsAvailability()
        {
            string scene = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
            {
                List<ExerciseParamValue> spawnParams = _configutation.SimulationParametersDB.GetParamByID("SPAWN_POINT").Values.ToList().FindAll(x => x.Reference.Equals(scene));

                for (int i = 0; i < spawnDescriptor.SpawnButtons.Count; i++)
                {
                    // The button's parent GameObject is the one activated or deactivated.
                    spawnDescriptor.SpawnButtons[i].transform.parent.gameObject.SetActive(spawnParams.Any(x => int.Parse(x.Value) == i + 1));
                }
            }
        }

        private void OnDisable()
        {
            foreach (var selectable in spawnDescriptor.SpawnButtons)
            {
                if (ObjectUtil.IsNotNull(selectable.GetComponent<HCOM_PI_SpawnValue>()))
                {
                    selectable.GetComponent<HCOM_PI_SpawnValue>().OnClickPISelectable -= OnClickPISelectable;
                }
                else
                {
                    selectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPISelectable;
                }
            }

            if (ObjectUtil.IsNotNull(spawnDescriptor.SpawnFrontSelectable))
            {
                spawnDescriptor.SpawnFrontSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPISelectable;
            }
            if (ObjectUtil.IsNotNull(spawnDescriptor.SpawnBackSelectable))
            {
                spawnDescriptor.SpawnBackSelectable.GetComponent<HCOM_PI_Value>().OnClickPIButton -= OnClickPISelectable;
            }

            if (ObjectUtil.IsNotNull(networkMessageService))
            {
                networkMessageService.onNetError -= OnNetError;
            }
        }
    }
}
