using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Media Source manager in order to share the streaming and reduce the number of connections to the server.
/// </summary>
public class MediaStreamManager : MonoBehaviour
{

    /// <summary>
    /// One stream per URL, shared by every item that asks for that URL. It is static, so all
    /// callers see the same registry.
    /// </summary>
    private static Dictionary<string, VideoStreaming> streaming = new Dictionary<string, VideoStreaming>();

    /// <summary>
    /// Gets the texture and share the streaming among its items.
    /// </summary>
    /// <returns>The texture.</returns>
    /// <param name="url">URL of the source to get the streaming.</param>
    /// <param name="item">Item controller to add to the shared connection.</param>
    public static Texture2D GetTexture(string url, syvelinIGui3dEveIPCameraProController item)
    {
        // OnDestroy leaves this null, so the first call after it starts a fresh registry.
        if (streaming == null)
            streaming = new Dictionary<string, VideoStreaming>();

        VideoStreaming mediaStreamer;
        // A known URL only gains another item; no second stream is opened.
        if (streaming.TryGetValue(url, out mediaStreamer))
        {
            mediaStreamer.addItem(item);
            return mediaStreamer.Texture;

        }
        // New streams are always created as Mjepeg.
        mediaStreamer = new VideoStreaming(StreamVideoType.Mjepeg, url);
        streaming.Add(url, mediaStreamer);
        mediaStreamer.addItem(item);
        return mediaStreamer.Texture;
    }



    // Update is called once per frame
    void Update()
    {
        if (streaming == null)
            streaming = new Dictionary<string, VideoStreaming>();

        // Iterate a copy so a change to the dictionary during a call cannot break the enumeration.
        VideoStreaming[] dictList = new VideoStreaming[streaming.Values.Count];
        streaming.Values.CopyTo(dictList, 0);
        foreach (VideoStreaming v in dictList)
        {
            v.Update();
        }

    }

    /// <summary>
    /// Executed when hiding all the items in order to hide/pause the streaming.
    /// </summary>
    public static void OnHideRow()
    {
        if (streaming == null)
            return;

        VideoStreaming[] dictList = new VideoStreaming[streaming.Values.Count];
        streaming.Values.CopyTo(dictList, 0);
        foreach (VideoStreaming v in dictList)
        {
            v.Hide();
        }
    }

    public static void Clean()
    {
        OnDestroy();
    }

    static void OnDestroy()
    {
        if (streaming == null)
            return;

        VideoStreaming[] dictList = new VideoStreaming[streaming.Values.Count];
        streaming.Values.CopyTo(dictList, 0);
        foreach (VideoStreaming v in dictList)
        {
            v.Destroy();
        }
        streaming.Clear();
        // Set to null rather than left empty; GetTexture and Update recreate it on next use.
        streaming = null;
    }
}
