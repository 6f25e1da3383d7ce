/*
 * Declares a Zenject signal with no arguments for exit GUI control.
 */
using Zenject;

public class ExitGUIControlSignal : Signal<ExitGUIControlSignal> { }
