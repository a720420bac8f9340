/*
 * Builds and holds an in-memory scene graph for one user of a project. Parse loads the project
 * JSON from the storage layer and picks the user by name. It turns each referenced component
 * description into a typed node derived from Base and links those nodes under MainBar and TabBar
 * containers in the Tree exposed as root, then loads the bytes of every registered image. The raw
 * JSON, the icon-pan table and the linked-component cache live in private fields only while Parse
 * runs, because destroy_parse_source_data empties them once the tree is built. Every created node
 * is filed in Scene.components by reference and in Scene.componentsTags by lowercase tag.
 * SetValue(IFrame) applies incoming values with EChanger.Eve; typed SetValue overloads change
 * values locally, mark the node as waiting and report EChanger.Model.
 */
using System;
using System.Collections.Generic;

namespace syvelin.Eden
{
    /// <summary>
    /// Owns m_root and m_scene. The constructor leaves m_scene null, so scene returns null until
    /// Parse or Destroy has run init_members at least once.
    /// </summary>
    public class SceneGraph
    {
        /// <summary>
        /// Kind tag returned by the eType override of every node class in this file, with exactly
        /// one member per node class. parse_component yields Unknown for type strings it does not
        /// recognise, so code that switches on eType should keep a default branch for it.
        /// </summary>
        public enum EType
        {
            Unknown,
            Scene,
            Base,
            MainBar,
            TabBar,
            Image,
            Browser,

            Switch,
            Pulse,
            Lock,
            Shutter,
            Slider,
            Tuner,
            Thermostat,
            TimedThermostat,
            Combo,
            Label,
            Info,
            InfoColor,
            InfoText,
            DatePicker,
            IPCamera,
            RGBLight,
            ColorPreset,
            RemoteScenario,

            Chart,
            Scenario,
            Seeker,
            BarGraph,
            Time,
            WeekTimer,
            WeekTimerCalendar,
            WidgetDimmer,
            WidgetThermostat,

            Shell,
            RemoteControl,
            KeyPad,
            NavigationPad,
            MultimediaDevice,
            ListView
        }

        /// <summary>
        /// Passed to onValueChangeCallback to say where a change came from. Eve is used when
        /// SetValue(IFrame) applied an incoming frame; Model is used when a typed SetValue overload
        /// changed the node locally.
        /// </summary>
        public enum EChanger
        {
            Eve,
            Model
        }

        /// <summary>
        /// Integer pixel width and height. Icon.size and Icon.canvasSize read from JSON "size" and
        /// "setSize" use it, and Init zeroes both so an existing instance can be reset in place.
        /// </summary>
        public class SizePx
        {
            public SizePx()
            {
            }

            public int w;
            public int h;

            public void Init()
            {
                w = h = 0;
            }
        }

        /// <summary>
        /// Integer pixel coordinate. TextureTransform also uses this type for pixelSize, where x
        /// and y hold a width and a height rather than a position.
        /// </summary>
        public class PositionPx
        {
            public PositionPx()
            {
            }

            public int x;
            public int y;

            public void Init()
            {
                x = y = 0;
            }
        }

        /// <summary>
        /// RGBA colour with one byte per channel. Init sets all four to 0, so a reset colour is
        /// fully transparent black until a parser sets a to 255, as the icon, tab and info-colour
        /// parsers do.
        /// </summary>
        public class ColorByte
        {
            public ColorByte()
            {
            }

            public byte r;
            public byte g;
            public byte b;
            public byte a;

            public void Init()
            {
                a = r = g = b = 0;
            }
        }

        /// <summary>
        /// Float width and height pair. Base.scaleSize keeps the scaleFactorWidth and
        /// scaleFactorHeight values of a map-layout UI entry in it.
        /// </summary>
        public class SizeUnit
        {
            public SizeUnit()
            {
            }

            public float w;
            public float h;

            public void Init()
            {
                w = h = 0f;
            }
        }

        /// <summary>
        /// Result of Icon.ComputeTextureTransform. size and offset are fractions of the icon pan's
        /// canvas, and pixelPosition and pixelSize hold the same rectangle again in whole pixels.
        /// </summary>
        public class TextureTransform
        {
            public TextureTransform()
            {
            }

            /// <summary>
            /// Index 0 is horizontal and 1 vertical. The arrays are allocated once per instance and
            /// then overwritten in place by Init and ComputeTextureTransform, so references to them
            /// stay current.
            /// </summary>
            public float[] size = new float[2];
            public float[] offset = new float[2];
            public PositionPx pixelPosition = new PositionPx();
            public PositionPx pixelSize = new PositionPx();

            public void Init()
            {
                size[0] = size[1] = offset[0] = offset[1] = 0f;
                pixelPosition.Init();
                pixelSize.Init();
            }
        }

        /// <summary>
        /// One image resource. id is the key used in Scene.images, path and pathSelected are the
        /// file names handed to the storage loader, and data and dataSelected receive the loaded
        /// bytes in load_images_from_db. Only icon pans set pathSelected; the other images leave it
        /// empty, and then dataSelected stays null.
        /// </summary>
        public class SourceImage
        {
            public SourceImage()
            {
            }

            public string id = string.Empty;
            public string path = string.Empty;
            public string pathSelected = string.Empty;
            public byte[] data = null;
            public byte[] dataSelected = null;

            public void Init()
            {
                id = string.Empty;
                path = string.Empty;
                pathSelected = string.Empty;
                data = null;
                dataSelected = null;
            }
        }

        /// <summary>
        /// One icon cut from an icon pan. srcId names the pan in m_mapIconsPans, and position and
        /// size place the icon inside a pan of canvasSize pixels. textureTransform caches the
        /// normalised rectangle derived from those three values, and parse_icon fills all of them
        /// from the JSON "position", "size", "setSize" and "srcId" keys.
        /// </summary>
        public class Icon
        {
            public Icon()
            {
            }

            public string name = string.Empty;
            public TextureTransform textureTransform = new TextureTransform();
            public PositionPx position = new PositionPx();
            public ColorByte color = new ColorByte();
            public SizePx size = new SizePx();
            public SizePx canvasSize = new SizePx();
            /// <summary>
            /// Copied from the icon JSON "scaleFactor". It is 1 on a new or reset icon, so an icon
            /// whose parse failed early still keeps a neutral scale.
            /// </summary>
            public float scaleFactor = 1f;
            public bool enableColors = false;
            /// <summary>
            /// Optional JSON "status" integer, kept at 0 when the key is absent.
            /// </summary>
            public int status = 0;
            public string srcId = string.Empty;

            public void Init()
            {
                name = string.Empty;
                textureTransform.Init();
                position.Init();
                color.Init();
                size.Init();
                canvasSize.Init();
                scaleFactor = 1f;
                enableColors = false;
                status = 0;
                srcId = string.Empty;
            }

            /// <summary>
            /// Converts the icon's pixel rectangle inside its pan into fractions of the pan size.
            /// The horizontal start works out to minus (position.x modulo canvas width). The
            /// vertical axis is flipped so the stored vertical offset is the rectangle's lower edge
            /// measured from the bottom. Example: canvas 256x256, position (0,0) and size 64x64
            /// give size (0.25,0.25), offset (0,0.75) and pixelPosition (0,192). A zero canvas
            /// dimension yields infinite or NaN floats instead of an exception, because all
            /// divisions are in float.
            /// </summary>
            public static void ComputeTextureTransform(Icon icon)
            {
                float canvasSizeW = icon.canvasSize.w;
                float canvasSizeH = icon.canvasSize.h;
                icon.textureTransform.size[0] = icon.size.w / canvasSizeW;
                icon.textureTransform.size[1] = icon.size.h / canvasSizeH;

                // (canvas - (canvas - p)) equals p, so each line computes -(p % canvas). C# %
                // keeps the sign of p, so position 320 on a 256 canvas gives -64 and position -64
                // gives 64.
                float x = (canvasSizeW - (canvasSizeW - icon.position.x)) % canvasSizeW * -1f;
                float y = (canvasSizeH - (canvasSizeH - icon.position.y)) % canvasSizeH * -1f;
                float w = x + icon.size.w;
                float h = y + icon.size.h;

                // Flips to a bottom-up axis: h becomes the distance of the rectangle's lower edge
                // from the bottom of the pan, and offset[1] takes that value below.
                y = canvasSizeH - y;
                h = canvasSizeH - h;

                // Normalises to fractions of the canvas. A rectangle whose start is not 0 gets a
                // negative horizontal fraction; position.x 64 on a 256 canvas gives -0.25.
                x /= canvasSizeW;
                y /= canvasSizeH;
                w /= canvasSizeW;
                h /= canvasSizeH;

                icon.textureTransform.offset[0] = x;
                icon.textureTransform.offset[1] = h;
                // Rebuilds pixel values from the normalised ones. The int cast truncates toward
                // zero, so 0.3 * 256 = 76.8 becomes 76, while pixelSize copies size unchanged.
                icon.textureTransform.pixelPosition.x = (int)(x * icon.canvasSize.w);
                icon.textureTransform.pixelPosition.y = (int)(h * icon.canvasSize.h);
                icon.textureTransform.pixelSize.x = icon.size.w;
                icon.textureTransform.pixelSize.y = icon.size.h;
            }
        }

        /// <summary>
        /// Common node type for every element of the scene tree. It inherits the child and parent
        /// links from Tree and adds the fields read from the project JSON, plus the value-change
        /// plumbing that all control nodes share. Subclasses override eType and ToString, most
        /// override Init, and the control nodes also override SetValue(IFrame).
        /// </summary>
        public class Base : Tree
        {
            /// <summary>
            /// Signature of the change notification. sender is the node whose state changed, and
            /// eChanger tells whether an incoming frame or a local setter caused it; the new value
            /// itself is not passed and must be read from sender.
            /// </summary>
            public delegate void PtrOnValueChangeCallback(Base sender, SceneGraph.EChanger eChanger);

            /// <summary>
            /// Overridden by each subclass so callers can branch on the node kind without type
            /// tests. Base itself reports EType.Base.
            /// </summary>
            public virtual EType eType
            {
                get { return EType.Base; }
            }

            public override string ToString()
            {
                return string.Format("[Base] type={0},reference={1},name={2}", eType, reference, name);
            }

            /// <summary>
            /// Resets the shared fields so the node can be refilled. scaleSize and scene keep their
            /// values. icons is cleared in place rather than replaced, so a list reference taken
            /// earlier stays the same object.
            /// </summary>
            public virtual void Init()
            {
                name = string.Empty;
                reference = string.Empty;
                tags = null;
                withoutCache = false;
                icons.Clear();
                position.Init();
                scaleFactor = 1f;
                viewMode = 0;
                hideIcon = string.Empty;
                hideIconValue = string.Empty;
                disableIcon = string.Empty;
                disableIconValue = string.Empty;
                readOnly = false;
                disableCircle = false;
            }

            /// <summary>
            /// The base version ignores the frame. Display-only nodes such as MainBar, TabBar,
            /// Image, Label, Chart, Time, WeekTimer and the widgets inherit it, so a frame
            /// addressed to them changes nothing and raises no callback.
            /// </summary>
            public virtual void SetValue(IFrame frame)
            {

            }

            /// <summary>
            /// A single-delegate slot: assigning replaces the previous handler, while += through
            /// this property still combines delegates because it reads and then writes the field.
            /// Every invocation in this file checks for null first, so leaving it unset is allowed.
            /// </summary>
            public PtrOnValueChangeCallback onValueChangeCallback
            {
                get { return m_onValueChangeCallback; }
                set { m_onValueChangeCallback = value; }
            }

            /// <summary>
            /// Set by a typed SetValue that recorded a change, and cleared by the next frame whose
            /// scope is Physical or Response. A frame of any other scope leaves it set.
            /// </summary>
            public bool isWaitingResponse
            {
                get { return m_isWaitingResponse; }
            }

            /// <summary>
            /// Display name. List-layout and map-layout components take it from the UI entry, while
            /// nodes built through the global parsers take it from the component JSON.
            /// </summary>
            public string name = string.Empty;
            /// <summary>
            /// Key under which scene_update_component_reference files the node in Scene.components.
            /// It is the component UId from the project JSON, or 10001 to 10012 for the twelve
            /// global colour presets.
            /// </summary>
            public string reference = string.Empty;
            /// <summary>
            /// Lowercase tags split on '|', or null when the component has none. They must be
            /// assigned before scene_update_component_reference runs, because tags are indexed only
            /// at that moment.
            /// </summary>
            public string[] tags = null;
            /// <summary>
            /// bool.Parse of the component's "cache" JSON value as written. It stays false when
            /// that key is absent.
            /// </summary>
            public bool withoutCache = false;
            public List<Icon> icons = new List<Icon>();
            public PositionPx position = new PositionPx();
            public float scaleFactor = 1f;
            /// <summary>
            /// Raw "viewmode" integer from a map-layout UI entry; other layouts leave it 0.
            /// </summary>
            public int viewMode = 0;
            public bool readOnly = false;
            public bool disableCircle = false;
            public SizeUnit scaleSize = new SizeUnit();
            /// <summary>
            /// The hide and disable icon references and their trigger values are read as a group of
            /// four from a map-layout UI entry that has disableIconComponent. Otherwise all four
            /// stay empty strings.
            /// </summary>
            public string hideIcon = string.Empty;
            public string hideIconValue = string.Empty;
            public string disableIcon = string.Empty;
            public string disableIconValue = string.Empty;
            /// <summary>
            /// Back-reference to the owning Scene. parse_user_ui assigns it after parse_component
            /// returns, so it is still null inside parse_component, and nodes built only through
            /// parse_global_component (pad buttons, keypad keys, list items) keep it null.
            /// </summary>
            public Scene scene = null;
            protected PtrOnValueChangeCallback m_onValueChangeCallback = null;
            protected bool m_isWaitingResponse = false;
        }

        /// <summary>
        /// Root node of one user's view. It holds the layout settings from the user JSON and the
        /// lookup tables built while parsing, and its Tree children are the MainBar nodes.
        /// </summary>
        public class Scene : Base
        {
            public Scene()
            {
            }
            public override EType eType
            {
                get { return EType.Scene; }
            }

            public override string ToString()
            {
                return string.Format("[Scene] type={0},reference={1},name={2}", eType, reference, name);
            }

            /// <summary>
            /// Clears the layout settings and every lookup table so the same Scene can be refilled.
            /// isArabic is not reset here.
            /// </summary>
            public override void Init()
            {
                isGuiMapStyle = false;
                shell.Init();
                description = string.Empty;
                canvas.Init();
                mainBarWidth = tabBarHeight = 0;
                isMainBarFlipped = isTabBarFlipped = isBlurred = false;
                barsColors.Init();
                logoutIcon.Init();
                images.Clear();
                weekTimers.Clear();
                components.Clear();
                componentsTags.Clear();
                colorPresets.Clear();
            }
            /// <summary>
            /// Returns the union of the nodes filed under any of aTags, in first-seen order.
            /// Duplicates are removed with List.Contains, so a node tagged both light and kitchen
            /// appears once for [light, kitchen]. Stored tags are lowercase, so callers must pass
            /// lowercase tags. Unknown tags are skipped, an empty list returns an empty result, and
            /// the Contains check makes the cost grow quadratically with the result size.
            /// </summary>
            public List<SceneGraph.Base> GetNodesByTags(List<string> aTags)
            {
                List<SceneGraph.Base> comps = new List<SceneGraph.Base>();
                for (int i = 0; i < aTags.Count; i++)
                {
                    if (componentsTags.ContainsKey(aTags[i]))
                    {
                        List<SceneGraph.Base> comps2 = componentsTags[aTags[i]];
                        for (int j = 0; j < comps2.Count; j++)
                        {
                            if (!comps.Contains(comps2[j]))
                            {
                                comps.Add(comps2[j]);
                            }
                        }
                    }
                }
                return comps;
            }

            /// <summary>
            /// Set by parse_user_ui. It is true when no UI entry has parentUid (nested maps layout)
            /// and false for the flat, parent-linked layout.
            /// </summary>
            public bool isGuiMapStyle = false;
            public bool isArabic = false;
            /// <summary>
            /// mainBarWidth, tabBarHeight and the two flip flags come from leftBar, topBar,
            /// flipLeftBar and flipTopBar in the user JSON. They stay at 0 and false when leftBar
            /// is absent.
            /// </summary>
            public int mainBarWidth = 0;
            public bool isMainBarFlipped = false;
            public int tabBarHeight = 0;
            public bool isTabBarFlipped = false;
            public bool isBlurred = false;
            public Shell shell = new Shell();
            public string description = string.Empty;
            public SizePx canvas = new SizePx();
            /// <summary>
            /// RGB comes from the hex barColor and alpha from the barAlpha percentage; alpha is 255
            /// when barAlpha is missing or empty.
            /// </summary>
            public ColorByte barsColors = new ColorByte();
            /// <summary>
            /// A MainBar used only as a holder for the logoutIcon icon. It is never added to the
            /// tree, so tree walks do not find it.
            /// </summary>
            public MainBar logoutIcon = new MainBar();
            /// <summary>
            /// Filled in Parse from top-level Components entries of type weektimer, in JSON order.
            /// </summary>
            public List<WeekTimer> weekTimers = new List<WeekTimer>();
            /// <summary>
            /// Parse first adds the twelve fixed global presets here; nothing else in this file
            /// appends to it.
            /// </summary>
            public List<ColorPreset> colorPresets = new List<ColorPreset>();
            /// <summary>
            /// Every image to load, keyed by id; load_images_from_db fills in the bytes after
            /// parsing. Icon-pan images are the same SourceImage objects that m_mapIconsPans held,
            /// so loading fills those objects directly.
            /// </summary>
            public Dictionary<string, SourceImage> images = new Dictionary<string, SourceImage>();
            /// <summary>
            /// Maps each reference to all nodes filed under it, in registration order. Several
            /// nodes can share a reference, for example a Seeker and its prev Scenario, or repeated
            /// parse_global_component results.
            /// </summary>
            public Dictionary<string, List<Base>> components = new Dictionary<string, List<Base>>();
            /// <summary>
            /// Maps each lowercase tag to the nodes carrying it. GetNodesByTags reads this table.
            /// </summary>
            public Dictionary<string, List<Base>> componentsTags = new Dictionary<string, List<Base>>();
        }

        /// <summary>
        /// Top-level menu entry. In both layouts it carries one icon and a name and parents TabBar
        /// nodes.
        /// </summary>
        public class MainBar : Base
        {
            public MainBar()
            {
            }
            public override EType eType
            {
                get { return EType.MainBar; }
            }

            public override string ToString()
            {
                return string.Format("[MainBar] type={0},reference={1},name={2}", eType, reference, name);
            }
        }

        /// <summary>
        /// Page under a MainBar. In the map layout it also gets an opaque colour and an optional
        /// background image, and it parents the positioned components.
        /// </summary>
        public class TabBar : Base
        {
            public TabBar()
            {
            }
            public override EType eType
            {
                get { return EType.TabBar; }
            }

            public override string ToString()
            {
                return string.Format("[TabBab] type={0},reference={1},name={2}", eType, reference, name);
            }

            /// <summary>
            /// Also resets the colour and the background image record, so a reset TabBar has no
            /// background until one is parsed again.
            /// </summary>
            public override void Init()
            {
                base.Init();
                color.Init();
                background.Init();
            }

            public ColorByte color = new ColorByte();
            public SourceImage background = new SourceImage();
        }

        /// <summary>
        /// Fallback node for component types that parse_component does not recognise, including the
        /// empty type used when a reference has no component JSON.
        /// </summary>
        public class Unknown : Base
        {
            public Unknown()
            {
            }
            public override EType eType
            {
                get { return EType.Unknown; }
            }

            public override string ToString()
            {
                return string.Format("[Unknown] type={0},reference={1},name={2}", eType, reference, name);
            }
        }

        public class Label : Base
        {
            public Label()
            {
            }
            public override EType eType
            {
                get { return EType.Label; }
            }

            public override void Init()
            {
                base.Init();
            }

            public override string ToString()
            {
                return string.Format("[Label] type={0},reference={1},name={2}", eType, reference, name);
            }
        }

        /// <summary>
        /// A static picture. image is filled from gui/src and registered in Scene.images when its
        /// id is new there, so its bytes are loaded at the end of Parse.
        /// </summary>
        public class Image : Base
        {
            public Image()
            {
            }
            public override EType eType
            {
                get { return EType.Image; }
            }

            public override string ToString()
            {
                return string.Format("[Image] type={0},reference={1},name={2}", eType, reference, name);
            }

            public override void Init()
            {
                base.Init();
                image.Init();
            }

            public SourceImage image = new SourceImage();
        }

        /// <summary>
        /// Holds only the address read from the component's "url/browser-url" key; it has no frame
        /// handling.
        /// </summary>
        public class Browser : Base
        {
            public Browser()
            {
            }
            public override EType eType
            {
                get { return EType.Browser; }
            }

            public override string ToString()
            {
                return string.Format("[Browser] type={0},reference={1},name={2}", eType, reference, name);
            }

            public override void Init()
            {
                base.Init();
                url = string.Empty;
            }

            public string url = string.Empty;
        }

        /// <summary>
        /// On/off style control whose state is one byte. reversed is copied from the JSON and is
        /// not applied to value here.
        /// </summary>
        public class Switch : Base
        {
            public Switch()
            {
            }
            public override EType eType
            {
                get { return EType.Switch; }
            }

            public override void Init()
            {
                base.Init();
                reversed = false;
                m_value = 0;
            }

            public override string ToString()
            {
                return string.Format("[Switch] type={0},reference={1},name={2}", eType, reference, name);
            }

            public byte value
            {
                get { return m_value; }
            }

            /// <summary>
            /// Applies a frame coming from the device side. A Physical or Response scope ends the
            /// wait for a reply. A UChar payload then replaces the value and fires the callback
            /// with Eve, even when the value did not change. Frames of other value types can still
            /// clear the waiting flag, but they leave the value alone and raise nothing.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    m_value = frame.GetAsUChar();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            /// <summary>
            /// Local change. A value equal to the current one is ignored entirely. Otherwise the
            /// node stores it, sets isWaitingResponse and fires the callback with Model.
            /// </summary>
            public void SetValue(byte value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            /// <summary>
            /// From the component JSON "reversed". parse_component requires that key for switch,
            /// lock and pulse, and returns null without it.
            /// </summary>
            public bool reversed = false;
            byte m_value = 0;
        }

        /// <summary>
        /// Follows the same frame and setter rules as Switch, with a byte value and a reversed
        /// flag.
        /// </summary>
        public class Pulse : Base
        {
            public Pulse()
            {
            }
            public override EType eType
            {
                get { return EType.Pulse; }
            }

            public override void Init()
            {
                base.Init();
                reversed = false;
                m_value = 0;
            }

            public override string ToString()
            {
                return string.Format("[Pulse] type={0},reference={1},name={2}", eType, reference, name);
            }

            public byte value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    m_value = frame.GetAsUChar();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(byte value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public bool reversed = false;
            byte m_value = 0;
        }

        /// <summary>
        /// Byte-valued control with the same frame and setter rules as Switch. password is copied
        /// verbatim from the component JSON, and nothing in this file compares against it.
        /// </summary>
        public class Lock : Base
        {
            public Lock()
            {
            }
            public override EType eType
            {
                get { return EType.Lock; }
            }

            public override void Init()
            {
                base.Init();
                reversed = false;
                password = string.Empty;
                m_value = 0;
            }

            public override string ToString()
            {
                return string.Format("[Lock] type={0},reference={1},name={2}", eType, reference, name);
            }

            public byte value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    m_value = frame.GetAsUChar();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(byte value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public bool reversed = false;
            public string password = string.Empty;
            byte m_value = 0;
        }

        /// <summary>
        /// Explicit values 1 to 3. Shutter casts the frame byte directly, so a byte outside 1..3 is
        /// stored as an unnamed enum value rather than rejected.
        /// </summary>
        public enum EShutterValue
        {
            Close = 1,
            Stop = 2,
            Open = 3,
        }

        /// <summary>
        /// Shutter control whose value is an EShutterValue. The frame and setter rules match Switch
        /// apart from the cast from the raw byte.
        /// </summary>
        public class Shutter : Base
        {
            public Shutter()
            {
            }
            public override EType eType
            {
                get { return EType.Shutter; }
            }

            public override void Init()
            {
                base.Init();
                m_value = 0;
            }

            public override string ToString()
            {
                return string.Format("[Shutter] type={0},reference={1},name={2}", eType, reference, name);
            }

            public EShutterValue value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    m_value = (EShutterValue)frame.GetAsUChar();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(EShutterValue value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            /// <summary>
            /// A newly constructed shutter starts at Stop.
            /// </summary>
            EShutterValue m_value = EShutterValue.Stop;
        }

        /// <summary>
        /// Selection control with a byte value. onlyView comes from "read-only", and descriptions
        /// lists the texts of the JSON "values" entries that have one.
        /// </summary>
        public class Combo : Base
        {
            public Combo()
            {
            }
            public override EType eType
            {
                get { return EType.Combo; }
            }

            public override void Init()
            {
                base.Init();
                m_value = 0;
            }

            public override string ToString()
            {
                return string.Format("[Combo] type={0},reference={1},name={2}", eType, reference, name);
            }

            public byte value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    m_value = frame.GetAsUChar();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(byte value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public bool onlyView = false;
            /// <summary>
            /// One text per "values" entry that has a description, in JSON order. Entries without
            /// one are skipped, so a position in this list need not equal the value byte.
            /// </summary>
            public List<string> descriptions = new List<string>();
            byte m_value = 0;
        }

        /// <summary>
        /// Text display whose value only CharString frames update; frames of other value types only
        /// touch the waiting flag.
        /// </summary>
        public class Info : Base
        {
            public Info()
            {
            }
            public override EType eType
            {
                get { return EType.Info; }
            }

            public override void Init()
            {
                base.Init();
                m_value = string.Empty;
            }

            public override string ToString()
            {
                return string.Format("[Info] type={0},reference={1},name={2}", eType, reference, name);
            }

            public string value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.CharString)
                {
                    m_value = frame.GetAsString();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            /// <summary>
            /// Strings are compared by value, so setting the same text again does nothing. A
            /// different text is stored, marks the node waiting and fires Model.
            /// </summary>
            public void SetValue(string value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            string m_value = string.Empty;
        }
        /// <summary>
        /// Byte-valued node paired with two fixed opaque colours parsed from "color-0" and
        /// "color-1". It follows the Switch frame and setter rules.
        /// </summary>
        public class InfoColor : Base
        {
            public InfoColor()
            {
            }
            public override EType eType
            {
                get { return EType.InfoColor; }
            }

            public override void Init()
            {
                base.Init();
                color0.Init();
                color1.Init();
                m_value = 0;
            }

            public override string ToString()
            {
                return string.Format("[InfoColor] type={0},reference={1},name={2}", eType, reference, name);
            }

            public byte value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    m_value = frame.GetAsUChar();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(byte value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public ColorByte color0 = new ColorByte();
            public ColorByte color1 = new ColorByte();
            byte m_value = 0;
        }

        /// <summary>
        /// Byte-valued node with two colours and two texts taken from color-0/1 and text-0/1. It
        /// follows the Switch frame and setter rules.
        /// </summary>
        public class InfoText : Base
        {
            public InfoText()
            {
            }
            public override EType eType
            {
                get { return EType.InfoText; }
            }

            public override void Init()
            {
                base.Init();
                color0.Init();
                color1.Init();
                text0 = string.Empty;
                text1 = string.Empty;
                m_value = 0;
            }

            public override string ToString()
            {
                return string.Format("[InfoText] type={0},reference={1},name={2}", eType, reference, name);
            }

            public byte value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    m_value = frame.GetAsUChar();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(byte value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public ColorByte color0 = new ColorByte();
            public ColorByte color1 = new ColorByte();
            public string text0 = string.Empty;
            public string text1 = string.Empty;

            byte m_value = 0;
        }

        /// <summary>
        /// Float-valued control. min, max, step, digits, suffix and noLabel are optional JSON keys
        /// and stay 0, false or empty when absent. Only Float frames update the value.
        /// </summary>
        public class Slider : Base
        {
            public Slider()
            {
            }
            public override EType eType
            {
                get { return EType.Slider; }
            }

            public override void Init()
            {
                base.Init();
                noLabel = false;
                min = max = step = 0f;
                digits = 0;
                suffix = string.Empty;
                m_value = 0f;
                ranges.Clear();
            }

            public override string ToString()
            {
                return string.Format("[Slider] type={0},reference={1},name={2}", eType, reference, name);
            }

            public float value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.Float)
                {
                    m_value = frame.GetAsFloat();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            /// <summary>
            /// Uses exact float comparison, so any difference, however small, counts as a change
            /// and marks the node waiting.
            /// </summary>
            public void SetValue(float value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public bool noLabel = false;
            public float min = 0f;
            public float max = 0f;
            public float step = 0f;
            public int digits = 0;
            public string suffix = string.Empty;
            /// <summary>
            /// A flat list of (from, to) pairs. Each "to" is divided by 100, and each "from" equals
            /// the previous "to", starting at 0. For example, "to" values 50 then 100 give 0, 0.5,
            /// 0.5, 1.
            /// </summary>
            public List<float> ranges = new List<float>();

            float m_value = 0f;
        }

        /// <summary>
        /// Float-valued control with the same options as Slider but without ranges, and the same
        /// Float-only frame rule.
        /// </summary>
        public class Tuner : Base
        {
            public Tuner()
            {
            }
            public override EType eType
            {
                get { return EType.Tuner; }
            }

            public override void Init()
            {
                base.Init();
                noLabel = false;
                min = max = step = 0f;
                digits = 0;
                suffix = string.Empty;
                m_value = 0f;
            }

            public override string ToString()
            {
                return string.Format("[Tuner] type={0},reference={1},name={2}", eType, reference, name);
            }

            public float value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.Float)
                {
                    m_value = frame.GetAsFloat();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(float value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public bool noLabel = false;
            public float min = 0f;
            public float max = 0f;
            public float step = 0f;
            /// <summary>
            /// A newly constructed Tuner shows one digit when the JSON has no "digits" key.
            /// </summary>
            public int digits = 1;
            public string suffix = string.Empty;

            float m_value = 0f;
        }

        /// <summary>
        /// Float setpoint control. parse_component presets min, max and step to 5, 40 and 0.5 and
        /// lets the JSON override each one.
        /// </summary>
        public class Thermostat : Base
        {
            public Thermostat()
            {
            }
            public override EType eType
            {
                get { return EType.Thermostat; }
            }

            public override void Init()
            {
                base.Init();
                min = max = step = 0f;
                m_value = 0f;
            }

            public override string ToString()
            {
                return string.Format("[Thermostat] type={0},reference={1},name={2}", eType, reference, name);
            }

            public float value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.Float)
                {
                    m_value = frame.GetAsFloat();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(float value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public float min = 0f;
            public float max = 0f;
            public float step = 0f;

            float m_value = 0f;
        }

        /// <summary>
        /// Holds a mode byte and a week of hourly setpoints. The array has 168 = 7 days x 24 hours
        /// entries, indexed 24 * day + hour.
        /// </summary>
        public class TimedThermostat : Base
        {
            public TimedThermostat()
            {
            }
            public override EType eType
            {
                get { return EType.TimedThermostat; }
            }

            /// <summary>
            /// Allocates a fresh 168-entry array. A reference obtained earlier from temperatures
            /// keeps the old array and no longer sees updates.
            /// </summary>
            public override void Init()
            {
                base.Init();
                min = max = step = 0f;
                m_mode = 0;
                m_temperatures = new float[168];
            }

            public override string ToString()
            {
                return string.Format("[TimedThermostat] type={0},reference={1},name={2}", eType, reference, name);
            }

            public byte mode
            {
                get { return m_mode; }
            }

            /// <summary>
            /// Returns the live array, not a copy. Writing into it changes the node without setting
            /// isWaitingResponse or raising a callback.
            /// </summary>
            public float[] temperatures
            {
                get { return m_temperatures; }
            }

            /// <summary>
            /// UChar frames carry only the mode. BinaryData frames carry the mode in the first
            /// payload byte, followed by raw float bytes. Buffer.BlockCopy counts bytes, so a full
            /// week needs dataSize 1 + 168 * 4 = 673. A shorter payload updates only the leading
            /// hours, and a longer one makes BlockCopy throw ArgumentException. Both frame kinds
            /// fire Eve without a change check.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                switch (frame.typeValue)
                {
                    case EValue.UChar:
                        m_mode = frame.GetAsUChar();
                        if (m_onValueChangeCallback != null)
                        {
                            m_onValueChangeCallback(this, EChanger.Eve);
                        }
                        break;
                    case EValue.BinaryData:
                        m_mode = frame.bufferPtr[frame.dataPtrIndex];
                        Buffer.BlockCopy(frame.bufferPtr, (int)(frame.dataPtrIndex + 1), m_temperatures, 0, (int)(frame.dataSize - 1));
                        if (m_onValueChangeCallback != null)
                        {
                            m_onValueChangeCallback(this, EChanger.Eve);
                        }
                        break;
                }
            }

            public void SetValue(byte mode)
            {
                if (m_mode != mode)
                {
                    m_mode = mode;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            /// <summary>
            /// Copies only when one of the first 168 entries differs. The argument needs at least
            /// 168 elements, or the indexer throws IndexOutOfRangeException; extra elements are
            /// ignored. Values are copied into the node's own array, so the caller's array is not
            /// kept.
            /// </summary>
            public void SetValue(float[] temperatures)
            {
                bool isEquals = true;
                for (int i = 0; i < m_temperatures.Length; i++)
                {
                    if (m_temperatures[i] != temperatures[i])
                    {
                        isEquals = false;
                        break;
                    }
                }
                if (!isEquals)
                {
                    for (int i = 0; i < m_temperatures.Length; i++)
                    {
                        m_temperatures[i] = temperatures[i];
                    }
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            /// <summary>
            /// Sets a single hour: day 2, hour 5 writes index 24 * 2 + 5 = 53. The sum must fall in
            /// 0..167, otherwise the array access throws.
            /// </summary>
            public void SetValue(int iDay, int iHour, float value)
            {
                int iId = 24 * iDay + iHour;
                if (m_temperatures[iId] != value)
                {
                    m_temperatures[iId] = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public float min = 0f;
            public float max = 0f;
            public float step = 0f;

            byte m_mode = 0;
            float[] m_temperatures = new float[168];
        }

        /// <summary>
        /// Byte-valued trigger with the Switch frame and setter rules. isHardware is decided in
        /// parse_component from the gateway and ghost keys.
        /// </summary>
        public class Scenario : Base
        {
            public Scenario()
            {
            }
            public override EType eType
            {
                get { return EType.Scenario; }
            }

            public override void Init()
            {
                base.Init();
                isHardware = false;
                m_value = 0;
            }

            public override string ToString()
            {
                return string.Format("[Scenario] type={0},reference={1},name={2}", eType, reference, name);
            }

            public byte value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    m_value = frame.GetAsUChar();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(byte mode)
            {
                if (m_value != mode)
                {
                    m_value = mode;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            public bool isHardware = false;

            byte m_value = 0;
        }

        /// <summary>
        /// Colour kept as one uint. Only UInt frames update it, and the setter compares the whole
        /// uint.
        /// </summary>
        public class RGBLight : Base
        {
            public RGBLight()
            {
            }
            public override EType eType
            {
                get { return EType.RGBLight; }
            }

            public override void Init()
            {
                base.Init();
                m_value = 0;
            }

            public override string ToString()
            {
                return string.Format("[RGBLight] type={0},reference={1},name={2}", eType, reference, name);
            }

            public uint value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UInt)
                {
                    m_value = frame.GetAsUInt();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(uint value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            uint m_value = 0;
        }

        /// <summary>
        /// Same uint behaviour as RGBLight. Parse always creates twelve of these as global presets
        /// with references 10001 to 10012.
        /// </summary>
        public class ColorPreset : Base
        {
            public ColorPreset()
            {
            }
            public override EType eType
            {
                get { return EType.ColorPreset; }
            }

            public override void Init()
            {
                base.Init();
                m_value = 0;
            }

            public override string ToString()
            {
                return string.Format("[ColorPreset] type={0},reference={1},name={2}", eType, reference, name);
            }

            public uint value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UInt)
                {
                    m_value = frame.GetAsUInt();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(uint value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            uint m_value = 0;
        }

        /// <summary>
        /// Camera node whose string value is a sequence of XML elements. url and format are
        /// extracted from it whenever a CharString frame arrives.
        /// </summary>
        public class IPCamera : Base
        {
            public IPCamera()
            {
            }
            public override EType eType
            {
                get { return EType.IPCamera; }
            }

            public override void Init()
            {
                base.Init();
                m_value = string.Empty;
            }

            public override string ToString()
            {
                return string.Format("[IPCamera] type={0},reference={1},name={2}", eType, reference, name);
            }

            public string value
            {
                get { return m_value; }
            }

            public string url
            {
                get { return m_url; }
            }

            public string format
            {
                get { return m_format; }
            }

            /// <summary>
            /// Stores the raw string first, then parses it. Only CharString frames are handled, and
            /// the callback fires with Eve whether or not parsing succeeded.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.CharString)
                {
                    m_value = frame.GetAsString();
                    // Wrapping in a single m element lets several sibling elements parse as one
                    // document. For example, <url>U</url><format>F</format> sets url to U and
                    // format to F.
                    string xmlStr = "<m>" + m_value + "</m>";
                    try
                    {
                        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                        // A null XmlResolver stops XmlDocument from resolving external references
                        // such as DTDs while loading.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(xmlStr);
                        System.Xml.XmlNodeList xmlNodeList = xmlDoc.DocumentElement.ChildNodes;
                        foreach (System.Xml.XmlNode node in xmlNodeList)
                        {
                            // Only direct children named url or format are read. An element
                            // without a text child leaves the previous url or format in place.
                            if (node.Name == "url")
                            {
                                if (node.FirstChild != null)
                                    m_url = node.FirstChild.Value;
                            }
                            else if (node.Name == "format")
                            {
                                if (node.FirstChild != null)
                                    m_format = node.FirstChild.Value;
                            }
                        }

                        xmlDoc = null; 
                    }
                    catch (Exception e)
                    {
                    }

                    // If the XML could not be parsed, url and format keep their previous values
                    // while value already holds the new raw string.
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            string m_value = string.Empty;
            /// <summary>
            /// Init does not reset url and format, so they survive a reset until the next frame
            /// with those elements.
            /// </summary>
            string m_url = string.Empty;
            string m_format = string.Empty;
        }

        /// <summary>
        /// Idle is the default value. The other four combine which button reported (prev or next)
        /// with whether its byte was non-zero (Play) or 0 (Stop).
        /// </summary>
        public enum ESeekerValue
        {
            Idle,
            PrevPlay,
            PrevStop,
            NextPlay,
            NextStop,
        }

        /// <summary>
        /// Previous and next control built from two referenced components. Frames for either
        /// reference set one of the four ESeekerValue states.
        /// </summary>
        public class Seeker : Base
        {
            public Seeker()
            {
            }
            public override EType eType
            {
                get { return EType.Seeker; }
            }

            public override void Init()
            {
                base.Init();
                prev.Init();
                next.Init();
                m_value = 0;
            }

            public override string ToString()
            {
                return string.Format("[Seeker] type={0},reference={1},name={2}", eType, reference, name);
            }

            public ESeekerValue value
            {
                get { return m_value; }
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    byte value = frame.GetAsUChar();
                    // A frame whose parameterID text equals prev.reference is a prev report. Every
                    // other UChar frame, whatever its id, is treated as a next report.
                    if (prev.reference == frame.parameterID.ToString())
                    {
                        if (value == 0)
                        {
                            m_value = ESeekerValue.PrevStop;
                        }
                        else
                        {
                            m_value = ESeekerValue.PrevPlay;
                        }
                    }
                    else
                    {
                        if (value == 0)
                        {
                            m_value = ESeekerValue.NextStop;
                        }
                        else
                        {
                            m_value = ESeekerValue.NextPlay;
                        }
                    }

                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            /// <summary>
            /// Local change with the usual rule: equal values are ignored, and a new one marks the
            /// node waiting and fires Model.
            /// </summary>
            public void SetValue(ESeekerValue value)
            {
                if (m_value != value)
                {
                    m_value = value;
                    m_isWaitingResponse = true;
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Model);
                    }
                }
            }

            /// <summary>
            /// Placeholder Scenario nodes that carry only the two referenced UIds. parse_component
            /// files them, and the Seeker itself, under both references.
            /// </summary>
            public Scenario prev = new Scenario();
            public Scenario next = new Scenario();

            ESeekerValue m_value;
        }

        /// <summary>
        /// Holds a DateTime taken from DateTime.Now when constructed and again on Init. It has no
        /// frame handling.
        /// </summary>
        public class DatePicker : Base
        {
            public DatePicker()
            {
            }
            public override EType eType
            {
                get { return EType.DatePicker; }
            }

            public override void Init()
            {
                base.Init();
                value = DateTime.Now;
            }

            public override string ToString()
            {
                return string.Format("[DatePicker] type={0},reference={1},name={2}", eType, reference, name);
            }

            public DateTime value = DateTime.Now;
        }

        /// <summary>
        /// Carries only the shared Base fields; parse_component builds it for the remoteScenario
        /// type.
        /// </summary>
        public class RemoteScenario : Base
        {
            public RemoteScenario()
            {
            }
            public override EType eType
            {
                get { return EType.RemoteScenario; }
            }

            public override void Init()
            {
                base.Init();
            }

            public override string ToString()
            {
                return string.Format("[RemoteScenario] type={0},reference={1},name={2}", eType, reference, name);
            }
        }

        /// <summary>
        /// value is a plain string field that nothing in this file fills; parse_component creates
        /// the chart with no extra settings.
        /// </summary>
        public class Chart : Base
        {
            public Chart()
            {
            }
            public override EType eType
            {
                get { return EType.Chart; }
            }

            public override void Init()
            {
                base.Init();
                value = string.Empty;
            }

            public override string ToString()
            {
                return string.Format("[Chart] type={0},reference={1},name={2}", eType, reference, name);
            }

            public string value = string.Empty;
        }

        /// <summary>
        /// Bar display whose source value is referenced through data. The BarGraph itself, not
        /// data, is filed under that reference in Scene.components.
        /// </summary>
        public class BarGraph: Base
        {
            public BarGraph()
            {
            }
            public override EType eType
            {
                get { return EType.BarGraph; }
            }

            public override void Init()
            {
                base.Init();
                data.Init();
                min = max = 0f;
                bars = mode = direction = 0;
                value = 0f;
            }

            public override string ToString()
            {
                return string.Format("[BarGraph] type={0},reference={1},name={2}", eType, reference, name);
            }

            public Info data = new Info();
            public float value = 0f;
            public float min = 0f;
            public float max = 0f;
            /// <summary>
            /// bars, mode and direction are raw integers from gui/number-bars, gui/mode and
            /// gui/direction, kept at 0 when a key is absent.
            /// </summary>
            public int bars = 0;
            public int mode = 0;
            public int direction = 0;
        }

        /// <summary>
        /// value is a plain string field; parse_component creates the node with no extra settings.
        /// </summary>
        public class Time : Base
        {
            public Time()
            {
            }
            public override EType eType
            {
                get { return EType.Time; }
            }

            public override void Init()
            {
                base.Init();
                value = string.Empty;
            }

            public override string ToString()
            {
                return string.Format("[Time] type={0},reference={1},name={2}", eType, reference, name);
            }

            public string value = string.Empty;
        }

        /// <summary>
        /// isDefault comes from gui/default. Top-level weektimer components go to Scene.weekTimers,
        /// while one referenced from the UI is parsed again as a separate node.
        /// </summary>
        public class WeekTimer : Base
        {
            public WeekTimer()
            {
            }
            public override EType eType
            {
                get { return EType.WeekTimer; }
            }

            public override void Init()
            {
                base.Init();
                isDefault = false;
            }

            public override string ToString()
            {
                return string.Format("[WeekTimer] type={0},reference={1},name={2},default={3}", eType, reference, name, isDefault);
            }

            public bool isDefault = false;
        }

        /// <summary>
        /// value is a plain string field; parse_component creates the node with no extra settings.
        /// </summary>
        public class WeekTimerCalendar : Base
        {
            public WeekTimerCalendar()
            {
            }
            public override EType eType
            {
                get { return EType.WeekTimerCalendar; }
            }

            public override void Init()
            {
                base.Init();
                value = string.Empty;
            }

            public override string ToString()
            {
                return string.Format("[WeekTimerCalendar] type={0},reference={1},name={2}", eType, reference, name);
            }

            public string value = string.Empty;
        }

        /// <summary>
        /// temperature holds only the reference of the first gui/components entry that has
        /// gui/temperature. That sub-node is not filed in Scene.components.
        /// </summary>
        public class WidgetThermostat : Base
        {
            public WidgetThermostat()
            {
            }
            public override EType eType
            {
                get { return EType.WidgetThermostat; }
            }

            public override void Init()
            {
                base.Init();
                temperature.Init();
            }

            public override string ToString()
            {
                return string.Format("[WeekTimerCalendar] type={0},reference={1},name={2}", eType, reference, name);
            }

            public Info temperature = new Info();
        }

        /// <summary>
        /// Combines a power Switch and an intensity Slider built by parse_component from the
        /// widget's sub-components.
        /// </summary>
        public class WidgetDimmer : Base
        {
            public WidgetDimmer()
            {
            }
            public override EType eType
            {
                get { return EType.WidgetDimmer; }
            }

            public override void Init()
            {
                base.Init();
                power.Init();
                intensity.Init();
            }

            public override string ToString()
            {
                return string.Format("[WidgetDimmer] type={0},reference={1},name={2}", eType, reference, name);
            }

            /// <summary>
            /// Sub-nodes that get only reference, name and icons from the referenced component
            /// JSON. They are not filed in Scene.components, so nothing in this file routes frames
            /// to them.
            /// </summary>
            public Switch power = new Switch();
            public Slider intensity = new Slider();
        }

        /// <summary>
        /// The Scene owns one Shell from construction. Parse fills it from top-level components of
        /// type shell.
        /// </summary>
        public class Shell : Base
        {
            public Shell()
            {
            }
            public override EType eType
            {
                get { return EType.Shell; }
            }

            public override void Init()
            {
                base.Init();
            }

            public override string ToString()
            {
                return string.Format("[Shell] type={0},reference={1},name={2}", eType, reference, name);
            }
        }

        /// <summary>
        /// Groups MultimediaDevice nodes listed in gui/rc_components. A UChar frame stores its byte
        /// in index and fires Eve.
        /// </summary>
        public class RemoteControl : Base
        {
            public RemoteControl()
            {
            }
            public override EType eType
            {
                get { return EType.RemoteControl; }
            }

            public override void Init()
            {
                base.Init();
            }

            public override string ToString()
            {
                return string.Format("[RemoteControl] type={0},reference={1},name={2}", eType, reference, name);
            }

            /// <summary>
            /// index is public, so other code can also change it, without a callback.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    index = frame.GetAsUChar();
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(int index, int option, int value)
            {
            }

            public int index = 0;
            /// <summary>
            /// One entry per gui/rc_components item, in order. An item whose component is not a
            /// MultimediaDevice is added as null by the as cast.
            /// </summary>
            public List<MultimediaDevice> multimediaDevice = new List<MultimediaDevice>();
        }

        /// <summary>
        /// Groups an optional navigation pad, keypad and extra node under a title. Each of the
        /// three is null when the JSON names none.
        /// </summary>
        public class MultimediaDevice : Base
        {
            public MultimediaDevice()
            {
            }
            public override EType eType
            {
                get { return EType.MultimediaDevice; }
            }

            public override void Init()
            {
                base.Init();
            }

            public override string ToString()
            {
                return string.Format("[MultimediaDevice] type={0},reference={1},name={2}", eType, reference, name);
            }

            /// <summary>
            /// A UChar frame only raises the callback with Eve; nothing is stored.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                   frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(int index, int option, int value)
            {
       
            }

            public string title = string.Empty;
            public NavigationPad navigator = null;
            public KeyPad keyPad = null;
            public Base more = null;
        }

        /// <summary>
        /// Holds the nodes listed in gui/linkedComponents, in order, each parented to the list.
        /// </summary>
        public class ListView : Base
        {
            public ListView()
            {
             }
            public override EType eType
            {
                get { return EType.ListView; }
            }

            /// <summary>
            /// Creates the components list before the base reset. The field starts null, which is
            /// why parse_component calls Init before adding children.
            /// </summary>
            public override void Init()
            {
                components = new List<SceneGraph.Base>();
                base.Init();
            }

            public override string ToString()
            {
                return string.Format("[ListView] type={0},reference={1},name={2}", eType, reference, name);
            }

            /// <summary>
            /// Like MultimediaDevice, a UChar frame only raises the callback; nothing is stored.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                    frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (frame.typeValue == EValue.UChar)
                {
                    if (m_onValueChangeCallback != null)
                    {
                        m_onValueChangeCallback(this, EChanger.Eve);
                    }
                }
            }

            public void SetValue(int index, int option, int value)
            {
                
            }

            public List<SceneGraph.Base> components;
        }

        /// <summary>
        /// Nine optional button nodes, each parsed from one of gui/up to gui/f4 with this pad as
        /// parent. repeatTime is gui/repeattime divided by 10, or -1 when that value is not a
        /// number.
        /// </summary>
        public class NavigationPad : Base
        {
            public NavigationPad()
            {
            }
            public override EType eType
            {
                get { return EType.NavigationPad; }
            }

            public override void Init()
            {
                base.Init();
            }

            public override string ToString()
            {
                return string.Format("[NavigationPad] type={0},reference={1},name={2}", eType, reference, name);
            }

            /// <summary>
            /// Unlike the value nodes, any frame raises the callback whatever its value type, and
            /// nothing is stored.
            /// </summary>
            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                  frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (m_onValueChangeCallback != null)
                {
                    m_onValueChangeCallback(this, EChanger.Eve);
                }
            }

            /// <summary>
            /// Neither argument is stored. Each call sets isWaitingResponse and fires the callback
            /// with Model, with no change check.
            /// </summary>
            public void SetValue(int index, int value)
            {
                 m_isWaitingResponse = true;
                if (m_onValueChangeCallback != null)
                {
                    m_onValueChangeCallback(this, EChanger.Model);
                }
            }

            public Base Up = null;
            public Base Down = null;
            public Base Left = null;
            public Base Right = null;
            public Base Ok = null;
            public Base F1 = null;
            public Base F2 = null;
            public Base F3 = null;
            public Base F4 = null;
            public float repeatTime = -1f;
        }

        /// <summary>
        /// Holds exactly twelve key slots after parse_component builds it, in the order K1 to K9,
        /// KA, K0, KB. A slot is null for none, for unsupported node kinds and for failed lookups.
        /// </summary>
        public class KeyPad : Base
        {
            public KeyPad()
            {
            }
            public override EType eType
            {
                get { return EType.KeyPad; }
            }

            public override void Init()
            {
                base.Init();
                Keys.Clear();
            }

            public override string ToString()
            {
                return string.Format("[KeyPad] type={0},reference={1},name={2}", eType, reference, name);
            }

            public override void SetValue(IFrame frame)
            {
                if (frame.scope == EProtocolDataFrameScope.Physical ||
                  frame.scope == EProtocolDataFrameScope.Response)
                {
                    m_isWaitingResponse = false;
                }
                if (m_onValueChangeCallback != null)
                {
                    m_onValueChangeCallback(this, EChanger.Eve);
                }
            }

            /// <summary>
            /// As with NavigationPad, the arguments are not stored. Each call sets
            /// isWaitingResponse and fires Model.
            /// </summary>
            public void SetValue(int index, int value)
            {
                m_isWaitingResponse = true;
                if (m_onValueChangeCallback != null)
                {
                    m_onValueChangeCallback(this, EChanger.Model);
                }
            }

            public List<Base> Keys = new List<Base>();
        }

        /// <summary>
        /// Leaves m_scene null, so Parse or Destroy must run before scene is read.
        /// </summary>
        public SceneGraph()
        {
        }

        /// <summary>
        /// Drops every child of m_root and installs a fresh Scene as its only child. Nodes from a
        /// previous parse are no longer reachable through root or scene.
        /// </summary>
        private void init_members()
        {
            // Create a new Root and a new Scene
            m_root.RemoveAllChildren();
            m_scene = new Scene();
            m_root.AddChild(m_scene);
        }

        public Tree root
        {
            get { return m_root; }
        }

        public Scene scene
        {
            get { return m_scene; }
        }

        /// <summary>
        /// Loads the project at dbPath and builds the scene for the user named userName. The steps
        /// run in a fixed order: reset; read the required JSON sections; pick the user; index the
        /// icon pans; add the twelve presets; index every component by UId and build weektimers and
        /// shell; parse the user's root settings and UI; drop the parse tables; load the images.
        /// Any failure propagates to the caller.
        /// </summary>
        public void Parse(string dbPath, string userName)
        {
            try
            {
                // Starts from a fresh Scene and empty parse tables, so a second Parse replaces the
                // previous scene rather than merging into it.
                Destroy ();

                m_dbPath = dbPath;
                // The project text comes from the storage layer for m_dbPath. fastJSON returns an
                // object, and anything that is not a JSON object becomes null here and aborts with
                // an EError.Failed exception.
                m_jsonRoot = fastJSON.JSON.Parse(syvelin.Storage.Data.Eden.LoadProject(m_dbPath)) as Dictionary<string, object>;
                if (m_jsonRoot == null)
                    throw new syvelinException(EError.Failed, "No root node found");

                // Retrieve important nodes
                Dictionary<string, object> jsonApplication = null;
                List<object> jsonComponents = null;
                List<object> jsonUsers = null;
                // Application (with iconsPans), Components and Users are all required. A missing
                // one throws before any node is built.
                if (m_jsonRoot.ContainsKey("Application"))
                    jsonApplication = m_jsonRoot["Application"] as Dictionary<string, object>;
                else
                    throw new syvelinException(EError.Failed, "No Application node found");
                if (jsonApplication.ContainsKey("iconsPans"))
                    m_jsonIconsPans = jsonApplication["iconsPans"] as List<object>;
                else
                    throw new syvelinException(EError.Failed, "No Application -> iconsPans node found");
                if (m_jsonRoot.ContainsKey("Components"))
                    jsonComponents = m_jsonRoot["Components"] as List<object>;
                else
                    throw new syvelinException(EError.Failed, "No Components node found");
                if (m_jsonRoot.ContainsKey("Users"))
                    jsonUsers = m_jsonRoot["Users"] as List<object>;
                else
                    throw new syvelinException(EError.Failed, "No Users node found");

                // Find user to work with
                for (int iMap = 0; iMap < jsonUsers.Count; iMap++)
                {
                    // Compares names with an ordinal, case-sensitive Equals, and the first match
                    // wins. m_jsonCurrentUser is reset to null after each miss, so it is null
                    // exactly when no user matched.
                    m_jsonCurrentUser = jsonUsers[iMap] as Dictionary<string, object>;
                    if (m_jsonCurrentUser.ContainsKey("name") && userName.Equals(m_jsonCurrentUser["name"].ToString()))
                        break;
                    m_jsonCurrentUser = null;
                }
                // Clears the Users list inside the parsed JSON as well. Only the chosen user's
                // dictionary is kept.
                jsonUsers.Clear();
                jsonUsers = null;
                if (m_jsonCurrentUser == null)
                    throw new syvelinException(EError.Failed, "User " + userName + " node found");

                // ICONS PANS
                for (int iMap = 0; iMap < m_jsonIconsPans.Count; iMap++)
                {
                    // A later pan with the same id replaces an earlier one. These SourceImage
                    // objects are the ones parse_icon adds to Scene.images, so their bytes get
                    // loaded at the end.
                    Dictionary<string, object> jsonComponent = m_jsonIconsPans[iMap] as Dictionary<string, object>;
                    SourceImage icon = new SourceImage();
                    icon.id = jsonComponent["id"] as string;
                    icon.path = jsonComponent["path"] as string;
                    icon.pathSelected = jsonComponent["pathSelected"] as string;
                    if (m_mapIconsPans.ContainsKey(icon.id))
                        m_mapIconsPans[icon.id] = icon;
                    else
                        m_mapIconsPans.Add(icon.id, icon);
                }

                // ADD FIXED OBJECTS COLOR PRESETS
                for (int iComponent = 0; iComponent < 12; iComponent++)
                {
                    // Twelve fixed presets are added before any JSON component, named Global Color
                    // Preset 1 to 12 with references 10000 + index + 1, that is 10001 to 10012.
                    ColorPreset component = new ColorPreset();
                    component.scene = m_scene;
                    component.name = "Global Color Preset " + (iComponent + 1).ToString();
                    component.reference = (10000 + iComponent + 1).ToString();
                    m_scene.colorPresets.Add(component);
                    scene_update_component_reference(component.reference, component);
                }

                // COMPONENTS
                for (int iMap = 0; iMap < jsonComponents.Count; iMap++)
                {
                    // Every component JSON is indexed by UId before the UI is parsed, because all
                    // later parse helpers resolve references through this table. A repeated UId
                    // makes Add throw and aborts Parse.
                    Dictionary<string, object> jsonComponent = jsonComponents[iMap] as Dictionary<string, object>;
                    m_jsonComponents.Add(jsonComponent["UId"].ToString(), jsonComponent);
                    // Only weektimer and shell entries become nodes here. Other component types
                    // are built later, when the user's UI or another component references them.
                    switch (jsonComponent["type"].ToString())
                    {
                        case "weektimer":
                            {
                                WeekTimer weekTimer = new WeekTimer();
                                weekTimer.scene = m_scene;
                                weekTimer.name = jsonComponent["name"].ToString();
                                weekTimer.reference = jsonComponent["UId"].ToString();
                                if (jsonComponent.ContainsKey("gui/default"))
                                    weekTimer.isDefault = bool.Parse(jsonComponent["gui/default"].ToString());
                                List<object> jsonIcons = jsonComponent["icons"] as List<object>;
                                for (int iIcon = 0; iIcon < jsonIcons.Count; iIcon++)
                                    weekTimer.icons.Add(parse_icon(jsonIcons[iIcon] as Dictionary<string, object>));
                                m_scene.weekTimers.Add(weekTimer);

                                scene_update_component_reference(weekTimer.reference, weekTimer);
                            }
                            break;
                        case "shell":
                            {
                                // Fills the Scene's own Shell. A second shell entry overwrites
                                // name and reference, appends more icons and registers the same
                                // node again.
                                m_scene.shell.scene = m_scene;
                                m_scene.shell.name = jsonComponent["name"].ToString();
                                m_scene.shell.reference = jsonComponent["UId"].ToString();
                                List<object> jsonIcons = jsonComponent["icons"] as List<object>;
                                for (int iIcon = 0; iIcon < jsonIcons.Count; iIcon++)
                                    m_scene.shell.icons.Add(parse_icon(jsonIcons[iIcon] as Dictionary<string, object>));

                                scene_update_component_reference(m_scene.shell.reference, m_scene.shell);
                            }
                            break;
                    }
                }
                jsonComponents.Clear();
                jsonComponents = null;

                // ROOT, UI & COMPONENTS
                parse_user_root();
                // parse_user_root and parse_user_ui both read m_jsonCurrentUser, m_jsonComponents
                // and m_mapIconsPans, so they must run before destroy_parse_source_data empties
                // them.
                parse_user_ui();
                destroy_parse_source_data();

                // LOAD ALL IMAGES
                foreach (KeyValuePair<string, SourceImage> pair in m_scene.images)
                {
                    // Runs after the JSON is dropped, needing only m_dbPath and the SourceImage
                    // paths. The first image that fails to load throws and ends Parse with the
                    // remaining images still unloaded.
                    load_images_from_db(pair.Value);
                }
            }
            catch (Exception e)
            {
                // A bare throw keeps the original stack trace. The partly built scene stays in
                // m_scene.
                throw;
            }
        }

        /// <summary>
        /// Clears the parse tables and replaces the scene with a fresh one. All exceptions are
        /// caught here, so it never throws.
        /// </summary>
        public void Destroy()
        {
            try
            {
                destroy_parse_source_data();
                init_members();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Factory that maps a component type string to a new node and copies the type-specific
        /// JSON settings into it; callers set reference, tags, icons and name afterwards.
        /// jsonRefComponet is null when a reference is unknown, and then the empty type falls to
        /// Unknown without touching it. Exceptions such as a missing key or a bad number are
        /// caught; the cases assign base_component last, so the result is then null.
        /// </summary>
        Base parse_component(string type, Dictionary<string, object> jsonRefComponet)
        {
            Base base_component = null;
            try
            {
                switch (type)
                {
                    case "switch":
                        {
                            Switch component = new Switch();
                            // reversed is required here, as in lock and pulse. A missing key or a
                            // non-boolean text throws, and the method returns null.
                            component.reversed = bool.Parse(jsonRefComponet["reversed"].ToString());
                            base_component = component;
                            break;
                        }
                    case "lock":
                        {
                            Lock component = new Lock();
                            component.reversed = bool.Parse(jsonRefComponet["reversed"].ToString());
                            component.password = jsonRefComponet["password"].ToString();
                            base_component = component;
                            break;
                        }
                    case "pulse":
                        {
                            Pulse component = new Pulse();
                            component.reversed = bool.Parse(jsonRefComponet["reversed"].ToString());
                            base_component = component;
                            break;
                        }
                    case "shutter":
                        {
                            base_component = new Shutter();
                            break;
                        }
                    case "slider":
                        {
                            Slider component = new Slider();
                            // Each slider option is read only when its key exists. Present values
                            // must parse, using float.Parse and int.Parse with the current
                            // culture.
                            if (jsonRefComponet.ContainsKey("nolabel"))
                                component.noLabel = bool.Parse(jsonRefComponet["nolabel"].ToString());
                            if (jsonRefComponet.ContainsKey("min"))
                                component.min = float.Parse(jsonRefComponet["min"].ToString());
                            if (jsonRefComponet.ContainsKey("max"))
                                component.max = float.Parse(jsonRefComponet["max"].ToString());
                            if (jsonRefComponet.ContainsKey("step"))
                                component.step = float.Parse(jsonRefComponet["step"].ToString());
                            if (jsonRefComponet.ContainsKey("suffix"))
                                component.suffix = jsonRefComponet["suffix"].ToString();
                            if (jsonRefComponet.ContainsKey("digits"))
                                component.digits = int.Parse(jsonRefComponet["digits"].ToString());
                            if (jsonRefComponet.ContainsKey("values"))
                            {
                                List<object> jsonRanges = jsonRefComponet["values"] as List<object>;
                                // value carries the previous range end into the next pair, so
                                // ranges always receives two floats per JSON entry.
                                float value = 0f;
                                for (int iRange = 0; iRange < jsonRanges.Count; iRange++)
                                {
                                    Dictionary<string, object> jsonRange = jsonRanges[iRange] as Dictionary<string, object>;
                                    component.ranges.Add(value);
                                    // Percentages are stored as fractions: "to" 75 becomes 0.75.
                                    value = float.Parse(jsonRange["to"].ToString()) / 100f;
                                    component.ranges.Add(value);
                                }
                            }
                            base_component = component;
                            break;
                        }
                    case "combo":
                        {
                            Combo component = new Combo();
                            // A case-insensitive match against True sets onlyView. Any other text,
                            // including 1, gives false, and a missing key throws, so the combo
                            // comes back null.
                            string v = jsonRefComponet["read-only"].ToString();
                            if (v.ToLower() == bool.TrueString.ToLower())
                                component.onlyView = true;
                            else
                                component.onlyView = false;
                            List<object> jsonRanges = jsonRefComponet["values"] as List<object>;
                            for (int iRange = 0; iRange < jsonRanges.Count; iRange++)
                            {
                                Dictionary<string, object> jsonRange = jsonRanges[iRange] as Dictionary<string, object>;
                                if (jsonRange.ContainsKey("description"))
                                {
                                    component.descriptions.Add(jsonRange["description"].ToString());
                                }
                            }
                            base_component = component;
                            break;
                        }
                    case "label":
                        {
                            base_component = new Label();
                            break;
                        }
                    case "info":
                        {
                            // An info component whose gateway is eve-gui, in any letter case,
                            // becomes a plain Label with no value handling.
                            if (jsonRefComponet["gateway"].ToString().Equals("eve-gui", StringComparison.CurrentCultureIgnoreCase))
                                base_component = new Label();
                            else
                                base_component = new Info();
                            break;
                        }
                    case "info-color":
                        {
                            InfoColor component = new InfoColor();
                            // The colour strings may carry a leading #. The next six hex digits
                            // are read as RR GG BB, so #FF8000 gives 255, 128, 0, and alpha is
                            // forced to 255. Fewer than six digits make Substring throw, and the
                            // method returns null.
                            string value0 = jsonRefComponet["color-0"].ToString().Replace("#", string.Empty);
                            string value1 = jsonRefComponet["color-1"].ToString().Replace("#", string.Empty);
                            component.color0.r = Convert.ToByte(value0.Substring(0, 2), 16);
                            component.color0.g = Convert.ToByte(value0.Substring(2, 2), 16);
                            component.color0.b = Convert.ToByte(value0.Substring(4, 2), 16);
                            component.color0.a = 255;
                            component.color1.r = Convert.ToByte(value1.Substring(0, 2), 16);
                            component.color1.g = Convert.ToByte(value1.Substring(2, 2), 16);
                            component.color1.b = Convert.ToByte(value1.Substring(4, 2), 16);
                            component.color1.a = 255;
                            base_component = component;
                            break;
                        }
                    case "info-text":
                        {
                            InfoText component = new InfoText();
                            string value0 = jsonRefComponet["color-0"].ToString().Replace("#", string.Empty);
                            string value1 = jsonRefComponet["color-1"].ToString().Replace("#", string.Empty);
                            component.color0.r = Convert.ToByte(value0.Substring(0, 2), 16);
                            component.color0.g = Convert.ToByte(value0.Substring(2, 2), 16);
                            component.color0.b = Convert.ToByte(value0.Substring(4, 2), 16);
                            component.color0.a = 255;
                            component.color1.r = Convert.ToByte(value1.Substring(0, 2), 16);
                            component.color1.g = Convert.ToByte(value1.Substring(2, 2), 16);
                            component.color1.b = Convert.ToByte(value1.Substring(4, 2), 16);
                            component.color1.a = 255;
                            component.text0 = jsonRefComponet["text-0"].ToString();
                            component.text1 = jsonRefComponet["text-1"].ToString();
                            base_component = component;
                            break;
                        }
                    case "tuner":
                        {
                            Tuner component = new Tuner();
                            if (jsonRefComponet.ContainsKey("nolabel"))
                                component.noLabel = bool.Parse(jsonRefComponet["nolabel"].ToString());
                            if (jsonRefComponet.ContainsKey("min"))
                                component.min = float.Parse(jsonRefComponet["min"].ToString());
                            if (jsonRefComponet.ContainsKey("max"))
                                component.max = float.Parse(jsonRefComponet["max"].ToString());
                            if (jsonRefComponet.ContainsKey("step"))
                                component.step = float.Parse(jsonRefComponet["step"].ToString());
                            if (jsonRefComponet.ContainsKey("suffix"))
                                component.suffix = jsonRefComponet["suffix"].ToString();
                            if (jsonRefComponet.ContainsKey("digits"))
                                component.digits = int.Parse(jsonRefComponet["digits"].ToString());
                            base_component = component;
                            break;
                        }
                    case "thermostat":
                        {
                            Thermostat component = new Thermostat();
                            // Defaults of 5, 40 and 0.5 apply unless the JSON provides min, max or
                            // step.
                            component.min = 5f;
                            component.max = 40f;
                            component.step = 0.5f;
                            if (jsonRefComponet.ContainsKey("min"))
                                component.min = float.Parse(jsonRefComponet["min"].ToString());
                            if (jsonRefComponet.ContainsKey("max"))
                                component.max = float.Parse(jsonRefComponet["max"].ToString());
                            if (jsonRefComponet.ContainsKey("step"))
                                component.step = float.Parse(jsonRefComponet["step"].ToString());
                            base_component = component;
                            break;
                        }
                    case "timed-thermostat":
                        {
                            TimedThermostat component = new TimedThermostat();
                            component.min = 5f;
                            component.max = 40f;
                            component.step = 0.5f;
                            if (jsonRefComponet.ContainsKey("min"))
                                component.min = float.Parse(jsonRefComponet["min"].ToString());
                            if (jsonRefComponet.ContainsKey("max"))
                                component.max = float.Parse(jsonRefComponet["max"].ToString());
                            if (jsonRefComponet.ContainsKey("step"))
                                component.step = float.Parse(jsonRefComponet["step"].ToString());
                            base_component = component;
                            break;
                        }
                    case "datepicker":
                        {
                            base_component = new DatePicker();
                            break;
                        }
                    case "ipcamera":
                        {
                            base_component = new IPCamera();
                            break;
                        }
                    case "rgb-light":
                        {
                            base_component = new RGBLight();
                            break;
                        }
                    case "scenario":
                        {
                            Scenario component = new Scenario();
                            string gateway = jsonRefComponet["gateway"].ToString();
                            List<object> jsonGhost = null;
                            // A ghost value that is not a list counts as absent.
                            if (jsonRefComponet.ContainsKey("ghost"))
                                jsonGhost = jsonRefComponet["ghost"] as List<object>;
                            // Without a ghost list, isHardware is true unless gateway is
                            // eve-ghost, ignoring case. With a list, it also requires the list to
                            // be empty.
                            if (jsonGhost == null)
                            {
                                component.isHardware = !gateway.Equals("eve-ghost", StringComparison.OrdinalIgnoreCase);
                            }
                            else
                            {
                                component.isHardware = jsonGhost.Count == 0 && !gateway.Equals("eve-ghost", StringComparison.OrdinalIgnoreCase);
                            }
                            base_component = component;
                            break;
                        }
                    case "remoteScenario":
                        {
                            base_component = new RemoteScenario();
                            break;
                        }
                    case "seeker":
                        {
                            Seeker component = new Seeker();
                            // Only the first two entries of widget/components are used, as prev
                            // and then next. Each reference ends up with two entries in
                            // Scene.components: the placeholder Scenario and the Seeker itself.
                            // With fewer than two entries, prev and next keep empty references.
                            List<object> jsonComponents = jsonRefComponet["widget/components"] as List<object>;
                            if (jsonComponents != null && jsonComponents.Count >= 2)
                            {
                                component.prev.reference = jsonComponents[0].ToString();
                                component.next.reference = jsonComponents[1].ToString();
                                scene_update_component_reference(component.prev.reference, component.prev);
                                scene_update_component_reference(component.next.reference, component.next);
                                scene_update_component_reference(component.prev.reference, component);
                                scene_update_component_reference(component.next.reference, component);
                            }
                            base_component = component;
                            break;
                        }
                    case "navigationpad":
                        {
                            NavigationPad component = new NavigationPad();
                            float value = -1f;
                            // gui/repeattime is required. "5" gives a repeatTime of 0.5, and text
                            // that is not a number keeps -1 because the assignment only happens
                            // when TryParse succeeds.
                            string data = jsonRefComponet["gui/repeattime"].ToString();
                            if (float.TryParse(data, out value))
                            {
                                component.repeatTime = value / 10f;
                            }
                            // All nine keys must exist in the JSON; a missing one throws
                            // KeyNotFoundException, and the whole pad comes back null. "none", in
                            // any letter case, leaves a slot null. Other values are parsed as
                            // fresh global components and parented to the pad.
                            string[] widgets = { "gui/up", "gui/down", "gui/left", "gui/right", "gui/ok", "gui/f1", "gui/f2", "gui/f3", "gui/f4" };
                            for (int i = 0; i < widgets.Length; i++)
                            {
                                string key = jsonRefComponet[widgets[i]].ToString();
                                switch (widgets[i])
                                {
                                    case "gui/up":
                                        if (key.ToLower() != "none")
                                        {
                                            component.Up = parse_global_component(key);
                                            component.Up.SetParent(component);
                                        }
                                        else
                                            component.Up = null;
                                        break;
                                    case "gui/down":
                                        if (key.ToLower() != "none")
                                        {
                                            component.Down = parse_global_component(key);
                                            component.Down.SetParent(component);
                                        }
                                        else
                                            component.Down = null;
                                        break;
                                    case "gui/left":
                                        if (key.ToLower() != "none")
                                        {
                                            component.Left = parse_global_component(key);
                                            component.Left.SetParent(component);
                                        }
                                        else
                                            component.Left = null;
                                        break;
                                    case "gui/right":
                                        if (key.ToLower() != "none")
                                        {
                                            component.Right = parse_global_component(key);
                                            component.Right.SetParent(component);
                                        }
                                        else
                                            component.Right = null;
                                        break;
                                    case "gui/ok":
                                        if (key.ToLower() != "none")
                                        {
                                            component.Ok = parse_global_component(key);
                                            component.Ok.SetParent(component);
                                        }
                                        else
                                            component.Ok = null;
                                        break;
                                    case "gui/f1":
                                        if (key.ToLower() != "none")
                                        {
                                            component.F1 = parse_global_component(key);
                                            component.F1.SetParent(component);
                                        }
                                        else
                                            component.F1 = null;
                                        break;
                                    case "gui/f2":
                                        if (key.ToLower() != "none")
                                        {
                                            component.F2 = parse_global_component(key);
                                            component.F2.SetParent(component);
                                        }
                                        else
                                            component.F2 = null;
                                        break;
                                    case "gui/f3":
                                        if (key.ToLower() != "none")
                                        {
                                            component.F3 = parse_global_component(key);
                                            component.F3.SetParent(component);
                                        }
                                        else
                                            component.F3 = null;
                                        break;
                                    case "gui/f4":
                                        if (key.ToLower() != "none")
                                        {
                                            component.F4 = parse_global_component(key);
                                            component.F4.SetParent(component);
                                        }
                                        else
                                            component.F4 = null;
                                        break;
                                }
                            }
                            base_component = component;
                            break;
                        }
                    case "remotecontrol":
                        {
                            RemoteControl component = new RemoteControl();
                            // gui/rc_components holds a JSON array as text, parsed with JSON.Parse
                            // rather than fastJSON. Each item's UId goes to
                            // parse_global_component, which builds and registers a new node on
                            // every call.
                            JSONNode widgets = JSON.Parse(jsonRefComponet["gui/rc_components"].ToString());
                            for (int i = 0; i < widgets.Count; i++)
                            {
                                string key = widgets[i]["UId"];
                                SceneGraph.Base baseKey = parse_global_component(key);
                                syvelin.Eden.SceneGraph.MultimediaDevice mutltimediaDevice = parse_global_component(key) as syvelin.Eden.SceneGraph.MultimediaDevice;
                                component.multimediaDevice.Add(mutltimediaDevice);
                            }
                            base_component = component;
                            break;
                        }
                    case "listview":
                        {
                            ListView component = new ListView();

                            // Init must run before the loop, since it is what creates the
                            // components list.
                            component.Init();
                            string widgets = jsonRefComponet["gui/linkedComponents"].ToString();
                            // An empty gui/linkedComponents string leaves the list empty.
                            // Otherwise it is parsed as a JSON array of objects whose UId fields
                            // are resolved in order.
                            if (widgets != string.Empty)
                            {
                                JSONNode JNodes = JSON.Parse(widgets);
                                for (int i = 0; i < JNodes.Count; i++)
                                {
                                    string key = JNodes[i]["UId"];
                                    SceneGraph.Base baseKey = parse_global_component(key);
                                    baseKey.SetParent(component);
                                    component.components.Add(baseKey);
                                }
                            }
                            base_component = component;
                            break;
                        }
                    case "multimediadevice":
                        {
                            MultimediaDevice component = new MultimediaDevice();

                            // gui/title, gui/main, gui/key and gui/more are all required. For each
                            // of the last three, none in any letter case leaves the slot null, and
                            // any other value is parsed and parented to the device.
                            component.title = jsonRefComponet["gui/title"].ToString();
                            string navigator = jsonRefComponet["gui/main"].ToString();
                            if (navigator.ToLower() != "none")
                            {
                                component.navigator = parse_global_component(navigator) as NavigationPad;
                                component.navigator.SetParent(component);
                            }
                            else component.navigator = null;
                            if(jsonRefComponet["gui/key"].ToString().ToLower() != "none")
                            {
                                component.keyPad = parse_global_component(jsonRefComponet["gui/key"].ToString()) as KeyPad;
                                component.keyPad.SetParent(component);
                            }
                            else component.keyPad = null;

                            string more = jsonRefComponet["gui/more"].ToString();
                            if (more.ToLower() != "none")
                            {
                                component.more = parse_global_component(more);
                                component.more.SetParent(component);
                            }
                            else component.more = null;
                            base_component = component;
                            break;
                        }
                    case "keypad":
                        {
                            KeyPad component = new KeyPad();
                            // The key names fix the slot order K1 to K9, then KA, K0, KB.
                            string[] keys = { "gui/K1", "gui/K2", "gui/K3", "gui/K4", "gui/K5", "gui/K6", "gui/K7", "gui/K8", "gui/K9", "gui/KA", "gui/K0", "gui/KB" };

                            foreach (string aKeysNumber in keys)
                            {
                                try
                                {
                                    string key = jsonRefComponet[aKeysNumber].ToString();
                                    if (key.ToLower() != "none")
                                    {
                                        syvelin.Eden.SceneGraph.Base baseKey = parse_global_component(key);
                                        baseKey.SetParent(component);
                                        // Only Scenario, Pulse and Switch nodes are kept as keys.
                                        // Other kinds still get this pad as parent but occupy a
                                        // null slot.
                                        if (!(baseKey is syvelin.Eden.SceneGraph.Scenario) && !(baseKey is syvelin.Eden.SceneGraph.Pulse) && !(baseKey is syvelin.Eden.SceneGraph.Switch))
                                        {
                                            component.Keys.Add(null);
                                        }
                                        else
                                            component.Keys.Add(baseKey);
                                    }
                                    else
                                        component.Keys.Add(null);
                                }
                                catch(Exception)
                                {
                                    // Any failure for one key, including a missing JSON key or a
                                    // null parse result, yields a null slot. Each of the twelve
                                    // keys therefore adds exactly one entry.
                                    component.Keys.Add(null);
                                }
                            }
                            base_component = component;
                            break;
                        }
                    case "bargraph":
                        {
                            BarGraph component = new BarGraph();
                            // The "value" of the first gui/components entry becomes the data
                            // reference, and the BarGraph is filed under it. The range and layout
                            // settings are optional, and each one must parse when present.
                            List<object> jsonComponents = jsonRefComponet["gui/components"] as List<object>;
                            if (jsonComponents != null && jsonComponents.Count >= 1)
                            {
                                Dictionary<string, object> data = jsonComponents[0] as Dictionary<string, object>;
                                component.data.reference = data["value"].ToString();
                                scene_update_component_reference(component.data.reference, component);
                            }
                            if (jsonRefComponet.ContainsKey("gui/range-min"))
                                component.min = float.Parse(jsonRefComponet["gui/range-min"].ToString());
                            if (jsonRefComponet.ContainsKey("gui/range-max"))
                                component.max = float.Parse(jsonRefComponet["gui/range-max"].ToString());
                            if (jsonRefComponet.ContainsKey("gui/number-bars"))
                                component.bars = int.Parse(jsonRefComponet["gui/number-bars"].ToString());
                            if (jsonRefComponet.ContainsKey("gui/mode"))
                                component.mode = int.Parse(jsonRefComponet["gui/mode"].ToString());
                            if (jsonRefComponet.ContainsKey("gui/direction"))
                                component.direction = int.Parse(jsonRefComponet["gui/direction"].ToString());
                            base_component = component;
                            break;
                        }
                    case "chart":
                        {
                            base_component = new Chart();
                            break;
                        }
                    case "browser":
                        {
                            Browser component = new Browser();
                            component.url = jsonRefComponet["url/browser-url"].ToString();
                            base_component = component;
                            break;
                        }
                    case "image":
                        {
                            Image component = new Image();
                            // gui/src must be a non-empty string. parse_resource_id turns it into
                            // the storage path, and the image is added to Scene.images only when
                            // its id is not there yet.
                            if (jsonRefComponet.ContainsKey("gui/src"))
                            {
                                string src = jsonRefComponet["gui/src"] as string;
                                if (!string.IsNullOrEmpty(src))
                                {
                                    component.image.id = src;
                                    component.image.path = parse_resource_id(component.image.id);
                                    if (!string.IsNullOrEmpty(component.image.id) &&
                                        !m_scene.images.ContainsKey(component.image.id))
                                    {
                                        m_scene.images.Add(component.image.id, component.image);
                                    }
                                }
                            }
                            base_component = component;
                            break;
                        }
                    case "time":
                        {
                            base_component = new Time();
                            break;
                        }
                    case "weektimer":
                        {
                            WeekTimer component = new WeekTimer();
                            if (jsonRefComponet.ContainsKey("gui/default"))
                                component.isDefault = bool.Parse(jsonRefComponet["gui/default"].ToString());
                            base_component = component;
                            break;
                        }
                    case "weektimercalendar":
                        {
                            base_component = new WeekTimerCalendar();
                            break;
                        }
                    case "w-thermostat":
                        {
                            WidgetThermostat component = new WidgetThermostat();
                            // Scans gui/components for the first entry with gui/temperature and
                            // stops there. No match leaves temperature.reference empty.
                            List<object> jsonComponents = jsonRefComponet["gui/components"] as List<object>;
                            if (jsonComponents != null)
                            {
                                for (int iComponent = 0; iComponent < jsonComponents.Count; iComponent++)
                                {
                                    Dictionary<string, object> jsonSubComponent = jsonComponents[iComponent] as Dictionary<string, object>;
                                    if (jsonSubComponent.ContainsKey("gui/temperature"))
                                    {
                                        component.temperature.reference = jsonSubComponent["gui/temperature"].ToString();
                                        break;
                                    }
                                }
                            }
                            base_component = component;
                            break;
                        }
                    case "widget":
                        {
                            // Only the dimmer widget type is recognised; any other widget/type
                            // yields Unknown.
                            switch (jsonRefComponet["widget/type"].ToString())
                            {
                                case "dimmer":
                                    {
                                        WidgetDimmer component = new WidgetDimmer();
                                        List<object> jsonComponents = jsonRefComponet["widget/components"] as List<object>;
                                        if (jsonComponents != null)
                                        {
                                            for (int iComponent = 0; iComponent < jsonComponents.Count; iComponent++)
                                            {
                                                Dictionary<string, object> jsonSubComponent = jsonComponents[iComponent] as Dictionary<string, object>;
                                                if (jsonSubComponent.ContainsKey("switch"))
                                                {
                                                    component.power.reference = jsonSubComponent["switch"].ToString();
                                                    // The sub-node takes its name and icons from the
                                                    // referenced component JSON only when that UId is
                                                    // known. Otherwise it keeps just the reference.
                                                    if (m_jsonComponents.ContainsKey(component.power.reference))
                                                    {
                                                        Dictionary<string, object> jsonSubRefComponent =
                                                            m_jsonComponents[component.power.reference];
                                                        component.power.name = jsonSubRefComponent["name"] as string;
                                                        List<object> jsonIcons = jsonSubRefComponent["icons"] as List<object>;
                                                        for (int iIcon = 0; iIcon < jsonIcons.Count; iIcon++)
                                                            component.power.icons.Add(parse_icon(jsonIcons[iIcon] as Dictionary<string, object>));
                                                    }
                                                }
                                                else if (jsonSubComponent.ContainsKey("intensity"))
                                                {
                                                    component.intensity.reference = jsonSubComponent["intensity"].ToString();
                                                    if (m_jsonComponents.ContainsKey(component.intensity.reference))
                                                    {
                                                        Dictionary<string, object> jsonSubRefComponent =
                                                            m_jsonComponents[component.intensity.reference];
                                                        component.intensity.name = jsonSubRefComponent["name"] as string;
                                                        List<object> jsonIcons = jsonSubRefComponent["icons"] as List<object>;
                                                        for (int iIcon = 0; iIcon < jsonIcons.Count; iIcon++)
                                                        {
                                                            component.intensity.icons.Add(parse_icon(jsonIcons[iIcon] as Dictionary<string, object>));
                                                            // When the intensity entry is the first item of
                                                            // widget/components, only its first icon is taken.
                                                            // In any later position, all of its icons are added.
                                                            if (iComponent == 0)
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        base_component = component;
                                        break;
                                    }
                                default:
                                    {
                                        base_component = new Unknown();
                                        break;
                                    }
                            }
                            break;
                        }
                    default:
                        {
                            base_component = new Unknown();
                            break;
                        }
                }
            }
            catch (Exception e)
            {
            }
            // Null when a step above threw before base_component was assigned. The callers then
            // dereference the result, and their own catch blocks make them return null too.
            return base_component;
        }

        /// <summary>
        /// Builds a node for one entry of the flat, parent-linked UI. referenceUId selects the
        /// component JSON. Icons come from that component, or from the UI entry's own icon when the
        /// reference is unknown. The node is filed under the reference and its tags.
        /// </summary>
        Base parse_user_list_component(Dictionary<string, object> jsonUIComponent)
        {
            Base base_component = null;
            try
            {
                Dictionary<string, object> jsonComponent = null;
                List<object> jsonIcons = null;
                Dictionary<string, object> jsonIcon = jsonUIComponent["icon"] as Dictionary<string, object>;
                string reference = jsonUIComponent["referenceUId"].ToString();
                string type = string.Empty;
                string[] tags = null;
                bool withoutCache = false;
                if (m_jsonComponents.ContainsKey(reference))
                {
                    jsonComponent = m_jsonComponents[reference];
                    type = jsonComponent["type"].ToString();
                    if (jsonComponent.ContainsKey("cache"))
                        withoutCache = bool.Parse(jsonComponent["cache"].ToString());
                    if (jsonComponent.ContainsKey("tags"))
                    {
                        string stags = jsonComponent["tags"] as string;
                        if (!string.IsNullOrEmpty(stags))
                        {
                            // Kitchen|Light becomes [kitchen, light]. Split keeps empty parts, so
                            // a||b also files the node under an empty tag.
                            tags = stags.ToLower().Split('|');
                        }
                    }
                    jsonIcons = jsonComponent["icons"] as List<object>;
                }
                // An unknown reference leaves type empty and jsonComponent null, giving an Unknown
                // node that still carries the reference.
                base_component = parse_component(type, jsonComponent);
                base_component.reference = reference;
                base_component.tags = tags;
                base_component.withoutCache = withoutCache;
                if (jsonIcons != null)
                {
                    for (int iIcon = 0; iIcon < jsonIcons.Count; iIcon++)
                        base_component.icons.Add(parse_icon(jsonIcons[iIcon] as Dictionary<string, object>));
                }
                else
                {
                    // With no component icons available, the UI entry's own icon is used as the
                    // single icon.
                    base_component.icons.Add(parse_icon(jsonIcon));
                }

                // Tags were assigned above, so this call indexes them as well.
                scene_update_component_reference(base_component.reference, base_component);
            }
            catch (Exception e)
            {
            }
            return base_component;
        }


        /// <summary>
        /// Builds a positioned node for the nested map layout. Icons, position, scale factors and
        /// viewmode come from the UI entry itself; only type, cache and tags come from the
        /// referenced component JSON. A failure on a missing or malformed key is swallowed. The
        /// node comes back partly filled, or null if the failure came before parse_component.
        /// </summary>
        Base parse_user_map_component(Dictionary<string, object> jsonUIComponent)
        {
            Base base_component = null;
            try
            {
                Dictionary<string, object> jsonComponent = null;
                List<object> jsonIcons = jsonUIComponent["icons"] as List<object>;
                Dictionary<string, object> jsonPos = jsonUIComponent["position"] as Dictionary<string, object>;
                string reference = jsonUIComponent["reference"].ToString();
                string type = string.Empty;
                string[] tags = null;
                bool withoutCache = false;
                if (m_jsonComponents.ContainsKey(reference))
                {
                    jsonComponent = m_jsonComponents[reference];
                    type = jsonComponent["type"].ToString();
                    if (jsonComponent.ContainsKey("cache"))
                        withoutCache = bool.Parse(jsonComponent["cache"].ToString());
                    if (jsonComponent.ContainsKey("tags"))
                    {
                        string stags = jsonComponent["tags"] as string;
                        if (!string.IsNullOrEmpty(stags))
                        {
                            tags = stags.ToLower().Split('|');
                        }
                    }
                }
                base_component = parse_component(type, jsonComponent);
                base_component.reference = reference;
                base_component.tags = tags;
                base_component.withoutCache = withoutCache;
                for (int iIcon = 0; iIcon < jsonIcons.Count; iIcon++)
                    base_component.icons.Add(parse_icon(jsonIcons[iIcon] as Dictionary<string, object>));
                base_component.name = jsonUIComponent["name"] as string;
                base_component.position.x = int.Parse(jsonPos["x"].ToString());
                base_component.position.y = int.Parse(jsonPos["y"].ToString());
                base_component.scaleFactor = float.Parse(jsonUIComponent["scaleFactor"].ToString());
                base_component.scaleSize.w = float.Parse(jsonUIComponent["scaleFactorWidth"].ToString());
                base_component.scaleSize.h = float.Parse(jsonUIComponent["scaleFactorHeight"].ToString());
                base_component.viewMode = int.Parse(jsonUIComponent["viewmode"].ToString());
                // The four hide and disable keys are read together. Only disableIconComponent is
                // checked, and a missing partner key gives null through the as casts.
                if (jsonUIComponent.ContainsKey("disableIconComponent"))
                {
                    base_component.disableIcon = jsonUIComponent["disableIconComponent"] as string;
                    base_component.disableIconValue = jsonUIComponent["disableIconComponentValue"] as string;
                    base_component.hideIcon = jsonUIComponent["hideIconComponent"] as string;
                    base_component.hideIconValue = jsonUIComponent["hideIconComponentValue"] as string;
                }
                if (jsonUIComponent.ContainsKey("uiReadOnly"))
                {
                    base_component.readOnly = bool.Parse(jsonUIComponent["uiReadOnly"].ToString());
                }
                if (jsonUIComponent.ContainsKey("uiDisableCircle"))
                {
                    base_component.disableCircle = bool.Parse(jsonUIComponent["uiDisableCircle"].ToString());
                }
                scene_update_component_reference(base_component.reference, base_component);
            }
            catch (Exception e)
            {
            }
            return base_component;
        }

        /// <summary>
        /// Like parse_global_component, but it reuses the first node already built for a reference
        /// through m_linkedComponents, so repeated calls return the same instance. A reference
        /// missing from m_jsonComponents gives an Unknown node. jsonComponent is then null at the
        /// icons lookup, the exception is swallowed, and that node is returned without being cached
        /// or registered.
        /// </summary>
        Base parse_global_component_wihtout_duplicates(string reference)
        {
            Base base_component = null;
            try
            {
                Dictionary<string, object> jsonComponent = null;
                string type = string.Empty;
                string[] tags = null;
                bool withoutCache = false;
                if (m_jsonComponents.ContainsKey(reference))
                {
                    jsonComponent = m_jsonComponents[reference];
                    type = jsonComponent["type"].ToString();
                    if (jsonComponent.ContainsKey("cache"))
                        withoutCache = bool.Parse(jsonComponent["cache"].ToString());
                    if (jsonComponent.ContainsKey("tags"))
                    {
                        string stags = jsonComponent["tags"] as string;
                        if (!string.IsNullOrEmpty(stags))
                        {
                            tags = stags.ToLower().Split('|');
                        }
                    }
                }
                // A cached node is returned as is. The type and tags read above are not applied to
                // it.
                if (m_linkedComponents.ContainsKey(reference))
                {
                    base_component = m_linkedComponents[reference][0];
                }
                else
                {
                    base_component = parse_component(type, jsonComponent);
                    base_component.reference = reference;
                    base_component.tags = tags;
                    base_component.withoutCache = withoutCache;
                    List<object> jsonIcons = jsonComponent["icons"] as List<object>;
                    for (int iIcon = 0; iIcon < jsonIcons.Count; iIcon++)
                        base_component.icons.Add(parse_icon(jsonIcons[iIcon] as Dictionary<string, object>));
                    base_component.name = jsonComponent["name"] as string;

                    scene_update_component_reference(base_component.reference, base_component);
                    List<Base> components = new List<Base>();
                    components.Add(base_component);
                    m_linkedComponents.Add(reference, components);
                }

            }
            catch (Exception e)
            {
            }
            return base_component;
        }

        /// <summary>
        /// Builds a new node for a component that another component references by UId (pad buttons,
        /// keypad keys, list items, remote devices). Each call creates a fresh instance, files it
        /// in Scene.components, and appends it to the m_linkedComponents list for that reference.
        /// The component JSON must have icons and name; otherwise the node comes back unregistered.
        /// </summary>
        Base parse_global_component(string reference)
        {
            Base base_component = null;
            try
            {
                Dictionary<string, object> jsonComponent = null;
                string type = string.Empty;
                string[] tags = null;
                bool withoutCache = false;
                if (m_jsonComponents.ContainsKey(reference))
                {
                    jsonComponent = m_jsonComponents[reference];
                    type = jsonComponent["type"].ToString();
                    if (jsonComponent.ContainsKey("cache"))
                        withoutCache = bool.Parse(jsonComponent["cache"].ToString());
                    if (jsonComponent.ContainsKey("tags"))
                    {
                        string stags = jsonComponent["tags"] as string;
                        if (!string.IsNullOrEmpty(stags))
                        {
                            tags = stags.ToLower().Split('|');
                        }
                    }
                }

                base_component = parse_component(type, jsonComponent);
                base_component.reference = reference;
                base_component.tags = tags;
                base_component.withoutCache = withoutCache;
                List<object> jsonIcons = jsonComponent["icons"] as List<object>;
                for (int iIcon = 0; iIcon < jsonIcons.Count; iIcon++)
                    base_component.icons.Add(parse_icon(jsonIcons[iIcon] as Dictionary<string, object>));
                base_component.name = jsonComponent["name"] as string;

                scene_update_component_reference(base_component.reference, base_component);
                
                // Keeps every instance built for a reference in creation order. Index 0 is what
                // the no-duplicate variant reuses.
                List<Base> components = null;
                if (m_linkedComponents.ContainsKey(reference))
                {
                    components = m_linkedComponents[reference];
                }
                else
                {
                    components = new List<Base>();
                    m_linkedComponents.Add(reference, components);
                }
                components.Add(base_component);
            }
            catch (Exception e)
            {
            }
            return base_component;
        }

        /// <summary>
        /// Turns the chosen user's UI array into the Tree under m_scene, choosing the layout by the
        /// presence of parentUid. Exceptions are rethrown, so Parse fails rather than keeping a
        /// silently partial tree.
        /// </summary>
        void parse_user_ui()
        {
            try
            {
                // Assumes the map layout and switches to the linked layout as soon as one entry
                // has parentUid.
                m_scene.isGuiMapStyle = true;
                List<object> jsonComponents = m_jsonCurrentUser["UI"] as List<object>;
                for (int iComponent = 0; iComponent < jsonComponents.Count; iComponent++)
                {
                    Dictionary<string, object> jsonComponent = jsonComponents[iComponent] as Dictionary<string, object>;
                    if (jsonComponent.ContainsKey("parentUid"))
                    {
                        m_scene.isGuiMapStyle = false;
                        break;
                    }
                }
                if (m_scene.isGuiMapStyle)
                {
#region OLD GRADE
                    // Map layout: each UI entry is a MainBar, each of its maps is a TabBar, and
                    // each map's components are positioned nodes added in JSON order.
                    for (int iComponent = 0; iComponent < jsonComponents.Count; iComponent++)
                    {
                        Dictionary<string, object> jsonComponent = jsonComponents[iComponent] as Dictionary<string, object>;

                        List<object> jsonMaps = jsonComponent["maps"] as List<object>;

                        MainBar mainBar = new MainBar();
                        mainBar.scene = m_scene;
                        mainBar.icons.Add(parse_icon(jsonComponent["icon"] as Dictionary<string, object>));
                        mainBar.name = jsonComponent["name"] as string;
                        m_scene.AddChild(mainBar);
                        for (int iMap = 0; iMap < jsonMaps.Count; iMap++)
                        {
                            Dictionary<string, object> jsonMap = jsonMaps[iMap] as Dictionary<string, object>;
                            Dictionary<string, object> jsonMapColor = jsonMap["color"] as Dictionary<string, object>;
                            List<object> jsonMapComponents = jsonMap["components"] as List<object>;

                            TabBar tabBar = new TabBar();
                            tabBar.scene = m_scene;
                            tabBar.icons.Add(parse_icon(jsonMap["icon"] as Dictionary<string, object>));
                            tabBar.name = jsonMap["name"] as string;
                            // R, G and B must be decimal texts from 0 to 255. byte.Parse throws on
                            // anything else, and that fails the whole Parse.
                            tabBar.color.r = byte.Parse(jsonMapColor["R"].ToString());
                            tabBar.color.g = byte.Parse(jsonMapColor["G"].ToString());
                            tabBar.color.b = byte.Parse(jsonMapColor["B"].ToString());
                            tabBar.color.a = 255;
                            // A missing or empty background leaves the tab without one. A
                            // non-empty id is turned into a storage path and queued for loading
                            // once.
                            string background = jsonMap["background"] as string;
                            if (!string.IsNullOrEmpty(background))
                            {
                                tabBar.background.id = background;
                                tabBar.background.path = parse_resource_id(tabBar.background.id);
                                if (!string.IsNullOrEmpty(tabBar.background.id) &&
                                    !m_scene.images.ContainsKey(tabBar.background.id))
                                {
                                    m_scene.images.Add(tabBar.background.id, tabBar.background);
                                }
                            }
                            mainBar.AddChild(tabBar);
                            if (jsonMapComponents.Count > 0)
                            {
                                for (int iMapComponent = 0; iMapComponent < jsonMapComponents.Count; iMapComponent++)
                                {
                                    Base component = parse_user_map_component(jsonMapComponents[iMapComponent] as Dictionary<string, object>);
                                    // A null component aborts the parse with an InvalidPointer
                                    // error instead of leaving a gap in the tab.
                                    if (component == null)
                                        throw new syvelinException(EError.InvalidPointer, "component == null");
                                    component.scene = m_scene;
                                    tabBar.AddChild(component);
                                }
                            }
                        }
                    }
#endregion  
                }
                else
                {
                    // Linked layout in two passes. The first pass creates one node per UId and
                    // records each child's parent UId; the second attaches children once every
                    // node exists.
                    Dictionary<string, Tree> dicTrees = new Dictionary<string, Tree>();
                    Dictionary<string, string> dicTreesLinks = new Dictionary<string, string>();
                    for (int iComponent = 0; iComponent < jsonComponents.Count; iComponent++)
                    {
                        Dictionary<string, object> jsonComponent = jsonComponents[iComponent] as Dictionary<string, object>;
                        string UId = jsonComponent["UId"].ToString();
                        // An entry without parentUid is a top-level MainBar and is attached to the
                        // scene immediately.
                        if (!jsonComponent.ContainsKey("parentUid"))
                        {
                            MainBar mainBar = new MainBar();
                            mainBar.scene = m_scene;
                            mainBar.icons.Add(parse_icon(jsonComponent["icon"] as Dictionary<string, object>));
                            mainBar.name = jsonComponent["name"] as string;
                            m_scene.AddChild(mainBar);
                            dicTrees.Add(UId, mainBar);
                        }
                        else
                        {
                            string refUId = jsonComponent["parentUid"].ToString();
                            // An entry with a parent but no referenceUId is a TabBar. One with
                            // referenceUId is a component resolved through
                            // parse_user_list_component.
                            if (!jsonComponent.ContainsKey("referenceUId"))
                            {
                                TabBar tabBar = new TabBar();
                                tabBar.scene = m_scene;
                                tabBar.icons.Add(parse_icon(jsonComponent["icon"] as Dictionary<string, object>));
                                tabBar.name = jsonComponent["name"] as string;
                                dicTrees.Add(UId, tabBar);
                            }
                            else
                            {
                                Base component = parse_user_list_component(jsonComponent);
                                component.name = jsonComponent["name"] as string;
                                if (component == null)
                                    throw new syvelinException(EError.InvalidPointer, "component == null");
                                component.scene = m_scene;
                                dicTrees.Add(UId, component);
                            }
                            // A repeated UId makes either Add throw, which fails the parse.
                            dicTreesLinks.Add(UId, refUId);
                        }
                    }
                    // Link childs
                    foreach (KeyValuePair<string, string> pair in dicTreesLinks)
                    {
                        // Because links are applied after every node exists, a child may come
                        // before its parent in the array. A parentUid that matches no entry throws
                        // KeyNotFoundException, which is rethrown.
                        Tree parent = dicTrees[pair.Value];
                        parent.AddChild(dicTrees[pair.Key]);
                    }
                    dicTrees.Clear();
                    dicTrees = null;
                    dicTreesLinks.Clear();
                    dicTreesLinks = null;
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Copies the user's scene-wide settings into m_scene. name and description are required,
        /// and the rest are optional. Exceptions are swallowed, so a malformed field leaves every
        /// setting after it at its current value without failing Parse.
        /// </summary>
        void parse_user_root()
        {
            try
            {
                m_scene.name = m_jsonCurrentUser["name"].ToString();
                m_scene.description = m_jsonCurrentUser["description"].ToString();
                m_scene.isArabic = false;
                if (m_jsonCurrentUser.ContainsKey("isArabic"))
                {
                    // TryParse writes false into isArabic when the text is not a boolean, and the
                    // line inside repeats that explicitly.
                    if (!bool.TryParse(m_jsonCurrentUser["isArabic"].ToString(), out m_scene.isArabic))
                    {
                        m_scene.isArabic = false;
                    }
                }
                if (m_jsonCurrentUser.ContainsKey("canvas"))
                {
                    Dictionary<string, object> jsonCanvas = m_jsonCurrentUser["canvas"] as Dictionary<string, object>;
                    m_scene.canvas.w = int.Parse(jsonCanvas["w"].ToString());
                    m_scene.canvas.h = int.Parse(jsonCanvas["h"].ToString());
                }
                if (m_jsonCurrentUser.ContainsKey("leftBar"))
                {
                    // The presence of leftBar implies that topBar, flipLeftBar and flipTopBar are
                    // present too. Each must parse.
                    m_scene.mainBarWidth = int.Parse(m_jsonCurrentUser["leftBar"].ToString());
                    m_scene.tabBarHeight = int.Parse(m_jsonCurrentUser["topBar"].ToString());
                    m_scene.isMainBarFlipped = bool.Parse(m_jsonCurrentUser["flipLeftBar"].ToString());
                    m_scene.isTabBarFlipped = bool.Parse(m_jsonCurrentUser["flipTopBar"].ToString());
                }
                if (m_jsonCurrentUser.ContainsKey("barColor"))
                {
                    string barColor = m_jsonCurrentUser["barColor"].ToString();
                    if (!string.IsNullOrEmpty(barColor))
                    {
                        // Read as eight hex digits RRGGBBxx, where the lowest byte is ignored. For
                        // example, 336699FF gives r 0x33, g 0x66, b 0x99. Int32.Parse with
                        // HexNumber accepts values up to FFFFFFFF as negative ints, and the
                        // shift-and-mask still extracts the right bytes.
                        int hex = Int32.Parse(barColor, System.Globalization.NumberStyles.HexNumber);
                        m_scene.barsColors.r = (byte)((hex >> 24) & 0xFF);
                        m_scene.barsColors.g = (byte)((hex >> 16) & 0xFF);
                        m_scene.barsColors.b = (byte)((hex >> 8) & 0xFF);
                    }
                    else
                        m_scene.barsColors.r = m_scene.barsColors.g = m_scene.barsColors.b = 0;
                }
                if (m_jsonCurrentUser.ContainsKey("barAlpha"))
                {
                    string barAlpha = m_jsonCurrentUser["barAlpha"] as string;
                    if (!string.IsNullOrEmpty(barAlpha))
                    {
                        // A percentage becomes a byte by truncation: 50 gives 127.5, stored as
                        // 127, and 100 gives 255.
                        m_scene.barsColors.a = (byte)(((float.Parse(barAlpha)) / 100f) * 255f);
                    }
                    else
                        m_scene.barsColors.a = 255;
                }
                else
                    m_scene.barsColors.a = 255;
                if (m_jsonCurrentUser.ContainsKey("barBlur"))
                {
                    m_scene.isBlurred = bool.Parse(m_jsonCurrentUser["barBlur"].ToString());
                }
                if (m_jsonCurrentUser.ContainsKey("logoutIcon"))
                {
                    // The logout icon goes into the Scene's standalone logoutIcon holder, which is
                    // not part of the tree.
                    m_scene.logoutIcon.icons.Add(parse_icon(m_jsonCurrentUser["logoutIcon"] as Dictionary<string, object>));
                }
                if (m_jsonCurrentUser.ContainsKey("backgroundImage"))
                {
                    // The background image is only queued for loading. No Scene field keeps it, so
                    // it is reachable only through Scene.images by its id.
                    SourceImage background = new SourceImage();
                    background.id = m_jsonCurrentUser["backgroundImage"] as string;
                    background.path = parse_resource_id(background.id);
                    if (!string.IsNullOrEmpty(background.id) && !m_scene.images.ContainsKey(background.id))
                    {
                        m_scene.images.Add(background.id, background);
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Builds an Icon from its JSON and registers the pan image it comes from. It always
        /// returns an Icon: on any failure the fields set so far are kept and the texture transform
        /// is not computed, so it stays zero.
        /// </summary>
        Icon parse_icon(Dictionary<string, object> jsonIcon)
        {
            Icon icon = new Icon();
            try
            {
                Dictionary<string, object> jsonPos = jsonIcon["position"] as Dictionary<string, object>;
                Dictionary<string, object> jsonColor = jsonIcon["color"] as Dictionary<string, object>;
                Dictionary<string, object> jsonSize = jsonIcon["size"] as Dictionary<string, object>;
                Dictionary<string, object> jsonSetSize = jsonIcon["setSize"] as Dictionary<string, object>;
                icon.position.x = int.Parse(jsonPos["x"].ToString());
                icon.position.y = int.Parse(jsonPos["y"].ToString());
                icon.color.r = byte.Parse(jsonColor["R"].ToString());
                icon.color.g = byte.Parse(jsonColor["G"].ToString());;
                icon.color.b = byte.Parse(jsonColor["B"].ToString());
                icon.color.a = 255;
                icon.size.w = int.Parse(jsonSize["w"].ToString());
                icon.size.h = int.Parse(jsonSize["h"].ToString());
                icon.canvasSize.w = int.Parse(jsonSetSize["w"].ToString());
                icon.canvasSize.h = int.Parse(jsonSetSize["h"].ToString());
                icon.scaleFactor = float.Parse(jsonIcon["scaleFactor"].ToString());
                icon.enableColors = bool.Parse(jsonIcon["enableColors"].ToString());
                if (jsonIcon.ContainsKey("status"))
                    icon.status = int.Parse(jsonIcon["status"].ToString());
                icon.srcId = jsonIcon["srcId"] as string;
                // The pan must be listed in Application.iconsPans. Its image enters Scene.images
                // once, keyed by pan id, and icons sharing a pan share that entry.
                if (m_mapIconsPans.ContainsKey(icon.srcId))
                {
                    SourceImage src = m_mapIconsPans[icon.srcId];
                    if (!string.IsNullOrEmpty(src.id) && !m_scene.images.ContainsKey(src.id))
                    {
                        m_scene.images.Add(src.id, src);
                    }
                }
                else
                {
                    throw new syvelinException(EError.Failed, "No " + icon.srcId + " found in m_mapIconsPans");
                }

                Icon.ComputeTextureTransform(icon);
            }
            catch (Exception e)
            {
            }
            return icon;
        }

        /// <summary>
        /// Normalises a resource path for the storage loader. ../img/a.png becomes /img/a.png,
        /// because everything up to the first ../ plus its two dots is removed. ./img/a.png becomes
        /// img/a.png, and null or empty input is returned as given.
        /// </summary>
        string parse_resource_id(string resource)
        {
            string resourceResult = resource;
            try
            {
                if (!string.IsNullOrEmpty(resource))
                {
                    int pos = resource.IndexOf("../");
                    if (pos > -1)
                    {
                        resourceResult = resource.Substring(pos + 2);
                    }
                    else if (resource.StartsWith("./"))
                    {
                        resourceResult = resource.Substring(2);
                    }
                }
            }
            catch (Exception e)
            {
            }
            return resourceResult;
        }

        /// <summary>
        /// Loads the bytes for one registered image from the project store at m_dbPath, and loads
        /// pathSelected only when it is set. Any failure becomes an EError.Failed exception naming
        /// the file that was being loaded.
        /// </summary>
        void load_images_from_db(SourceImage image)
        {
            string data_filename = string.Empty;
            try
            {
                // Images not in Scene.images under their id are skipped. Parse only passes entries
                // from that dictionary.
                if (m_scene.images.ContainsKey(image.id))
                {
                    data_filename = image.path;
                    image.data = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, data_filename, false);
                    if (!string.IsNullOrEmpty(image.pathSelected))
                    {
                        data_filename = image.pathSelected;
                        image.dataSelected = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, data_filename, false);
                    }
                }
            }
            catch (Exception e)
            {
                throw new syvelinException(EError.Failed, "Can not load resource " + data_filename);
            }
        }

        /// <summary>
        /// Appends item to the list for reference, creating the list on first use, then adds it to
        /// the list of each of its tags. There is no duplicate check, so registering the same node
        /// twice lists it twice.
        /// </summary>
        void scene_update_component_reference(string reference, Base item)
        {
            if (m_scene.components.ContainsKey(reference))
            {
                List<Base> items = m_scene.components[reference];
                items.Add(item);
            }
            else
            {
                List<Base> items = new List<Base>();
                items.Add(item);
                m_scene.components.Add(reference, items);
            }
            if (item.tags != null)
            {
                for (int j = 0; j < item.tags.Length; j++)
                {
                    scene_update_component_tags_reference(item.tags[j], item);
                }
            }
        }

        /// <summary>
        /// The same append-or-create step for one tag key of Scene.componentsTags.
        /// </summary>
        void scene_update_component_tags_reference(string reference, Base item)
        {
            if (m_scene.componentsTags.ContainsKey(reference))
            {
                List<Base> items = m_scene.componentsTags[reference];
                items.Add(item);
            }
            else
            {
                List<Base> items = new List<Base>();
                items.Add(item);
                m_scene.componentsTags.Add(reference, items);
            }
        }

        /// <summary>
        /// Empties every table that exists only for parsing. The JSON dictionaries and lists are
        /// cleared in place rather than just dropped, so any other holder of those objects sees
        /// them empty as well. m_dbPath is kept because image loading runs afterwards.
        /// </summary>
        void destroy_parse_source_data()
        {
            try
            {
                m_mapIconsPans.Clear();
                m_jsonComponents.Clear();
                if (m_jsonCurrentUser != null)
                {
                    m_jsonCurrentUser.Clear();
                    m_jsonCurrentUser = null;
                }
                if (m_jsonIconsPans != null)
                {
                    m_jsonIconsPans.Clear();
                    m_jsonIconsPans = null;
                }
                if (m_jsonRoot != null)
                {
                    m_jsonRoot.Clear();
                    m_jsonRoot = null;
                }
                m_linkedComponents.Clear();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Project location handed to the storage layer. It is set by Parse and still read after
        /// the parse tables are cleared.
        /// </summary>
        string m_dbPath = string.Empty;
        /// <summary>
        /// Maps each UId to its component JSON object. Parse fills it before any UI parsing, and
        /// destroy_parse_source_data clears it.
        /// </summary>
        Dictionary<string, Dictionary<string, object>> m_jsonComponents = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>
        /// Maps each reference to the nodes built by the global parsers. It exists only for the
        /// duration of one Parse.
        /// </summary>
        Dictionary<string, List<Base>> m_linkedComponents = new Dictionary<string, List<Base>>();
        Dictionary<string, object> m_jsonRoot = null;
        List<object> m_jsonIconsPans = null;
        /// <summary>
        /// Maps each pan id to the SourceImage built from iconsPans. parse_icon requires every
        /// srcId to be present here.
        /// </summary>
        Dictionary<string, SceneGraph.SourceImage> m_mapIconsPans = new Dictionary<string, SceneGraph.SourceImage>();
        Dictionary<string, object> m_jsonCurrentUser = null;
        /// <summary>
        /// Tree whose only child, after init_members, is the current Scene.
        /// </summary>
        Tree m_root = new Tree();
        Scene m_scene = null;
    }
}
