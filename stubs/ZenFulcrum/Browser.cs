// Stand-in for ZenFulcrum Embedded Browser's Browser: a web view component. Here there is no web engine:
// it remembers the URL and size, renders nothing (a blank texture of the asked size), and answers
// JavaScript evaluations with an empty result.
using System;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser : MonoBehaviour
    {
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
        }

        public void Resize(int width, int height)
        {
            Texture = new Texture2D(Math.Max(1, width), Math.Max(1, height));
            afterResize?.Invoke(Texture);
        }

        /// <summary>No page is ever loaded, so every script evaluates to an empty value.</summary>
        public IPromise<JSONNode> EvalJS(string script, string scriptURL = "scripted command")
        {
            return Promise<JSONNode>.Resolved(new JSONNode(string.Empty));
        }
    }
}
