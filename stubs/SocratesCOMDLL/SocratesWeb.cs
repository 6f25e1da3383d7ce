// Stand-in for the Socrates LMS's web site, which can't be had here: a small HTTP server on this machine whose page
// offers the downloads of the newest telemetry (telemetry_<session>.smkt) and replay (replay_<session>.smkrz) in a
// folder, in the divs that the site's pages hold ("download-telemetry", "download-replay"), and which serves those files.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace SMKsocratesCOMDLL
{
    public sealed class SocratesWeb : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string url;
        private readonly string folder;

        /// <summary>Serves the site at the URL (e.g. "http://127.0.0.1:8087/") from the files of the folder.</summary>
        public SocratesWeb(string url, string folder)
        {
            this.url = url.EndsWith("/") ? url : url + "/";
            this.folder = folder;
            listener.Prefixes.Add(this.url);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
                {
                    return;
                }

                string name = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/'));
                string file = Path.Combine(folder, Path.GetFileName(name));
                byte[] body;
                if (name.Length == 0)
                {
                    context.Response.ContentType = "text/html";
                    body = Encoding.UTF8.GetBytes(Page());
                }
                else if (File.Exists(file))
                {
                    body = File.ReadAllBytes(file);
                }
                else
                {
                    context.Response.StatusCode = 404;
                    body = new byte[0];
                }

                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private string Page()
        {
            var page = new StringBuilder("<html><head><title>Socrates</title></head><body>");
            Download(page, "download-telemetry", "telemetry_*.smkt");
            Download(page, "download-replay", "replay_*.smkrz");
            return page.Append("</body></html>").ToString();
        }

        private void Download(StringBuilder page, string id, string pattern)
        {
            string newest = Directory.Exists(folder) ? Directory.GetFiles(folder, pattern).OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault() : null;
            if (newest != null)
            {
                page.Append("<div id=\"").Append(id).Append("\" class=\"download\">").Append(url).Append(Uri.EscapeDataString(Path.GetFileName(newest))).Append("</div>");
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
