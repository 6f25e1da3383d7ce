/*
 * Shows one TMGoal as a list row. SetData copies the goal's alias, text and repetition count into
 * the row's widgets, or blanks them when there is no usable goal. GraphicsForeground and
 * ObjectsToResize hand the list the graphics to colour and the objects to resize. CellClicked only
 * writes log lines.
 */
using TrainingManager.UI;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    /// <summary>
    /// This class is used for TableExerciseGoal ListViews.
    /// </summary>
    public class TableRowExerciseGoalComponent : ListViewItem, IResizableItem, IViewData<TMGoal>
    {

        [SerializeField]
        public Text GoalTitle;

        [SerializeField]
        public Text GoalVariable;
        [SerializeField]
        public InputField GoalRepetitions;

        [SerializeField]
        public Button DeleteButton;

        private TMGoalsComponentController _tmController;
        /// <summary>
        /// Item data.
        /// </summary>
        public TMGoal Value
        {
            get;
            set;
        }

        public override Graphic[] GraphicsForeground
        {
            get
            {
                // A new array is built on each access, and it reads GoalRepetitions.textComponent
                // and DeleteButton.image, so both fields must be assigned.
                return new Graphic[] { GoalTitle, GoalVariable, GoalRepetitions.textComponent,DeleteButton.image };
            }
        }

        [Inject]
        private void ResolveDependencies(TMGoalsComponentController tmController)
        {
            _tmController = tmController;
        }
        /// <summary>
        /// Set row data.
        /// </summary>
        /// <param name="item">Item data.</param>
        public void SetData(TMGoal item)
        {
            // Value is stored before the checks, so it always holds the last item passed in, even
            // null.
            Value = item;
            if (item == null)
            {
                ClearItem();
                return;
            }
            
            // A goal whose Alias is null is shown as empty, just like a missing goal; Text is not
            // checked.
            if (item.Alias == null)
            {
                ClearItem();
                return;
            }
            
            GoalVariable.text = item.Alias;
            GoalTitle.text = item.Text;
            // The integer count is shown as plain digits; for example, 3 becomes "3".
            GoalRepetitions.text = item.Repetitions.ToString();
        }
        
        /// <summary>
        /// This blanks only the widgets and leaves Value as SetData set it.
        /// </summary>
        private void ClearItem()
        {
            GoalTitle.text = string.Empty;
            GoalVariable.text = string.Empty;
            GoalRepetitions.text = string.Empty;
        }

        /// <summary>
        /// Gets components which used to resize item.
        /// </summary>
        public GameObject[] ObjectsToResize
        {
            get
            {
                // Only the title and variable texts take part in resizing; the repetitions field
                // and the delete button do not.
                return new[]
                {
                    GoalTitle.gameObject,
                    GoalVariable.gameObject
                };
            }
        }

        /// <summary>
        /// Occurs when cell is clicked.
        /// </summary>
        /// <param name="cellName">Cell name.</param>
        public void CellClicked(string cellName)
        {
            // Index is the row position that comes from ListViewItem.
            Debug.Log(string.Format("clicked row {0}, cell {1}", Index, cellName));

            switch (cellName)
            {
            case "Cell01":
                Debug.Log("cell value: " + Value.Alias);
                break;

            case "Cell03":
                Debug.Log("cell value: " + Value.Repetitions);
                break;

            // "Cell02" writes nothing beyond the row line above, while an unlisted cell name
            // writes a placeholder line.
            case "Cell02":
                break;

            default:
                Debug.Log("cell value: <unknown cell>");
                break;
            }
        }
    }
}
