/*
 * Declares a Zenject signal that carries one string argument.
 */
using Zenject;

public class ErrorGUIControlSignal : Signal<ErrorGUIControlSignal, string> { }
