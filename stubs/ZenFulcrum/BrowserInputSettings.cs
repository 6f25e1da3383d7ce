// Stand-in for ZenFulcrum Embedded Browser's BrowserInputSettings: input tuning of a browser; src only
// creates it with the defaults.
namespace ZenFulcrum.EmbeddedBrowser
{
    public class BrowserInputSettings
    {
    }
}
