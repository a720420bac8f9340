/*
 * Contract for an MJPEG stream source: connection details, a settable source, error and data
 * callbacks, and frames handed back as byte arrays by DequeueFrame or PeekFrame.
 */
using UnityEngine;

namespace syvelin{namespace Video{
    public interface IMjpegStream {
        string  host                {get;}
        ushort  port                {get;}
        string  source              {get; set;}
        string  url                 {get;}
        string  user                {get;}
        string  password            {get;}
        MjpegStream.PtrOnErrorCallback  onErrorCallback{get;set;}
        MjpegStream.PtrOnDataCallback   onDataCallback {get;set;}


        byte[]  DequeueFrame();
        byte[]  PeekFrame();
        void    DeleteAllFrames();
        string  Dump();
    }
}   }
