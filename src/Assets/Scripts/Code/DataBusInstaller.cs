/*
 * Binds IDataBusService, using ReplayDataBusService in replay mode on a PI product model.
 * Otherwise it binds LiveDataBusService from the dataBusService prefab, which is also bound as
 * ISceneService.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

public class DataBusInstaller : SMKMonoInstaller
{
    public GameObject dataBusService;

    public override void InstallBindings()
    {
        if(Configuration.ProductModel.IsPI && SimMode.IsReplayMode())
        {
            Container.Bind<IDataBusService>().To<ReplayDataBusService>().AsSingle();
        }
        else
        {
            Container.Bind<IDataBusService>().To<LiveDataBusService>().FromPrefab(dataBusService).AsSingle();
            // In replay mode this installer binds no ISceneService.
            Container.Bind<ISceneService>().To<LiveDataBusService>().FromPrefab(dataBusService).AsSingle();
        }
    }
}
