/*
 * Drives a popup that downloads telemetry or replay files from URLs given by the caller, shows
 * progress, and saves the files into a fixed local folder. ShowDownloadButtons stores the three
 * URLs and shows only the buttons whose URL is non-empty. A telemetry or replay click starts a WWW
 * request and a coroutine that opens the popup, polls progress, then writes the bytes to disk.
 * Showing and hiding the popup raise OpenDownloadPopup and CloseDownloadPopup and toggle the
 * download buttons and the browser image's raycast target. Cancel stops all coroutines and hides
 * the popup, and the folder button opens Explorer on the save folder.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Diagnostics;

public class BrowserPopup : MonoBehaviour {
    public Button telemetryButton;
    public Button replayButton;
    public Button openFileButton;
    public RawImage browserRender;
    public CanvasGroup downloadPopup;
    public Scrollbar ProgressBarDownloading;
    public GameObject DownloadCompletedPanel;
    public GameObject DownloadingPanel;
    public Button openFolder;
    public Button cancelDownload;
    public Button closePopup;

    public event Action OpenDownloadPopup;
    public event Action CloseDownloadPopup;

    private string _telemetryURL;
    private string _replayURL;
    private string _openFileURL;

    private const string _folderPath = "C:/Telemetry";

    // Use this for initialization
    void Start()
    {
        // Runs before the listeners are attached, so the popup starts hidden and
        // CloseDownloadPopup is raised once if anyone has subscribed by then.
        HideDownloadButtons();
        HidePopup();

        telemetryButton.onClick.AddListener(DownloadTelemetry);
        replayButton.onClick.AddListener(DownloadReplay);
        openFileButton.onClick.AddListener(OpenFile);
        closePopup.onClick.AddListener(HidePopup);
        openFolder.onClick.AddListener(OpenFolder);
        cancelDownload.onClick.AddListener(CancelDownload);
    }

    private void OpenFile()
    {
        Application.OpenURL(_openFileURL);
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    public void HideDownloadButtons()
    {
        telemetryButton.gameObject.SetActive(false);
        replayButton.gameObject.SetActive(false);
        openFileButton.gameObject.SetActive(false);
    }

    private void HidePopup()
    {
        // Zero alpha alone would leave the invisible panel catching clicks, so interaction and
        // raycast blocking are turned off too, and the download buttons are enabled again.
        downloadPopup.alpha = 0;
        downloadPopup.interactable = false;
        downloadPopup.blocksRaycasts = false;
        telemetryButton.interactable = true;
        replayButton.interactable = true;
        openFileButton.interactable = true;
        //Passa o raycast da screen para o render nao bloquear
        browserRender.raycastTarget = true;
        if (CloseDownloadPopup != null)
            CloseDownloadPopup();
    }

    private void CancelDownload()
    {
        // Stops every coroutine on this behaviour, which ends any download wait before its file is
        // written.
        StopAllCoroutines();
        HidePopup();
    }

    public void ShowDownloadButtons(string telemetryURL, string replayURL, string fileURL)
    {
        _telemetryURL = telemetryURL;
        _replayURL = replayURL;
        _openFileURL = fileURL;

        // An empty URL hides its button; a null argument throws NullReferenceException here, since
        // Equals is called on it.
        telemetryButton.gameObject.SetActive(!telemetryURL.Equals(string.Empty));
        replayButton.gameObject.SetActive(!replayURL.Equals(string.Empty));
        openFileButton.gameObject.SetActive(!fileURL.Equals(string.Empty));
    }

    public void ShowDownloadPopup()
    {
        downloadPopup.alpha = 1;
        downloadPopup.interactable = true;
        downloadPopup.blocksRaycasts = true;
        // Disabling the download buttons blocks a second request until the popup is hidden again.
        telemetryButton.interactable = false;
        replayButton.interactable = false;
        openFileButton.interactable = false;
        //Passa o raycast da screen para o render nao bloquear
        browserRender.raycastTarget = false;
        if (OpenDownloadPopup != null)
            OpenDownloadPopup();
        // Each download starts from an empty bar with the downloading panel showing.
        ProgressBarDownloading.size = 0;
        DownloadingPanel.gameObject.SetActive(true);
        DownloadCompletedPanel.gameObject.SetActive(false);
    }

    private void DownloadReplay()
    {
        // The request starts when the WWW is constructed; the coroutine only watches it.
        WWW www = new WWW(_replayURL);
        StartCoroutine(WaitForReplayRequest(www));
    }

    private void DownloadTelemetry()
    {
        WWW www = new WWW(_telemetryURL);
        StartCoroutine(WaitForTelemetryRequest(www));
    }

    IEnumerator WaitForTelemetryRequest(WWW www)
    {
        ShowDownloadPopup();

        // Samples progress, from 0 to 1, every tenth of a second, so the bar can lag behind by up
        // to that interval.
        while (www.progress < 1)
        {
            ProgressBarDownloading.size = www.progress;

            yield return new WaitForSeconds(.1f);
        }

        ProgressBarDownloading.size = 1;

        // Yielding the WWW waits until the request is done before its error and bytes are read.
        yield return www;

        if (www.error == null)
        {
            DownloadingPanel.gameObject.SetActive(false);
            DownloadCompletedPanel.gameObject.SetActive(true);

            //Nome do arquivo baixado
            string aux = _telemetryURL;
            // Takes the file name from the URL. For "dl/telemetry_42.smkt?x=1" it keeps the text
            // from "telemetry_" through ".smkt", giving "telemetry_42.smkt", so anything after the
            // extension is dropped.
            int index = aux.IndexOf("telemetry_");
            string teste_string;

            if (index >= 0)
            {
                int index2 = aux.IndexOf(".smkt", index) + ".smkt".Length;
                if (index2 >= 0)
                {
                    aux = aux.Substring(index, index2 - index);
                }
            }
            else
            {
                // Without that marker, every download is saved as telemetry.smkt and replaces the
                // previous one.
                aux = "telemetry.smkt";
            }

            teste_string = Path.Combine(_folderPath, aux);

            try
            {
                // Creates the save folder on first use; WriteAllBytes then overwrites any file
                // with the same name.
                if (!Directory.Exists(_folderPath))
                {
                    Directory.CreateDirectory(_folderPath);
                }

                byte[] bytes = www.bytes;
                File.WriteAllBytes(teste_string, bytes);
            }
            catch (IOException ex)
            {
                // Only IOException is caught, and its message goes to Console rather than Unity's
                // log; the completed panel is already showing either way.
                Console.WriteLine(ex.Message);
            }
        }
        else
        {
            // On failure the popup stays open on the downloading panel with a full bar until it is
            // closed or cancelled.
            UnityEngine.Debug.Log("WWW Error: " + www.error);
        }
    }

    IEnumerator WaitForReplayRequest(WWW www)
    {
        ShowDownloadPopup();

        while (www.progress < 1)
        {
            ProgressBarDownloading.size = www.progress;

            yield return new WaitForSeconds(.1f);
        }

        ProgressBarDownloading.size = 1;

        yield return www;

        if (www.error == null)
        {
            DownloadingPanel.gameObject.SetActive(false);
            DownloadCompletedPanel.gameObject.SetActive(true);

            // Nome do arquivo baixado
            string aux = _replayURL;
            // Same naming steps as the telemetry download, with replay_ and .smkrz as the markers
            // and replay.smkrz as the fallback name.
            int index = aux.IndexOf("replay_");
            string teste_string;
            if (index >= 0)
            {
                int index2 = aux.IndexOf(".smkrz", index) + ".smkrz".Length;
                if (index2 >= 0)
                {
                    aux = aux.Substring(index, index2 - index);
                }
            }
            else
            {
                aux = "replay.smkrz";
            }
            teste_string = Path.Combine(_folderPath, aux);

            try
            {
                if (!Directory.Exists(_folderPath))
                {
                    Directory.CreateDirectory(_folderPath);
                }

                byte[] bytes = www.bytes;
                File.WriteAllBytes(teste_string, bytes);
            }
            catch (IOException ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        else
        {
            UnityEngine.Debug.Log("WWW Error: " + www.error);
        }
    }

    private void OpenFolder()
    {
        Process explorerProcess = new Process();
        explorerProcess.StartInfo = new ProcessStartInfo("explorer.exe");
		// Explorer gets the folder path with backslashes in place of forward slashes.
		explorerProcess.StartInfo.Arguments = _folderPath.Replace("/", @"\");
        explorerProcess.StartInfo.CreateNoWindow = false;
        explorerProcess.Start();
    }
}
