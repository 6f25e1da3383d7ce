/*
 * Loads a training exercise for play from a ".tm" file path. It reads the template database from
 * that file and picks the template named after the file. It then stores a new exercise
 * configuration in the context service, copies the template's goals into a list, and passes the
 * matching language locutions file to the localization service. GlobalInitialization marks the
 * service ready at once. GetObjectives hands out the goal list that LoadExercise fills and Clear
 * empties.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using TellaDor.Configuration;
using System;
using TrainingManager;
using UnityEngine;
using Zenject;
using MojoSharp.Context;

namespace TellaDor.Services.TrainingManager
{
  public class TrainingManagerGlobalService : ITrainingManagerGlobalService
  {
    #region Attributes
    private List<TMGoal> goals = new List<TMGoal>();
    #endregion

    #region Inject

    [Inject]
    protected IConfiguration configuration;
    [Inject]
    protected IContextService ContextService;
    [Inject]
    protected ILocalizationService localizationService;

    #endregion

    #region Public functions

    public string ServiceName => GetType().ToString();
    public bool IsServiceReady { get; private set; }

    #region Events
    public event ServiceReady OnServiceReady;
    public event ServiceInitializationFailed OnServiceFailed;
    #endregion

    public void GlobalInitialization()
    {
      IsServiceReady = true;
      OnServiceReady?.Invoke(this);
    }

    public void LoadExercise(string path)
    {
      var exerciseTemplateDb = ExerciseTemplateDB.LoadExerciseTemplateFile(path, true);
      // The template name is the file name without ".tm": "C:\ex\abc.tm" splits on both separator
      // kinds into "C:", "ex" and "abc.tm", so the name becomes "abc". Replace removes every ".tm"
      // in the name, not only the extension.
      ExerciseTemplate exercise = exerciseTemplateDb.GetTemplate(path.Split('\\', '/').Last().Replace(".tm", string.Empty));
      
      ContextService.CurrentExerciseConfiguration = new ExerciseConfiguration(exercise);

      LoadGoals(exercise);
      LoadLocutions(path);
    }

    private void LoadGoals(ExerciseTemplate _template)
    {
      // The list is cleared before the null check, so an exercise without goals leaves an empty
      // list instead of the goals of the one loaded before.
      goals.Clear();
      if (_template.TrainingManagerExercise.Goals == null)
      {
        return;
      }

      foreach (var goal in _template.TrainingManagerExercise.Goals)
      {
        goals.Add(goal);
      }
    }

    public List<TMGoal> GetObjectives()
    {
      // Returns the internal list itself, so a caller's changes show up here, and a later Clear or
      // LoadExercise also empties the list the caller holds.
      return goals;
    }

    public void Clear()
    {
      goals.Clear();
    }

    private void LoadLocutions(string path)
    {
      localizationService.AddText(LoadLocutionsFromFile(CalculateLocutionsFilePath(path)).GetLocutionsDictionary());
    }

    private string CalculateLocutionsFilePath(string path)
    {
      var array = path.Split('\\', '/');
      // Builds the path of the language file in a "locutions" subfolder: "data/ex/abc.tm" with
      // Language "en" becomes "data/ex/locutions/abc_en.loc". The loop rejoins the parts with "/"
      // whatever separator the input used.
      array[array.Length - 1] = array[array.Length - 1].Replace(".tm", "_" + configuration.Language + ".loc");

      var locutionsFilePath = string.Empty;
      for (int i = 0; i < array.Length; i++)
      {
        if (i != (array.Length - 1))
          locutionsFilePath += array[i] + "/";
        else
          locutionsFilePath += "locutions/" + array[i];
      }
      return locutionsFilePath;
    }

    private static TMExerciseLocutions LoadLocutionsFromFile(string path)
    {
      var response = new TMExerciseLocutions();
      // FileMode.Open throws if the locutions file does not exist, so LoadExercise fails after the
      // configuration and goals are already set.
      var fileStream = new FileStream(path, FileMode.Open);
      var rootAttribute = new XmlRootAttribute();
      rootAttribute.ElementName = "TMExerciseLocutions";
      var serializer = new XmlSerializer(typeof(TMExerciseLocutions), rootAttribute);
      // DTDs are ignored and no resolver is given, so the XML reader does not fetch any external
      // entities.
      var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
      using (var reader = XmlReader.Create(fileStream, settings))
      {
        response = (TMExerciseLocutions)serializer.Deserialize(reader);
      }
      fileStream.Close();
      return response;
    }

    #endregion
  }
}
