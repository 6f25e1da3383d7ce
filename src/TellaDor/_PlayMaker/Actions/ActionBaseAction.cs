/*
 * Declares an abstract PlayMaker state action base whose subclasses must implement a
 * dependency-resolution hook.
 */
using DG.Tweening;
using HutongGames.PlayMaker;
using TellaDor.Configuration;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class SMKBaseFsmStateAction : FsmStateAction
    {
        public abstract void ResolveDependencies();
    }
}
