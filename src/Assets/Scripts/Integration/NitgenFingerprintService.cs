/*
 * Reads fingerprints by running NitgenProgram.exe from the application-data Fingerprint folder and
 * collecting the files it writes. CheckIsWorking starts it with reader.ok as the only file name,
 * and ReadFingerPrint starts it with three output file names. The Exited event is raised off the
 * main thread, so OnProcessExit only sets a flag. Tick, run each frame through Zenject's
 * ITickable, sees that flag and branches on _reading. It either raises IsWorkingAnswerReceived
 * with whether reader.ok exists, or loads the three files into the fingerprint properties, deletes
 * them, and raises ReadFingerprintDone. Only the latest launch is tracked, so _reading from the
 * last call decides what Tick does.
 */
using System;
using TellaDor.Log;
using TellaDor.Services;
using System.Diagnostics;
using System.IO;

public class NitgenFingerprintService : IFingerprintService, Zenject.ITickable
{
	/// <summary>
	/// This property and the next two are set only by GetFingerprintFiles and keep earlier values
	/// until a new read assigns them.
	/// </summary>
	public string SocratesFingerprint { get; private set; } 

	public string ProSimuladorFingerprint { get; private set; }

	public string WSQFingerprint { get; private set; }
	
	protected IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();
	
	private readonly string logTag = "NitgenFingerprintService";
	
	private const string MISSING_MSG = "FingerprintReader missing.";

	/// <summary>
	/// Replaced by each launch, so only the newest process's exit is tracked through this
	/// reference.
	/// </summary>
	private Process _nitgenProcess = null;
	
	/// <summary>
	/// Set by the launching call and read by Tick, where true means collect the fingerprint files
	/// and false means check the token file.
	/// </summary>
	private bool _reading;
	
	/// <summary>
	/// Set from the process's exit thread and cleared in Tick on the main thread.
	/// </summary>
	private bool _processExited;
	
	public string ServiceName
	{
		get { return "NitgenFingerprintService"; }
	}

	public bool IsServiceReady { get; private set; }

	public event Action<bool> IsWorkingAnswerReceived;

	public event Action<bool> ReadFingerprintDone;
	
	public event ServiceReady OnServiceReady;

	public event ServiceInitializationFailed OnServiceFailed;

	public void GlobalInitialization()
	{
		// Needs no setup, so it reports ready right away and notifies any subscriber.
		IsServiceReady = true; 
		if (OnServiceReady != null)
		{
			OnServiceReady(this);
		}
	}

	public void CancelRead()
	{
	}

	public void CheckIsWorking()
	{
		try
		{
			// Cleared before the launch so that Tick treats this process's exit as a token check.
			_reading = false;
			
			LaunchProcess();
		}
		catch (Exception e)
		{
			logger.LogError(logTag, e.ToString());
			
			if (IsWorkingAnswerReceived != null)
			{
				IsWorkingAnswerReceived(false);
			}
		}
	}

	public void ReadFingerPrint()
	{
		try
		{
			_reading = true;
			
			LaunchProcess("fingerText.txt", "fingerImage.txt", "fingerWSQ.txt");
		}
		catch (Exception e)
		{
			logger.LogError(logTag, e.ToString());
			
			// Unlike CheckIsWorking, this raises the event without checking for subscribers.
			ReadFingerprintDone(false);
		}
	}
	
	
	public void Tick()
	{
		// Nothing is done until an exit has been flagged, so each frame before that returns at
		// once.
		if (!_processExited)
		{
			return;
		}

		// Cleared before the result is handled, so each flagged exit is processed once.
		_processExited = false;

		if (_reading)
		{
			// Reset so that a later exit without a new read request is treated as a token check.
			_reading = false;
			GetFingerprintFiles();
		}
		else
		{
			GetTokenFile();
		}
	}



	private void InstanceIsWorking()
	{
		try
		{
			_reading = false;
			
			LaunchProcess();
		}
		catch (Exception e)
		{
			logger.LogError(logTag, e.ToString());
			
			IsWorkingAnswerReceived(false);
		}
	}

	private void InstanceReadFingerprint()
	{
		try
		{
			_reading = true;
			
			LaunchProcess("fingerText.txt", "fingerImage.txt", "fingerWSQ.txt");
		}
		catch (Exception e)
		{
			logger.LogError(logTag, e.ToString());
			
			ReadFingerprintDone(false);
		}
	}

	private void LaunchProcess()
	{
		// Both empty names leave reader.ok as the only real argument, followed by two spaces.
		LaunchProcess("reader.ok", string.Empty, string.Empty);
	}
	
	private void LaunchProcess(string textFile, string imageFile, string wsqFile)
	{
		_nitgenProcess = new Process();
		
		string dir = FileNamesPaths.GetApplicationDataPath() + "/Fingerprint/";
		
		_nitgenProcess.StartInfo.WorkingDirectory = dir;
		
		_nitgenProcess.StartInfo.FileName = dir + "NitgenProgram.exe";
		
		// Names are joined with spaces and not quoted; the fixed names used here contain no
		// spaces.
		_nitgenProcess.StartInfo.Arguments = textFile + " " + imageFile + " " + wsqFile;
		
		_nitgenProcess.StartInfo.UseShellExecute = false;
		
		_nitgenProcess.StartInfo.CreateNoWindow = true;
		
		// Without this, Process does not raise Exited and Tick would never see the process finish.
		_nitgenProcess.EnableRaisingEvents = true;
		
		_nitgenProcess.Exited += OnProcessExit;
		
		_nitgenProcess.Start();
	}
	
	private void OnProcessExit(object sender, EventArgs e)
	{
		_processExited = true;
	}
	
	private void GetTokenFile()
	{
		try
		{
			// The answer is only whether the file exists; this method does not delete reader.ok.
			var fileExist = File.Exists(FileNamesPaths.GetApplicationDataPath() + "/Fingerprint/" + "reader.ok");

			if (IsWorkingAnswerReceived != null)
			{
				IsWorkingAnswerReceived(fileExist);
			}
		}
		catch (Exception e)
		{
			logger.LogError(logTag, e.ToString());
			
			if (IsWorkingAnswerReceived != null)
			{
				IsWorkingAnswerReceived(false);
			}
		}
	}

	private void GetFingerprintFiles()
	{
		try
		{
			string dir = FileNamesPaths.GetApplicationDataPath() + "/Fingerprint/";
			
			// All three files are read before any is deleted; if a read throws, none are deleted,
			// and properties already read keep their new values.
			SocratesFingerprint = File.ReadAllText(dir + "fingerText.txt");
			ProSimuladorFingerprint = File.ReadAllText(dir + "fingerImage.txt");
			WSQFingerprint = File.ReadAllText(dir + "fingerWSQ.txt");
		
			
			File.Delete(dir + "fingerText.txt");
			File.Delete(dir + "fingerImage.txt");
			File.Delete(dir + "fingerWSQ.txt");
		}
		catch (Exception e)
		{
			logger.LogError(logTag, e.ToString());
			
			if (ReadFingerprintDone != null)
			{
				ReadFingerprintDone(false);
			}
			// Returns early so that a failed read never also reports success.
			return;
		}
		
		
		if (ReadFingerprintDone != null)
		{
			ReadFingerprintDone(true);
		}
	}
}
