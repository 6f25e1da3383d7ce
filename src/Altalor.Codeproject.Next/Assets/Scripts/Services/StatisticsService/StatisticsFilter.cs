/*
 * Editor asset that holds a chosen list of statistics; its Reset handler refills the list with
 * every entry gathered from StatisticId's public static fields.
 */
using System.Collections.Generic;
using UnityEngine;
using ReflectionUtils = TellaDor.ReflectionUtils;

namespace TellaDor.Services.Statistics
{
    public class StatisticsFilter : ScriptableObject
    {
        public List<StatisticId> IdsToAdd = new List<StatisticId>();

        private void Reset()
        {
            IdsToAdd = ReflectionUtils.GetAllPublicStaticFieldsInType<StatisticId>();
        }

    }
}
