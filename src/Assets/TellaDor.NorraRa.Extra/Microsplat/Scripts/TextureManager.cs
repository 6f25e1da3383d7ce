/*
 * Saves, loads and transfers deformation maps of deformable surfaces as raw float files in the
 * streaming-assets DeformableSurfaces folder, each holding a 32-bit pixel count and then one float
 * per pixel, red channel only. SaveTexture records names in LoadedTexturesFiles; SendNetTextures
 * streams those files to a client in chunks, and ReadNetTexture rebuilds them on the receiver and
 * raises OnFilesInPI. Finalize deletes the whole folder.
 */
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering;

public class TextureManager
{
    public delegate void FilesInPI(string file);

    private ICoroutineService   _coroutineService;

    /// <summary>
    /// Bare surface names, used both to build paths and, in SendNetTexture, to get the numeric id
    /// from the digits in the name.
    /// </summary>
    private List<string> _loadedTexturesFiles = new List<string>();

    /// <summary>
    /// Floats read or written before yielding a frame in the coroutine versions.
    /// </summary>
    public int writtingBufferSize = 512;
    /// <summary>
    /// Floats per network message: a 512×512 map (262144 floats) goes out in 17 messages, the last
    /// carrying 6144.
    /// </summary>
    public int writtingBufferSizeNet = 16000;

    private string _folder = "/DeformableSurfaces/";
    private string _scenary;

    /// <summary>
    /// Network chunks received so far, keyed by surface id, until a texture reaches its announced
    /// length.
    /// </summary>
    private Dictionary<int, List<float>> texturesDictionary = new Dictionary<int, List<float>>();

    public event FilesInPI OnFilesInPI;

    public TextureManager(ICoroutineService coroutineService, string scenary)
    {
        _coroutineService = coroutineService;
        _scenary =  scenary;
        // Creates the folder up front so later File.Open calls with FileMode.Create have a
        // directory to write into.
        if (!Directory.Exists(GetPath("")))
        {
            Directory.CreateDirectory(GetPath(""));
        }
    }

    public List<string> LoadedTexturesFiles
    {
        get { return _loadedTexturesFiles; }
    }

    private string GetPath(string filename)
    {
        return UnityEngine.Application.streamingAssetsPath + _folder + filename;
    }

    /// <summary>
    /// Overwrites the file named after the surface with its current map, then records the name once
    /// so it is sent to clients and removed by RemoveFiles.
    /// </summary>
    public void SaveTexture(DeformableSurface deformableSurface)
    {
        var filename = GetPath(deformableSurface.name);
        var format = deformableSurface.Data.MapsQuality;
        StoreTexture(filename, deformableSurface.DeformRt, format);
        if (!_loadedTexturesFiles.Contains(deformableSurface.name))
        {
            _loadedTexturesFiles.Add(deformableSurface.name);
        }
    }

    public void LoadTexture(DeformableSurface deformableSurface)
    {
        var filename = GetPath(deformableSurface.name);
        var format = deformableSurface.Data.MapsQuality;
        LoadTexture(filename, deformableSurface.DeformRt, format);
    }

    /// <summary>
    /// Coroutine form of StoreTexture that spreads the copy, the GPU readback and the file write
    /// over several frames, yielding every writtingBufferSize floats.
    /// </summary>
    IEnumerator<float> StoreBinaryTexture(string path, RenderTexture _rt, TextureFormat format)
    {
        float time = UnityEngine.Time.deltaTime;

        var rt = new RenderTexture(_rt.width, _rt.height,0,RenderTextureFormat.Default);
        Graphics.Blit(_rt, rt);

        yield return CoroutineUtils.WaitForTheNextFrame();

        Texture2D tex;
        Color[] pixels;
        {
            tex = new Texture2D(rt.width, rt.height, TextureFormat.RGBAFloat, false);
            yield return CoroutineUtils.WaitForTheNextFrame();

            // ReadPixels reads from the active render texture, so rt must be active here and is
            // cleared afterwards.
            RenderTexture.active = rt;
            tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
            tex.Apply();
            RenderTexture.active = null;

            yield return CoroutineUtils.WaitForTheNextFrame();

            pixels = tex.GetPixels();
            UnityEngine.Object.Destroy(tex);
        }

        yield return CoroutineUtils.WaitForTheNextFrame();

        using (BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.Create)))
        {
            // Header is the pixel count as a 32-bit int; a 512×512 map gives a file of 4 + 262144
            // × 4 bytes.
            writer.Write(pixels.Length);
            int counter = 0;
            foreach (Color c in pixels)
            {

                writer.Write(c.r);
                if (++counter >= writtingBufferSize)
                {
                    counter = 0;
                    yield return CoroutineUtils.WaitForTheNextFrame();

                }
            }
            writer.Close();
        }
        Debug.Log("Stored time " + path + (UnityEngine.Time.realtimeSinceStartup - time));
        DestroyRenderTexture(rt);
    }

    /// Load binary floats for upper detail microsplat deformable surfaces to compute synthetic mask on render stage
    IEnumerator<float> LoadBinaryTexture(string filename, RenderTexture rt, TextureFormat format)
    {
        float time = (0);
        // Reads back the layout written by the store methods, yielding every writtingBufferSize
        // floats; green, blue and alpha stay zero.
        Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.RGBAFloat, false);
        if (File.Exists(filename))
        {
            using (BinaryReader reader = new BinaryReader(File.Open(filename, FileMode.Open)))
            {
                int pixelsCount = reader.ReadInt32();
                // The size comes from the file header and must equal the texture's width × height
                // for SetPixels to accept it.
                Color[] pixels = new Color[pixelsCount];
                int counter = 0;
                for (int i = 0; i < pixelsCount; ++i)
                {
                    pixels[i].r = reader.ReadSingle();
                    if (++counter >= writtingBufferSize)
                    {
                        counter = 0;
                        yield return CoroutineUtils.WaitForTheNextFrame();
                    }
                }

                yield return CoroutineUtils.WaitForTheNextFrame();

                tex.SetPixels(pixels);

                yield return CoroutineUtils.WaitForTheNextFrame();

                tex.Apply();

            }
        }

        Debug.Log("Loaded " + filename + " time " + (UnityEngine.Time.realtimeSinceStartup - time));
        Graphics.CopyTexture(tex, rt);
        UnityEngine.Object.Destroy(tex);
    }

    /// <summary>
    /// Synchronous save: copies the render texture, reads it to the CPU as RGBA floats and writes
    /// the header and red channel in one go.
    /// </summary>
    void StoreTexture(string path, RenderTexture _rt, TextureFormat format)
    {
        var rt = new RenderTexture(_rt.width, _rt.height, 0, RenderTextureFormat.Default);
        Graphics.Blit(_rt, rt);

        float time = UnityEngine.Time.deltaTime;
        Texture2D tex;
        Color[] pixels;
        {
            tex = new Texture2D(rt.width, rt.height, TextureFormat.RGBAFloat, false);
            RenderTexture.active = rt;
            tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
            tex.Apply();
            RenderTexture.active = null;

            pixels = tex.GetPixels();
            UnityEngine.Object.Destroy(tex);
        }

        using (BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.Create)))
        {
            writer.Write(pixels.Length);
            foreach (Color c in pixels)
            {
                writer.Write(c.r);
            }
            writer.Close();
        }

        Debug.Log("Stored time " + path + (UnityEngine.Time.realtimeSinceStartup - time));
        DestroyRenderTexture(rt);
    }

    /// Load binary floats for upper detail microsplat deformable surfaces to compute synthetic mask on render stage
    void LoadTexture(string filename, RenderTexture rt, TextureFormat format)
    {
        float time = (0);
        Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.RGBAFloat, false);
        if (File.Exists(filename))
        {
            using (BinaryReader reader = new BinaryReader(File.Open(filename, FileMode.Open)))
            {
                int pixelsCount = reader.ReadInt32();
                Color[] pixels = new Color[pixelsCount];
                for (int i = 0; i < pixelsCount; ++i)
                {
                    pixels[i].r = reader.ReadSingle();
                }
                tex.SetPixels(pixels);
                tex.Apply();

            }
        }

        // If the file is missing, tex is blitted unfilled, so rt is still overwritten.
        Graphics.Blit(tex, rt);
        Debug.Log("Loaded " + filename + " time " + (UnityEngine.Time.realtimeSinceStartup - time));

        UnityEngine.Object.Destroy(tex);
        tex = null;
    }

    public void SendNetTextures(INetworkMessageService _netMessage, NetworkMessage netMsg)
    {
        _coroutineService.StartCoroutine(this, SendNetTexture(_netMessage, netMsg));
    }


    /// <summary>
    /// For each recorded file, reads the floats and sends them to the requesting connection in
    /// chunks, each message carrying the surface id, the total count and the chunk, then waits half
    /// a second. Files missing on disk are skipped.
    /// </summary>
    private IEnumerator<float> SendNetTexture(INetworkMessageService _netMessage, NetworkMessage netMsg)
    {
        for (int i = 0; i < LoadedTexturesFiles.Count; ++i)
        {
            string filename = GetPath(LoadedTexturesFiles[i]);
            // Only the digits of the name are kept, so "city_ds_12(Clone)" gives 12, digits in the
            // scenario name are joined in, and a name without digits makes int.Parse throw.
            int id = GetIndex(LoadedTexturesFiles[i]);

            if (File.Exists(filename))
            {
                using (BinaryReader reader = new BinaryReader(File.Open(filename, FileMode.Open)))
                {
                    int pixelsCount = reader.ReadInt32();
                    List<float> pixels = new List<float>();
                    int counter = 0;

                    for (int j = 0; j < pixelsCount; ++j)
                    {
                        pixels.Add(reader.ReadSingle());
                        // Sends when the chunk is full or at the last float, so a final partial
                        // chunk still goes out.
                        if (++counter >= writtingBufferSizeNet || j >= pixelsCount - 1)
                        {
                            _netMessage.ServerSendMessageToClient(netMsg.conn, NetMessageType.DEFORMABLEMESH_INITIALSTATUS, new DefSurfInitialStatusMessage(id, pixelsCount, pixels.Count, pixels.ToArray()));
                            counter = 0;
                            pixels.Clear();
                            yield return CoroutineUtils.WaitForSeconds(0.5f);
                        }
                    }
                }
            }
        }
    }

    private int GetIndex(string filename)
    {
        int id = int.Parse(Regex.Replace(filename, "[^0-9]", ""));
        return id;
    }

    /// <summary>
    /// Appends a received chunk to the buffer for its id; once the buffer holds at least the
    /// announced pixel count, writes it as a file in the store methods' layout, drops the buffer,
    /// records the name and raises OnFilesInPI.
    /// </summary>
    public void ReadNetTexture(DefSurfInitialStatusMessage message)
    {
        List<float> texture;
        if (texturesDictionary.TryGetValue(message.id, out texture))
        {
            texture.AddRange(message.texture);
        }
        else
        {
            texturesDictionary.Add(message.id, message.texture.ToList());
            texture = texturesDictionary[message.id];                
        }

        // Chunks carry no offset, so they must arrive in order.
        if (texture.Count < message.pixelsLength) return;

        // For example scenario City and id 3 give city_ds_3(Clone), stored without any extension.
        var filename = GetFilename(message.id);
        using (BinaryWriter writer = new BinaryWriter(File.Open(GetPath(filename), FileMode.Create)))
        {
            writer.Write(texture.Count);
            foreach (float c in texture)
            {
                writer.Write(c);
            }
            writer.Close();
        }

        texturesDictionary.Remove(message.id);
        if (!_loadedTexturesFiles.Contains(filename))
        {
            _loadedTexturesFiles.Add(filename);
        }
        if(ObjectUtil.IsNotNull(OnFilesInPI)) OnFilesInPI(filename);
    }

    private string GetFilename(int id)
    {
        return _scenary.ToLower() + "_ds_" + id + "(Clone)";
    }

    /// <summary>
    /// Deletes the folder with its contents and nulls the name list, so methods using the list must
    /// not be called afterwards.
    /// </summary>
    public void Finalize()
    {
        string filepath = GetPath("");
        if (Directory.Exists(filepath))
        {
            Directory.Delete(filepath, true);                
        }

        _loadedTexturesFiles.Clear();
        _loadedTexturesFiles = null;
    }

    /// <summary>
    /// Deletes only the recorded files and keeps the folder and the manager usable.
    /// </summary>
    public void RemoveFiles()
    {
        string filepath = GetPath("");
        foreach (var t in _loadedTexturesFiles)
        {
            File.Delete(filepath + "/" + t);
        }

        _loadedTexturesFiles.Clear();
    }

    private void DestroyRenderTexture(RenderTexture rt)
    {
        rt.DiscardContents();
        rt.Release();
        rt = null;
    }
}
