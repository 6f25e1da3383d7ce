/*
 * Base class for Zenject-driven input proxies: Initialize forwards to Init, each tick runs the
 * subclass Tick only while IsReady returns true, and CheckInputAndDo runs an action on the frame a
 * button is pressed.
 */
using TellaDor.Services;
using System;
using Zenject;

public abstract class BasicPIInputProxy : ITickable, IInitializable
    {
        [Inject]
        private IInputService inputService;

        public void Initialize()
        {
            Init();
        }

        void ITickable.Tick()
        {
            if (IsReady())
            {
                Tick();
            }    
        }

        protected abstract void Init();

        protected abstract bool IsReady();

        protected abstract void Tick();

        protected void CheckInputAndDo(int actionId, Action actionToDo)
        {
            if (!inputService.GetButtonDown(actionId))
                return;

            actionToDo();
        }
    }
