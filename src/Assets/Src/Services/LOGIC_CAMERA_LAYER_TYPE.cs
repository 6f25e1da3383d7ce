namespace TellaDor.Services
{
    public enum LOGIC_CAMERA_LAYER_TYPE
    {
        LAYER_ENVIRONMENT,
        LAYER_GLOBAL,
        EFFECTS
    }
}
