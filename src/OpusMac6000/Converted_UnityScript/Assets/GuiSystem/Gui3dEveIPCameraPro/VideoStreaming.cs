/*
 * Wraps one MJPEG network stream and shares each decoded frame with a set of registered camera
 * controllers. The constructor creates the stream only for the Mjpg type. addItem registers a
 * controller, hooks its destroy event and starts the stream. Update is meant to run every frame:
 * it dequeues a frame, decodes it into a single shared texture and hands that texture to
 * controllers whose loader is still showing. Destroy stops the stream, frees the texture and
 * detaches the controllers, while Hide only stops the stream.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class VideoStreaming
{
    int numeberOfItems;

    syvelin.Video.MjpegStream _mjpeg;
    Texture2D texture;

    private List<syvelinIGui3dEveIPCameraProController> items;

    public VideoStreaming(StreamVideoType type, string url)
    {
        // Only Mjpg creates a stream; for any other type _mjpeg stays null, so addItem and Update
        // skip all stream work.
        switch (type)
        {
            case StreamVideoType.Mjpg:
                this._mjpeg = new syvelin.Video.MjpegStream();
                this._mjpeg.onErrorCallback += this.mjpeg_onError;
                this._mjpeg.source = url;
                break;
        }

        this.items = new List<syvelinIGui3dEveIPCameraProController>(0);
    }

    private void mjpeg_onError(syvelin.Video.IMjpegStream sender, object info)
    {
        Debug.Log("error: " + info);
    }

    public void addItem(syvelinIGui3dEveIPCameraProController item)
    {
        this.items.Add(item);
        this.numeberOfItems++;
        // When a controller is destroyed it is removed and the count drops; at zero the list is
        // replaced with a fresh empty one.
        item.onDestroyCamera += (syvelinIGui3dEveIPCameraProController sender)=>{

            this.items.Remove(sender);
            this.numeberOfItems--;
            if(this.numeberOfItems == 0)
                this.items = new List<syvelinIGui3dEveIPCameraProController>(0);

        };

        if (this._mjpeg != null)
        {
            // Start runs on every addItem call, not only for the first controller.
            this._mjpeg.Start();
        }
    }

    public Texture2D Texture
    {
        get
        {
            return this.texture;
        }
    }

    public syvelin.Video.MjpegStream Stream
    {
        get
        {
            return this._mjpeg;
        }
    }

    public void Update()
    {
        if (this._mjpeg != null)
        {
            byte[] bytes = this._mjpeg.DequeueFrame();

            if (bytes != null)
            {

                // The texture is created lazily at 1x1; Unity's LoadImage then resizes it to the
                // decoded JPEG's dimensions.
                if (this.texture == null)
                {
                    this.texture = new Texture2D(1, 1);
                }

                texture.LoadImage(bytes);

                foreach (syvelinIGui3dEveIPCameraProController item in this.items)
                {

                    if (!item.loaderIsHide)
                    {
                        // The texture is assigned only when the controller has none yet, so all
                        // controllers end up referencing this one texture object.
                        if (item.cameraTexture == null)
                        {
                            item.cameraTexture = this.texture;
                        }

                        item.Update();
                        item.HideLoader();
                    }

                }

                bytes = null;
               
            }
        }

    }

    public void Destroy()
    {
        this._mjpeg.Stop();
        this._mjpeg = null;
        GameObject.Destroy(this.texture);
        this.texture = null;
        // Handlers are cleared before the list is dropped, so a later camera destroy does not run
        // the lambda against a null list.
        foreach (syvelinIGui3dEveIPCameraProController item in this.items)
        {
            item.onDestroyCamera = null;
        }
        this.items.Clear();
        this.items = null;
    }


    public void Hide()
    {
        Debug.Log("hide");
        // If _mjpeg is already null, Stop throws a NullReferenceException, which is caught and
        // logged here instead of propagating.
        try
        {

            this._mjpeg.Stop();

        }
        catch (Exception ex)
        {
            Debug.Log("Hide err : " + ex.Message);
        }
    }
}
