using TellaDor.Services;
using UnityEngine;
using Zenject;

public class FakeMiningOperationInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<IDeformableMeshesOperationsService>().To<FakeDeformableMeshesOperationService>().AsSingle();
    }
}
