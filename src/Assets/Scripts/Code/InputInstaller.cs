using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// Binds the input: Rewired's input service decorated by the input filters (each filter gets the one inside it as
/// "DecoratedInputService"; the outermost is the IInputService that the code reads), the map service, the custom
/// controllers that feed Rewired (on-screen, network, code and the cockpit board) and the head tracking.
/// A simulator's keyboard and board give momentary buttons: FlankFilter latches the switches (lights, key, aids,
/// machinery modes), InvertFilter turns the aids that latch on by default (ABS, ASR) and ESP into "active" reads,
/// AxisFlankFilter and DialFilter build the machinery's rpm handler and hand accelerator up. The instructor station
/// (PI) reads through PIFilter and sends the actions pressed on it to the simulators.
/// </summary>
public class InputInstaller : Installer<GameObject, InputInstaller>
{
    private const string Decorated = "DecoratedInputService";

    [Inject]
    private IConfiguration configuration;

    [Inject]
    private GameObject globalServices;

    public override void InstallBindings()
    {
        if (configuration.ProductModel.IsPI)
        {
            Container.Bind<IInputService>().WithId(Decorated).To<RewiredInputSystem>().FromNewComponentOn(globalServices).AsSingle().WhenInjectedInto<PIFilter>();
            Container.BindInterfacesTo<PIFilter>().AsSingle();
            Container.BindInterfacesTo<PIEventInputProxy>().AsSingle();
        }
        else
        {
            Container.Bind<IInputService>().WithId(Decorated).To<RewiredInputSystem>().FromNewComponentOn(globalServices).AsSingle().WhenInjectedInto<DialFilter>();
            Container.Bind<IInputService>().WithId(Decorated).To<DialFilter>().AsSingle().WhenInjectedInto<AxisFlankFilter>();
            Container.Bind<IInputService>().WithId(Decorated).To<AxisFlankFilter>().AsSingle().WhenInjectedInto<FlankFilter>();
            Container.Bind<IInputService>().WithId(Decorated).To<FlankFilter>().AsSingle().WhenInjectedInto<InvertFilter>();
            Container.BindInterfacesTo<InvertFilter>().AsSingle();
        }

        Container.BindInterfacesTo<RewiredInputMapService>().AsSingle();
        Container.BindInterfacesAndSelfTo<OnGUIControllerForRewired>().AsSingle();
        Container.BindInterfacesAndSelfTo<NetControllerForRewired>().AsSingle();
        Container.BindInterfacesAndSelfTo<FalseEventsControllerForRewired>().AsSingle();
        Container.BindInterfacesTo<SimesTruckBabelControllerForRewired>().AsSingle();
        Container.BindInterfacesTo<FakeHeadTrackingService>().AsSingle();
    }
}
