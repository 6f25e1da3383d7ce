// The project's own namespaces that the user vehicle files import and whose types are not part of these sources.
namespace Assets.tellador.platform.VehicleDynamics.Scripts.User_Vehicle_Behaviours { }
namespace TellaDor.Gameplay.CCTV.CCTVSystem.Scripts { }
