/*
 * Shows a camera picture inside a 3D GUI item. onAwake must run first: it wraps the host
 * GameObject in a black base item and stacks a text, an image button and a loader in front of it,
 * each 0.001 further along negative z. setImage swaps the texture and shows the loader while there
 * is no picture. Update, and the base item's screen and size callbacks, all lead to
 * update_presentation, which letterboxes the image into the base size and centres the loader.
 * Layer and transparency changes on the base item are copied to all three children.
 */
using UnityEngine;

public class syvelinGui3dEveIPCameraProController : syvelinIGui3dBaseController, syvelinIGui3dEveIPCameraProController
{
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    private syvelinIGui3dButtonProController _image;
    private syvelinIGui3dLoaderProController _loader;
    /// <summary>
    /// Set by ShowLoader and HideLoader; the public setter changes only this flag and leaves the
    /// loader's visibility as it is.
    /// </summary>
    private bool _loaderIsHide;
    /// <summary>
    /// z offset of the front-most child (the loader), -0.003 once onAwake has run.
    /// </summary>
    private float _zHeight;
    /// <summary>
    /// Raised by onDestroy with this controller as argument, before the text and base items are
    /// terminated.
    /// </summary>
    private syvelinGui3dEveIPCameraProControllerEvent _onDestroyCamera;

    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }
    public float zHeight
    {
        get { return _zHeight; }
    }
    public syvelinGui3dEveIPCameraProControllerEvent onDestroyCamera
    {
        get { return _onDestroyCamera; }
        set { _onDestroyCamera = value; }
    }
    public bool loaderIsHide
    {
        get { return _loaderIsHide; }
        set { _loaderIsHide = value; }
    }
    /// <summary>
    /// Reads and writes the image button's mesh texture directly; unlike setImage, it does not
    /// touch the loader.
    /// </summary>
    public Texture2D cameraTexture
    {
        get { return _image.item.mesh.texture; }
        set { _image.item.mesh.texture = value; }
    }

    /// <summary>
    /// A null texture means there is no picture yet, so the loader is shown; any other texture
    /// hides it.
    /// </summary>
    public void setImage(Texture2D texture)
    {
        cameraTexture = texture;
        if (texture == null)
        {
            ShowLoader();
        }
        else
        {
            HideLoader();
        }
    }
    public void ShowLoader()
    {
        _loaderIsHide = false;
        _loader.item.isActive = true;
    }
    public void HideLoader()
    {
        _loaderIsHide = true;
        _loader.item.isActive = false;
    }

    public void Update()
    {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject oObj = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = Color.black;

        // Each child goes 0.001 further along negative z than the one before: text at -0.001,
        // image at -0.002, loader at -0.003.
        Vector3 vOffset = new Vector3(0f, 0f, -0.001f);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = string.Empty;
        _textItem.anchor = TextAnchor.UpperLeft;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = vOffset;

        vOffset.z += -0.001f;
        _image = syvelin.Unity.Gui.System.CreateButton();
        _image.item.name = "_image";
        _image.text.text = string.Empty;
        _image.item.isInteractive = false;
        _image.item.transform.parent = oObj.transform;
        _image.item.transform.localPosition = vOffset;
        _image.item.mesh.texture = null;
        _image.item.mesh.color = Color.white;
        _image.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };

        vOffset.z += -0.001f;
        _loader = syvelin.Unity.Gui.System.CreateLoader();
        _loader.item.name = "_loader";
        _loader.item.transform.parent = oObj.transform;
        _loader.item.transform.localPosition = vOffset;
        _loader.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;

        // Stores the loader's z offset, the deepest one used in onAwake.
        _zHeight = vOffset.z;
    }

    /// <summary>
    /// The event is raised before Term, so handlers still see live text and base items.
    /// </summary>
    public void onDestroy()
    {
        if (_onDestroyCamera != null)
        {
            _onDestroyCamera(this);
        }
        _textItem.Term();
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    /// <summary>
    /// The previous layer is ignored; the three children simply copy the host's current layer.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _image.item.layer = _loader.item.layer = _textItem.gameObject.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        _image.item.transparency = _loader.item.transparency = _textItem.transparency = transparency;
    }

    /// <summary>
    /// The text fills the whole base size. The image is letterboxed into that size and centred on
    /// it. The loader is a square one row high, also centred. Each child keeps its own z.
    /// </summary>
    private void update_presentation()
    {
        Vector3 vSize = _baseItem.size;

        _textItem.containerSize = vSize;
        _textItem.Update();

        // With no texture the aspect ratio defaults to 1:1, so the empty image is fitted as a
        // square.
        Vector3 vImageSize = Vector3.one;
        Texture2D oImage = _image.item.mesh.texture;
        if (oImage != null)
        {
            vImageSize.x = oImage.width;
            vImageSize.y = oImage.height;
        }
        _image.item.size = syvelinMathUtility.LetterBox(vSize, vImageSize);
        // Centres the image. y is negated so the image moves down from the parent's origin. For
        // example, a base of 4x3 and an image of 4x2.25 give an offset of (0, -0.375).
        _image.item.transform.localPosition = new Vector3((vSize.x - _image.item.size.x) * 0.5f, (vSize.y - _image.item.size.y) * -0.5f, _image.item.transform.localPosition.z);

        // Takes the loader's side from one row height, whatever the size of the base item.
        float loaderSize = msUtility.CalculateHeightRow(0f);
        _loader.item.size = new Vector3(loaderSize, loaderSize, 0f);
        _loader.item.transform.localPosition = new Vector3((vSize.x - loaderSize) * 0.5f, (vSize.y - loaderSize) * -0.5f, _loader.item.transform.localPosition.z);
        _loader.Update();
    }
}
