/*
 * Top-level debugger window that lists window ids by category and opens or closes each debug
 * window as a child GameObject. Open windows are tracked in showingWindows, keyed by id. A pause
 * button from the input service toggles all of them, together with the FPS counter and, when an XR
 * device is present, vrpd. On start, a manager that finds another one already present destroys
 * itself, and the others reload the last saved layout. SaveLayout writes each open window's id,
 * rect and colour in the record format that LoadLayout reads back.
 */
using System.Collections.Generic;
using FENVENIA.FileManager;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.XR;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
	public class PerformanceDebuggerManager : BaseWindow
	{

		private const int PauseButtonId = 219;

		public GameObject vrpd;
		public CodeStage.AdvancedFPSCounter.AFPSCounter afps;

		/// <summary>
		/// Starts true, but OnInject flips it once, so everything begins hidden until the pause
		/// button is pressed.
		/// </summary>
		private bool show = true;
		private Vector2 size = new Vector2(190, 30);
		private Dictionary<WindowsID.Id, BaseWindow> showingWindows
			= new Dictionary<WindowsID.Id, BaseWindow>();
		private List<WindowsID.Id> allIds = WindowsID.AllIds();
		private List<WindowsID.Category> allCategories = WindowsID.AllCategories();
		private Vector2 scroll = Vector2.zero;
		private WindowsID.Category currentOpenedCategory = WindowsID.Category.None;
		private IInputService inputService;
		private DiContainer container;

		protected override Vector2 WindowSize()
		{
			return size;
		}

		protected override string WindowName()
		{
			return "Debugger Manager";
		}

		[Inject]
		private void OnInject(IInputService inputService, DiContainer container)
		{
			// If the input service is ready, the pause button is subscribed at once; otherwise
			// subscription waits for the ready event.
			this.inputService = inputService;
			this.container = container;

			if (inputService.IsServiceReady)
			{
				InitSystem(null);
			}
			else
			{
				inputService.OnServiceReady += InitSystem;
			}

			// A default event is passed only to toggle show to false, which hides the manager, its
			// windows and the FPS counter.
			ChangeAllWindowsStatus(default(InputEventData));
			afps.enabled = false;
			vrpd.SetActive(false);
		}

		private void InitSystem(IService service)
		{
			// A non-null service means the call came from OnServiceReady, so the handler detaches
			// itself to subscribe only once. The direct call passes null.
			if (service != null)
			{
				inputService.OnServiceReady -= InitSystem;
			}
			inputService.SubscribeButtonPressed(ChangeAllWindowsStatus, PauseButtonId);
		}

		private void OnDestroy()
		{
			if (inputService != null)
			{
				inputService.UnsubscribeButtonPressed(ChangeAllWindowsStatus, PauseButtonId);
			}
		}

		/// <summary>
		/// Windows are disabled rather than destroyed, so their state survives hiding. vrpd follows
		/// the toggle only while an XR device is present.
		/// </summary>
		private void ChangeAllWindowsStatus(InputEventData data)
		{
			show = !show;
			foreach (var window in showingWindows.Values)
			{
				if (window.enabled == show)
				{
					continue;
				}
				window.enabled = show;
			}
			enabled = show;
			afps.enabled = show;

			if (XRDevice.isPresent)
			{
				vrpd.SetActive(show);
			}
		}

		protected override void DoStart()
		{
			// Managers persist across loads through BaseWindow.Awake, so a manager whose Start
			// runs while another manager exists removes itself before loading a layout.
			if (FindObjectsOfType<PerformanceDebuggerManager>().Length > 1)
			{
				Destroy(gameObject);
				return;
			}

			// The height scales with the id count: 30 * 38 / 2 = 570. This runs before
			// BaseWindow.Start calls Open, so the window opens at that height.
			size.y = size.y * allIds.Count / 2;
			LoadLayout();
		}

		protected override void PrintWindow()
		{
			scroll = GUILayout.BeginScrollView(scroll);

			foreach (var category in allCategories)
			{
				// None only marks that no category is expanded. It has no id list, so
				// GetIdsForCategory would throw for it.
				if (category == WindowsID.Category.None) continue;
				PrintCategory(category);
			}

			GUILayout.EndScrollView();
		}

		private void PrintCategory(WindowsID.Category category)
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button(category.ToString()))
			{
				// Clicking the open category closes it, and clicking another opens that one
				// instead, so at most one category is expanded.
				currentOpenedCategory = currentOpenedCategory == category ? WindowsID.Category.None : category;
			}
			GUILayout.EndHorizontal();

			if (currentOpenedCategory == WindowsID.Category.None || currentOpenedCategory != category)
			{
				return;
			}

			var ids = WindowsID.GetIdsForCategory(category);
			foreach (var id in ids)
			{
				PrintButton(id);
			}
		}

		private void PrintButton(WindowsID.Id id)
		{
			GUILayout.BeginHorizontal(GUI.skin.box);
			if (GUILayout.Button(id.ToString()))
			{
				SwitchWindow(id);
			}
			GUILayout.EndHorizontal();
		}

		private void SwitchWindow(WindowsID.Id id)
		{
			if (!showingWindows.ContainsKey(id))
			{
				ShowWindow(id);
			}
			else
			{
				HideWindow(id);
			}
		}

		/// <summary>
		/// Adds the window type for the id as a component on a new child object. It is injected
		/// from a ScenePerformanceDebugger's container when one exists, otherwise from this
		/// manager's container. An id with no registered type makes GetTypeForId throw.
		/// </summary>
		private void ShowWindow(WindowsID.Id id)
		{
			var sceneDebugger = FindObjectOfType<ScenePerformanceDebugger>();
			var go = new GameObject(id.ToString());
			var win = (BaseWindow) go.AddComponent(WindowsID.GetTypeForId(id));
			if (sceneDebugger != null)
			{
				sceneDebugger.sceneContainer.Inject(win);
			}
			else
			{
				container?.Inject(win);
			}
			go.transform.parent = transform;
			// The enum value becomes the GUI window id, so each id gets its own window.
			win.windowIndex = (int) id;
			showingWindows[id] = win;
		}

		private void HideWindow(WindowsID.Id id)
		{
			// Destroy takes effect at the end of the frame, but the key is removed now, so the id
			// counts as closed immediately.
			Destroy(showingWindows[id].gameObject);
			showingWindows.Remove(id);
		}

		public void Save(WindowsID.Id id, string fileName)
		{
			if (!showingWindows.ContainsKey(id))
			{
				return;
			}
			showingWindows[id].DoSave(fileName);
		}

		public void SaveLayout()
		{
			// Each record is an int id, a Rect as four floats and a Color as four floats: 36
			// bytes, in the order LoadLayout reads them.
			FileWriterUtils.CreateFile("PQPerformanceLayout", "pdlt");
			foreach (var idWindow in showingWindows.Keys)
			{
				// The Save window is left out, so reloading a layout never reopens it.
				if (idWindow == WindowsID.Id.Save)
				{
					continue;
				}

				FileWriterUtils.Write((int)idWindow);
				FileWriterUtils.Write(showingWindows[idWindow].windowPosition);
				FileWriterUtils.Write(showingWindows[idWindow].currentColor);
			}
			FileWriterUtils.CloseFile();
		}

		public bool IsOpen(WindowsID.Id id)
		{
			return showingWindows.ContainsKey(id);
		}

		private void LoadLayout()
		{
			if (!FileReaderUtils.OpenFile("PQPerformanceLayout", "pdlt"))
			{
				return;
			}
			while (!FileReaderUtils.EndOfFile())
			{
				WindowsID.Id id = (WindowsID.Id) FileReaderUtils.ReadInt();
				// The saved rect is applied right away, but the new window's Start later resets
				// width and height to its open size. Only the saved x, y and colour survive.
				ShowWindow(id);
				showingWindows[id].windowPosition = FileReaderUtils.ReadRect();
				showingWindows[id].currentColor = FileReaderUtils.ReadColor();
			}
			FileReaderUtils.CloseFile();
		}

	}

}
