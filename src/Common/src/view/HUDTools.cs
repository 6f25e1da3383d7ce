using System;
using UnityEngine;

namespace TellaDor.HUD
{
	/// <summary>
	/// GameObject helpers. Play mode and edit mode need different destroy calls.
	/// </summary>
	public static class HUDTools
	{
		public static GameObject AddChild(GameObject parent) 
		{
			return AddChild(parent, true);
		}
		
		/// <summary>
		/// undo is not read here. With a null parent the new object stays at the scene root with
		/// Unity's default transform.
		/// </summary>
		public static GameObject AddChild(GameObject parent, bool undo) 
		{
			GameObject go = new GameObject();
			
			if (parent != null)
			{
				Transform t			= go.transform;
				// Passing false keeps world values from being converted. The local transform is
				// then reset and the parent's layer copied, so the child appears at the parent's
				// origin and is culled with it.
				t.SetParent(parent.transform, false);
				t.localPosition		= Vector3.zero;
				t.localRotation		= Quaternion.identity;
				t.localScale		= Vector3.one;
				go.layer			= parent.layer;
			}
			return go;
		}
		
		/// <summary>
		/// The prefab root's own position, rotation and scale are overwritten by the reset below.
		/// Only the layer of the root is copied, not the layer of its children.
		/// </summary>
		public static GameObject AddChild(GameObject parent, GameObject prefab) 
		{
			GameObject go = GameObject.Instantiate(prefab);
			
			if (go != null && parent != null)
			{
				Transform t 		= go.transform;
				t.SetParent(parent.transform, false);
				t.localPosition		= Vector3.zero;
				t.localRotation		= Quaternion.identity;
				t.localScale		= Vector3.one;
				
				go.layer		= parent.layer;
			}
			return go;
		}

		
		/// <summary>
		/// Helper function that determines if a behaviour is enabled and active in the hierarchy.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		[System.Diagnostics.DebuggerHidden]
		public static bool GetActive (Behaviour mb)
		{
			// Unity's bool conversion treats destroyed objects as false, as well as null
			// references.
			return mb && mb.enabled && mb.gameObject.activeInHierarchy;
		}
		
		/// <summary>
		/// Helper function that determines if an object is active in the hierarchy.
		/// </summary>
		[System.Diagnostics.DebuggerHidden]
		[System.Diagnostics.DebuggerStepThrough]
		static public bool GetActive (GameObject go)
		{
			return go && go.activeInHierarchy;
		}

		//	ACTIVATE
		/// <summary>
		/// Sets the GameObject's own active state.
		/// </summary>
		[System.Diagnostics.DebuggerHidden]
		[System.Diagnostics.DebuggerStepThrough]
		static public void SetActiveSelf (GameObject go, bool state)
		{
			// go must not be null; unlike SetActive below there is no check.
			go.SetActive(state);
		}

		/// <summary>
		/// Destroys the object, or the GameObject it belongs to.
		/// </summary>
		public static void Destroy(UnityEngine.Object obj)
		{
			// Unity's bool conversion, so an object that is already destroyed is skipped.
			if (obj)
			{
				// A Transform cannot be destroyed on its own, so its whole GameObject goes.
				if (obj is Transform)
				{
					Transform t = obj as Transform;
					var go = t.gameObject;
					
					if (Application.isPlaying)
					{
						// Destroy only takes effect at the end of the frame. Detaching first
						// removes the object from the parent's children at once.
						t.SetParent(null, false);
						GameObject.Destroy(go);
					} else {
						GameObject.DestroyImmediate(go);
					}
				}
				else if (obj is GameObject)
				{
					GameObject go = obj as GameObject;
					var t = go.transform;
					
					if (Application.isPlaying)
					{
						t.SetParent(null, false);
						GameObject.Destroy(go);
					} else {
						
						GameObject.DestroyImmediate(go);
					}
				}
				else
				{
					// Components and assets are destroyed alone. DestroyImmediate is used outside
					// play mode, where Destroy is not permitted.
					if (Application.isPlaying) GameObject.Destroy(obj);
					else GameObject.DestroyImmediate(obj);
				}
			}
		}

		public static void DestroyChildren(Transform t)
		{
			bool play = Application.isPlaying;
			// Always takes child 0. Each pass must remove that child from the list, or the loop
			// never ends. In play mode the SetParent(null) does this, because Destroy is deferred.
			while (t.childCount != 0)
			{
				Transform child = t.GetChild(0);

				if (play)
				{
					child.SetParent(null, false);
					GameObject.Destroy(child.gameObject);
				}
				else
				{
					GameObject.DestroyImmediate(child.gameObject);
				}
			}
		}

		public static void DestroyImmediate(UnityEngine.Object obj)
		{
			if(obj != null)
			{
				// This branches on isEditor, not isPlaying, so in editor play mode the object is
				// also destroyed immediately.
				if(Application.isEditor)
				{
					GameObject.DestroyImmediate(obj);
				}
				else
				{
					GameObject.Destroy(obj);
				}
			}
		}


	//	ACTIVATE
		/// <summary>
		/// Deactivates the GameObject.
		/// </summary>
		
		static void Deactivate (Transform t) { SetActiveSelf(t.gameObject, false); }
		
		/// <summary>
		/// Activates or deactivates the GameObject, activating its children as well when none of them is active.
		/// </summary>
		
		static public void SetActive (GameObject go, bool state) { SetActive(go, state, true); }


		/// <summary>
		/// Null or destroyed objects are ignored. Deactivation touches only go itself; the children
		/// keep their own activeSelf.
		/// </summary>
		public static void SetActive (GameObject go, bool state, bool compatibilityMode) {
			if(go) {
				if (state) {
					Activate(go.transform, compatibilityMode);
				} else {
					Deactivate(go.transform);
				}
			}
		}
		
		/// <summary>
		/// Activates the GameObject.
		/// </summary>
		
		static void Activate (Transform t) { Activate(t, false); }
		
		/// <summary>
		/// Activates the GameObject and, in compatibility mode, its children when none of them is active.
		/// </summary>
		
		static void Activate (Transform t, bool compatibilityMode)
		{
			// Example: a parent whose three children are all inactive activates all three and
			// recurses into each. If any one child is active, no child is changed.
			SetActiveSelf(t.gameObject, true);
			
			if (compatibilityMode)
			{
				int i = 0;
				for (int c = t.childCount; i < c; ++i)
				{
					// If any child is active itself, then we're done
					if (t.GetChild(i).gameObject.activeSelf) return;
				}

				// All children are inactive, so enable them as well.
				
				i = 0;
				for (int b = t.childCount; i < b; ++i)
					Activate(t.GetChild(i), true);
			}
		}
	}
}
