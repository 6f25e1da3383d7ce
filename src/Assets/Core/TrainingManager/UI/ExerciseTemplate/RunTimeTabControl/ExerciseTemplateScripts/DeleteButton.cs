/*
 * Requires a Button on the same GameObject: Awake adds HandleOnClick to its click event, and
 * OnDestroy clears the listeners again.
 */
using System;
using TellaDor;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    [Serializable]
    public class DeleteButton : MonoBehaviour
    {
        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(HandleOnClick);
        }

        public void HandleOnClick()
        {
            
        }
        
        void OnDestroy()
        {
            // RemoveAllListeners drops every runtime listener added to this button, not only
            // HandleOnClick.
            GetComponent<Button>().onClick.RemoveAllListeners();
        }
    }
}
