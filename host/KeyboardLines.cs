using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    /// <summary>
    /// The player's keyboard and mouse: lines typed on (or piped to) the start's standard input press and release the keys
    /// and mouse buttons of UnityEngine.Input, which the Rewired keyboard and mouse read through their maps, and move the
    /// mouse. One line a step, at the end of a frame: "press KEY", "release KEY" (a KeyCode name: W, Space, LeftShift,
    /// Alpha1, F1..., Mouse0, Mouse1 and Mouse2 for the left, right and middle buttons), "mouse X Y" (the pointer's pixel on the screen),
    /// "file PATH" (the file chosen in the next file dialog), "wait N" (N frames pass before the next line is taken); empty lines and lines starting with '#' are skipped. The
    /// lines are read as they come, while the frames run: a piped file is read whole before the first frame, so its "wait"
    /// lines time it.
    /// </summary>
    public sealed class KeyboardLines : IDisposable
    {
        private readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        private int framesToWait;

        /// <summary>Starts reading key lines from the reader (the console's standard input).</summary>
        public KeyboardLines(TextReader reader)
        {
            new Thread(() => Read(reader)) { IsBackground = true, Name = "Keyboard" }.Start();
            Engine.FrameEnded += OnFrameEnded;
        }

        public void Dispose()
        {
            Engine.FrameEnded -= OnFrameEnded;
        }

        private void Read(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                lines.Enqueue(line);
            }
        }

        private void OnFrameEnded()
        {
            if (framesToWait > 0 && --framesToWait > 0)
            {
                return;
            }

            string line;
            while (framesToWait == 0 && lines.TryDequeue(out line))
            {
                Apply(line.Trim());
            }
        }

        private void Apply(string line)
        {
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return;
            }

            var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            KeyCode key;
            int frames;
            float x, y;
            if (words.Length == 2 && (words[0] == "press" || words[0] == "release") && Enum.TryParse(words[1], true, out key) && key != KeyCode.None &&
                !int.TryParse(words[1], out frames))
            {
                Input.SetKey(key, words[0] == "press");
            }
            else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out frames) && frames >= 0)
            {
                framesToWait = frames;
            }
            else if (words.Length == 3 && words[0] == "mouse" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) &&
                     float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                Input.mousePosition = new Vector3(x, y, 0f);
            }
            else if (words.Length >= 2 && words[0] == "file")
            {
                SFB.StandaloneFileBrowser.GivenFile = line.Substring(4).Trim();
            }
            else
            {
                Debug.LogWarning("Keyboard: [" + line + "] is not \"press KEY\", \"release KEY\", \"mouse X Y\", \"file PATH\" or \"wait FRAMES\"; it is ignored");
            }
        }
    }
}
