namespace UtilsExtensions.Common
{
    /// <summary>
    /// Common extension methods of the vehicle framework. The ones the sensors use (BiasedLerpRaw) come from
    /// EdyCommonTools; nothing else of this set is used by the code here.
    /// </summary>
    public static class CommonExtensions
    {
    }
}
