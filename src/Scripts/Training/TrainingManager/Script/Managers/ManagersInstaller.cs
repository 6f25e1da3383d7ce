/*
 * Keeps the exercise's selected goals in a table. It copies the loaded exercise's goals into
 * DataSources.SelectedGoals and rebinds the table each time that list is replaced: on
 * construction, on Refresh and when a template finishes loading. A goal picked in the dialog's
 * list becomes the source goal, and AcceptGoal adds it once per alias with one repetition. Goals
 * picked in the table can be deleted or given a repetition count.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TrainingManager.UI;
using UIWidgets;
using UnityEngine;
using Zenject;
using TrainingManagerEditorGlobalService = TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService;

namespace TrainingManager
{
    public class TMGoalsComponentController : MonoBehaviour
    {
        private DataSources _dataSources;
        
        public GoalsDialog GoalsDialog;
        public TableExerciseGoals TableTmExerciseGoals;
        /// <summary>
        /// Goal picked in the exercise table; it is the target of deletion and SetRepetitions.
        /// </summary>
        TMGoal _currentSelectedGoal;
        /// <summary>
        /// Goal picked in the dialog's list; it is the candidate for AcceptGoal.
        /// </summary>
        TMGoal _currentSourceGoal;
        bool _dirty;
        private ITrainingManagerEditorGlobalService _tmGlobalService;
        private TMDialogManager _dialogManager;

        [Inject]
        void Construct(ITrainingManagerEditorGlobalService tmGlobalService, TMDialogManager dialogManager)
        {
            _tmGlobalService = tmGlobalService;
            _dialogManager = dialogManager;
            // This registration must happen before any StoreGoal on the dialog manager, which
            // calls Refresh on this controller.
            _dialogManager.SetGoalsController(this);
            
            // recoge una referencia al modelo con la lista de objetivos cargada
            _dataSources = tmGlobalService.DataSources;
            
            InitGoals(tmGlobalService);
            
            // The table keeps a reference to the list object, so every place that replaces
            // SelectedGoals also reassigns this.
            TableTmExerciseGoals.DataSource = _dataSources.SelectedGoals;
            _tmGlobalService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;
        }

        private void OnDestroy()
        {
            _tmGlobalService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
        }

        /// <summary>
        /// Uses the exercise's goals when an exercise with goals exists, otherwise an empty list.
        /// </summary>
        private void InitGoals(ITrainingManagerEditorGlobalService tmGlobalService)
        {
            if (tmGlobalService.Exercise != null && tmGlobalService.Exercise.TrainingManagerExercise.Goals != null)
            {
                _dataSources.SelectedGoals = new ObservableList<TMGoal>(tmGlobalService.Exercise.TrainingManagerExercise.Goals, true);
            }
            else
            {
                _dataSources.SelectedGoals = new ObservableList<TMGoal>(true);
            }
        }
        
        /// <summary>
        /// Empties the old list, builds a new one from the exercise, localizes its goals and
        /// rebinds the table. Without the rebind, the table would keep showing the cleared list.
        /// </summary>
        public void Refresh()
        {
            _dataSources.SelectedGoals.Clear();
            _dataSources.SelectedGoals = null;
            
            InitGoals(_tmGlobalService);
            (_tmGlobalService as TrainingManagerEditorGlobalService).LocalizeGoals(_dataSources.SelectedGoals.ToList());
            
            TableTmExerciseGoals.DataSource = _dataSources.SelectedGoals;
        }

        /// <summary>
        /// Replaces the selection with the goals of the exercise that has just loaded.
        /// </summary>
        private void HandleOnLoadExerciseTemplateSuccess()
        {
            if (_dataSources.SelectedGoals != null)
            {
                _dataSources.SelectedGoals.Clear();
            }

            var ex = _tmGlobalService.Exercise.TrainingManagerExercise;
            _dataSources.SelectedGoals = new ObservableList<TMGoal>(ex.Goals, true);

            TableTmExerciseGoals.DataSource = _dataSources.SelectedGoals;
        }

        public void Save()
        {
        }
        
        
        public void ShowGoalsPopup()
        {
           _dialogManager.OpenGoalDialog();
        }
        
        

        /// <summary>
        /// Without a dialog selection, this only closes the dialog. Otherwise the goal is added
        /// when no table entry has the same Alias (exact, case-sensitive match). It gets
        /// Repetitions set to 1, its text stored as a locution, and the new last row selected; for
        /// example, with 3 goals the new one sits at index 3. The dialog closes in every case.
        /// </summary>
        public void AcceptGoal()
        {
            if (_currentSourceGoal == null)
            {
                _dialogManager.CloseGoalsDialog();
                return;
            }

            // comprobar si ya existe en lo manejado por el widget (si no existe entonces añado)
            var exist = TableTmExerciseGoals.DataSource.Any(f =>
                f.Alias != null && f.Alias==_currentSourceGoal.Alias );
            
            if (exist)
            {
                Debug.Log("Ya existe!!!");
                _currentSelectedGoal = null;
            }
            else
            {
                _currentSelectedGoal = _currentSourceGoal;
                _currentSelectedGoal.Repetitions = 1;
                (_tmGlobalService as TrainingManagerEditorGlobalService).AddOrModifyExerciseLocution(_currentSelectedGoal.Alias, _currentSelectedGoal.Text);
                _dataSources.SelectedGoals.Add(_currentSelectedGoal);
                TableTmExerciseGoals.Select(_dataSources.SelectedGoals.Count - 1);
            }

            _dialogManager.CloseGoalsDialog();
        }

        public void CancelGoal()
        {
            _dialogManager.CloseGoalsDialog();
        }

        public void HandleOnSelectGoal(int index, ListViewItem item)
        {
            _currentSelectedGoal = TableTmExerciseGoals.DataSource[index];
        }

        public void HandleOnDeSelectGoal(int index, ListViewItem item)
        {
            _currentSelectedGoal = null;
        }

        public void HandleOnSelectGoalFromDialog(int index, ListViewItem item)
        {
            // The owner must be a ListViewGoals; any other owner type makes the cast throw
            // InvalidCastException.
            var lv = (ListViewGoals)item.Owner;
            _currentSourceGoal = lv.DataSource[index];
        }

        public void HandleOnDeSelectGoalFromDialog(int index, ListViewItem item)
        {
            _currentSourceGoal = null;
        }

        public void HandleRemoveSelectedGoal(TMGoal goal)
        {
            if (goal.IsNull())
                return;
            
            _dataSources.SelectedGoals.Remove(goal);
        }

        /// <summary>
        /// Does nothing when no table goal is selected.
        /// </summary>
        public void HandleDeleteGoal()
        {
            if (_currentSelectedGoal.IsNull())
                return;

            DeleteGoal(_currentSelectedGoal);
        }

        public void DeleteGoal(TMGoal value)
        {
            _dataSources.SelectedGoals.Remove(value);
        }

        /// <summary>
        /// Ignores input when no goal is selected or the text is not an integer: "4" sets 4
        /// repetitions, while "four" changes nothing. UpdateItems redraws the rows so the new count
        /// shows.
        /// </summary>
        public void SetRepetitions(string points)
        {
            if (_currentSelectedGoal == null)
                return;
            
            if (int.TryParse(points, out var result))
            {
                _currentSelectedGoal.Repetitions = result;
                TableTmExerciseGoals.UpdateItems();
            }
        }
    }

    public class LoadLevelSlider : MonoBehaviour
    { 
        
    }
}
