using TellaDor.Configuration;
using System;
using UIWidgets;

namespace TrainingManager.UI
{
    /// <summary>
    /// Example of custom ListView with separated comonents.
    /// </summary>
    public class ListViewInfractionsPraxis : ListViewCustom<ListViewInfractionPraxisComponent, ResultsParamValue>
    {
        bool isListViewCustomSampleInited = false;

        /// <summary>
        /// Init DataSource and Sort.
        /// </summary>
        public override void Init()
        {
            // Init runs once. Repeated calls return before base.Init and before the comparison is
            // reassigned.
            if (isListViewCustomSampleInited)
            {
                return;
            }
            isListViewCustomSampleInited = true;

            base.Init();

            // sort by ID
            DataSource.Comparison = itemsComparison;
        }

        /// <summary>
        /// IDs are compared as strings, so "10" sorts before "9". Requires a non-null ID on each
        /// item.
        /// </summary>
        Comparison<ResultsParamValue> itemsComparison = (ResultsParamValue x, ResultsParamValue y) => {
            return x.ID.CompareTo(y.ID);
        };
    }
}
