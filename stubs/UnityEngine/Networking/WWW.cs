// Stand-in for Unity's legacy WWW: fetches a URL's bytes. file:// paths are read from disk at once; http(s) URLs are
// fetched in the background with HttpClient. A coroutine yields on it until it is done; error is null on success.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        byte[] data = new byte[0];
        Texture2D tex;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                    isDone = true;
                }
                else
                {
                    task = Task.Run(async () =>
                    {
                        try { data = await client.GetByteArrayAsync(uri).ConfigureAwait(false); }
                        catch (Exception e) { error = e.Message; }
                        finally { isDone = true; }
                    });
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                isDone = true;
            }
        }

        public string url { get; }
        volatile bool done;

        public bool isDone { get => done; private set => done = value; }
        public string error { get; private set; }
        public float progress => isDone ? 1f : 0f;
        public byte[] bytes => data;
        public string text => System.Text.Encoding.UTF8.GetString(data);
        public override bool keepWaiting => !isDone;

        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(data);
                }

                return tex;
            }
        }

        public void Dispose()
        {
        }
    }
}
