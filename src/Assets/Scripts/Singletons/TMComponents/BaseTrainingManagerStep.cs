/*
 * Base for the steps that set up training manager content in a scene: subclasses implement
 * InitializeInScene and FinalizeInScene and use the injected TmService and GetCompiledCode.
 */
using MojoSharp.Compilator;
using MojoSharp.IO;
using TellaDor.Services;
using System.IO;
using System.Linq;
using TrainingManager;
using Zenject;


public abstract class BaseTrainingManagerStep
{
    #region Injections
    [Inject] protected ITrainingManagerSceneService TmService;
    [Inject] private IContextService context;
    #endregion


    #region base methods
    public abstract void InitializeInScene(TellaDor.IExerciseConfiguration exerciseConfiguration);
    public abstract void FinalizeInScene();
    #endregion

    #region protected
    /// <summary>
    /// Reads the script's lines from the exercise folder and compiles them with a new Compiler on
    /// every call.
    /// </summary>
    protected ByteCode GetCompiledCode(TMScript script)
    {
        Compiler compiler = new Compiler();
        string[] script2 = FileIO.ReadScript(GetExerciseFolder(), script.FileName);
        return compiler.Compile(script2);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Keeps only the last folder name of the directory holding the TMFilePath context value, e.g.
    /// "C:\Ex\Run1\a.tm" gives "Run1".
    /// </summary>
    private string GetExerciseFolder()
    {
        string path = this.context.GetVariableValue<string>("TMFilePath");
        return Path.GetDirectoryName(path).Split('\\').Last();
    }
    #endregion
}
