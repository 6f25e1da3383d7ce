/*
 * Runs the exercise editor's dialogs and media pickers. It opens native file panels and passes
 * picked files to the concrete editor service. Images are previewed on every Avatars image, and
 * videos on every VideoPreviewers player. When the service reports a loaded exercise template,
 * that exercise's starting image and video resources are previewed the same way. Goal and locution
 * dialogs are shown, hidden, cleared and written back through the service here, and the title and
 * description flags decide where a stored locution goes. StoreGoal calls back into the goals
 * controller, so SetGoalsController must have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SFB;
using TrainingManager.UI;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Zenject;
using ExtensionFilter = SFB.ExtensionFilter;
using TrainingManagerEditorGlobalService = TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService;
using TMPro;
using TellaDor.Services;

namespace TrainingManager
{
    public class TMDialogManager : MonoBehaviour
    {
        #region Inspector
        
        public WizardPagesController WizardPagesController;
        public GlobalExerciseParamsController GlobalExerciseParams;
        
        /// <summary>
        /// Every image in this list gets the same previewed picture; an empty list simply shows
        /// nothing.
        /// </summary>
        public List<Image> Avatars;
        /// <summary>
        /// Every player receives the same URL and is started, so all previews play one video.
        /// </summary>
        public List<VideoPlayer> VideoPreviewers;
        public GameObject VideoPreviewerGo;

        [Header("Goal Dialog")] 
        public GameObject GoalsDialogInstance;
        public TMP_InputField GoalText;
        public TMP_InputField GoalAlias;
        public TMP_InputField GoalCount;
       
        [Header("Locution Dialog")] 
        public GameObject LocutionsDialogInstance;
        public TMP_InputField LocutionText;
        public TMP_InputField LocutionAlias;
        /// <summary>
        /// Set true in Construct, so a stored locution goes to the title until IsTitle(false) is
        /// called.
        /// </summary>
        private bool _isTitle;
        private bool _isDescription;
        private string _description;
        private bool _isVideotutorial;
        private bool _isAvatar;
        
        private TMGoalsComponentController _goalsController;
        private FileListView _fileListView;
        
        #endregion
        /// <summary>
        /// Called from the goals controller's Construct. StoreGoal dereferences this reference, so
        /// it must be set before a goal is stored, or a NullReferenceException follows.
        /// </summary>
        public void SetGoalsController(TMGoalsComponentController gc) { _goalsController = gc; }
        
        [Inject] private TellaDor.Configuration.IConfiguration _configuration;
        [Inject] private ITrainingManagerEditorGlobalService _trainingManagerGlobalService;
        /// <summary>
        /// Concrete view of the injected service, used for members the interface does not expose;
        /// the "as" cast yields null if another implementation is injected.
        /// </summary>
        private TrainingManagerEditorGlobalService _tmGlobal;

        #region Mono
        private void Awake()
        {
           
        }

        /// <summary>
        /// Subscribes to template loads as soon as the service is injected; OnDestroy removes the
        /// same handler so a destroyed component is not called back.
        /// </summary>
        [Inject]
        void Construct(ITrainingManagerEditorGlobalService tmGlobalService)
        {
            _trainingManagerGlobalService = tmGlobalService;
            _trainingManagerGlobalService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;
            _isTitle = true;
            _tmGlobal = _trainingManagerGlobalService as TrainingManagerEditorGlobalService;
        }

        private void OnDestroy()
        {
            _trainingManagerGlobalService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
        }

        #endregion

        #region Callbacks
        
        /// <summary>
        /// Scans the loaded exercise's resources and previews only those marked StartingItem.
        /// Images resolve under ExercisePath + "/images/" and videos under ExercisePath +
        /// "/videos/". If several starting images exist, each starts its own coroutine, and the
        /// last one to finish is what the avatars keep showing.
        /// </summary>
        private void HandleOnLoadExerciseTemplateSuccess()
        {
            if (_trainingManagerGlobalService.Exercise != null)
            {
                if (_trainingManagerGlobalService.Exercise.TrainingManagerExercise != null &&
                    _trainingManagerGlobalService.Exercise.TrainingManagerExercise.Resources.Count > 0)
                {
                    foreach (var res in _trainingManagerGlobalService.Exercise.TrainingManagerExercise.Resources)
                    {
                        if (res.Type == (int)ResourceType.Image && res.StartingItem)
                        {
                            // For example, ExercisePath "C:/ex" and Path "car.png" give
                            // "C:/ex/images/car.png".
                            string spriteAbsPath =  _tmGlobal.ExercisePath + "/images/" + res.Path;
                            StartCoroutine(LoadSprite(spriteAbsPath));
                        }
                        else if (res.Type == (int)ResourceType.Video && res.StartingItem)
                        {
                            string videoAbsPath =  _tmGlobal.ExercisePath + "/videos/" + res.Path;
                            foreach (var videoPlayer in VideoPreviewers)
                            {
                                videoPlayer.url = videoAbsPath;
                                videoPlayer.Play();
                            }
                            //Activamos el contendor del VideoPlayer
                            VideoPreviewerGo.SetActive(true);
                        }   
                    }
                }
            }
        }
        #endregion

        #region METHODS

        private void SelectVideoFile()
        {
        }
        

        /// <summary>
        /// Opens a single-selection panel and returns the first chosen path, or null when the user
        /// cancels and the array comes back empty.
        /// </summary>
        private string SelectFile(string title, string directory, ExtensionFilter[] extensions)
        {
            var path = StandaloneFileBrowser.OpenFilePanel(title, directory, extensions, false);
   
            return path.Length > 0 ? path[0] : null;
        }
        
        /// <summary>
        /// Dispatches on mediaType: 0 picks a .tm exercise, 1 an image and 2 a video; any other
        /// value does nothing. A cancelled panel breaks out before the service is touched.
        /// </summary>
        public void OpenFileList(int mediaType)
        {
            switch (mediaType)
            {
                case 0: // Ejercicios *.tm
                    var exFilters = new[] {new ExtensionFilter("TrainingManager Files", "tm")};
                    var exFilePaths = SelectFile("Open Exercise",
                        TrainingManagerEditorGlobalService.SystemExercisePath(), exFilters);
                    if (string.IsNullOrEmpty(exFilePaths)) break;
                    // The template load is requested first; only then is the wizard shown and
                    // moved past its first page.
                    _tmGlobal.LoadExerciseTemplate(exFilePaths);
                    WizardPagesController.Activate();
                    WizardPagesController.Advance();
                    break;
                case 1: // Imágenes
                    var imgFilters = new[] {new ExtensionFilter("Image Files", "png", "jpg", "bmp")};
                    var imgFilePaths = SelectFile("Select Image", "", imgFilters);
                    if (string.IsNullOrEmpty(imgFilePaths)) break;
                    // The service receives the file through CopyResource, while the preview below
                    // reads the path the user originally picked.
                    _tmGlobal.CopyResource(imgFilePaths, ResourceType.Image, true);
                    
                    StartCoroutine(LoadSprite(imgFilePaths));
                    break;
                case 2: // Vídeos
                    var videoFilters = new[]
                        {new ExtensionFilter("Video Files", "asf", "avi", "dv", "m4v", "mov", "mp4", "mpg", "mpeg", "ogv", "vp8", "webm", "wmv")};
                    var videoFilePaths = SelectFile("Select Video", "", videoFilters);
                    if (string.IsNullOrEmpty(videoFilePaths)) break;
                    // As with images, the service gets the file, while the players are pointed at
                    // the original picked path.
                    _tmGlobal.CopyResource(videoFilePaths, ResourceType.Video, true);
                    
                    foreach (var videoPlayer in VideoPreviewers)
                    {
                        videoPlayer.url = videoFilePaths;
                        videoPlayer.Play();
                    }
                    break;
            }
        }

        public void OpenGoalDialog()
        {
            GoalsDialogInstance.SetActive(true);
        }

        public void OpenLocutionDialog()
        {
            LocutionsDialogInstance.SetActive(true);
        }

        /// <summary>
        /// Hiding also empties all three fields so the next opening starts blank.
        /// </summary>
        public void CloseGoalsDialog()
        {
            GoalsDialogInstance.SetActive(false);

            GoalAlias.text = string.Empty;
            GoalText.text = string.Empty;
            GoalCount.text = string.Empty;
        }
        
        /// <summary>
        /// Hides the dialog and empties both fields for the next use.
        /// </summary>
        public void CloseLocutionsDialog()
        {
            LocutionsDialogInstance.SetActive(false);

            LocutionText.text = string.Empty;
            LocutionAlias.text = string.Empty;
        }

        public IEnumerator LoadSprite(string absoluteImagePath)
        {
            var uri = "file://" + absoluteImagePath;
            var www = new WWW(uri);

            yield return www;

            // A separate Sprite is created for each image, all sharing the one downloaded texture.
            foreach (var itemImage in Avatars)
            {
                itemImage.sprite = Sprite.Create(www.texture,
                    new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                itemImage.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Keeps only the values of the pairs, in their original order; an empty list gives an
        /// empty list.
        /// </summary>
        private List<string> ConvertItems(List<KeyValuePair<string, string>> items)
        {
            List<string> converted = new List<string>();
            foreach (var item in items)
            {
                converted.Add(item.Value);
            }

            return converted;
        }
        
   
        /// <summary>
        /// In StoreLocution, the title wins over the description when both flags are true.
        /// </summary>
        public void IsTitle(bool isTitle)
        {
            _isTitle = isTitle;
        }

        public void IsDescription(bool isDescription)
        {
            _isDescription = isDescription;
        }

        public void IsAvatar(bool isAvatar)
        {
            _isAvatar = isAvatar;
        }
        
        public void IsVideotutorial(bool isVideotutorial)
        {
            _isVideotutorial = isVideotutorial;
        }
        #endregion
        #region Save, Load

        /// <summary>
        /// Writes the alias and text through the service and hands the returned locution to the
        /// title if _isTitle, otherwise to the description if _isDescription. With neither flag
        /// set, the locution is stored but assigned nowhere.
        /// </summary>
        public void StoreLocution()
        {
            var locution = _tmGlobal.AddOrModifyExerciseLocution(LocutionAlias.text, LocutionText.text);
            if (_isTitle)
                GlobalExerciseParams.SetTitle(locution);
            else if (_isDescription)
                GlobalExerciseParams.SetDescription(locution);
        }
        
        /// <summary>
        /// Stores the goal text under its alias, then passes a copy of the currently selected goals
        /// to the goals manager. The count is set for the alias only when GoalCount parses as an
        /// integer ("3" sets 3; empty or "abc" skips it). Finally the goals controller rebuilds its
        /// table from the exercise.
        /// </summary>
        public void StoreGoal()
        {
            _tmGlobal.AddOrModifyExerciseLocution(GoalAlias.text, GoalText.text);
            // A new List is built, so the manager gets its own list object rather than
            // SelectedGoals itself.
            _tmGlobal.TMGoalsManager.AddOrModify(new List<TMGoal>(_tmGlobal.DataSources.SelectedGoals));
            int goalCount;
            if (int.TryParse(GoalCount.text, out goalCount))
                _tmGlobal.TMGoalsManager.AddOrModify(GoalAlias.text, goalCount);

            _goalsController.Refresh();
        }
        
        #endregion
    }
}
