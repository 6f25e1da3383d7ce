/*
 * Abstract FSM action base that supplies subclasses with the configuration through property
 * injection.
 */
using HutongGames.PlayMaker;
using TellaDor.Configuration;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class BaseConfigurationAction : FsmStateAction
    {
        // ReSharper disable once MemberCanBePrivate.Global
        [Inject]
        protected IConfiguration Configuration { get; set; }
    }
}
