// Stand-in for ZenFulcrum Embedded Browser's Browser: a web view component. Here there is no web engine: it
// fetches the page of the URL it loads over HTTP (its HTML, no scripts run), remembers the size, renders nothing (a
// blank texture of the asked size), and answers the one script that src evaluates, "document.body.outerHTML", with
// the page's body; any other script evaluates to an empty value.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser : MonoBehaviour
    {
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private Task<string> page = Task.FromResult(string.Empty);

        /// <summary>Called with the (blank) page texture after each resize.</summary>
        public event Action<Texture2D> afterResize;

        /// <summary>Gives the browser its mouse/keyboard input.</summary>
        public IBrowserUI UIHandler { get; set; }

        public string Url { get; private set; } = string.Empty;

        public Texture2D Texture { get; private set; }

        public void LoadURL(string url, bool force)
        {
            if (!force && Url == url) return;
            Url = url ?? string.Empty;
            page = Uri.TryCreate(Url, UriKind.Absolute, out var uri) ? Http.GetStringAsync(uri) : Task.FromResult(string.Empty);
        }

        public void Resize(int width, int height)
        {
            Texture = new Texture2D(Math.Max(1, width), Math.Max(1, height));
            afterResize?.Invoke(Texture);
        }

        public IPromise<JSONNode> EvalJS(string script, string scriptURL = "scripted command")
        {
            return Promise<JSONNode>.Resolved(new JSONNode(script == "document.body.outerHTML" ? Body() : string.Empty));
        }

        /// <summary>The body element of the page loaded (empty when the page could not be had).</summary>
        private string Body()
        {
            string html;
            try
            {
                html = page.Result;
            }
            catch (AggregateException)
            {
                return string.Empty;
            }

            int start = html.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
            int end = html.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);
            return start < 0 || end < start ? string.Empty : html.Substring(start, end - start + "</body>".Length);
        }
    }
}
