/*
 * Builds GUI rows for RGB lights and remote controls from scene-graph nodes and wires them in both
 * directions. User actions on a row or its popup write values into the node, and node changes
 * flagged Model are forwarded through m_eve.DispatchNodeValue. Changes flagged Eve are pushed back
 * into the row and into the popup if one is open. Each popup is built on demand from the pick
 * button. Its close handler releases the callbacks and references the popup needs, and for the
 * remote it also lets the next pick build a new one.
 */
using System;
using System.Collections.Generic;
using System.Security;

using syvelin;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity.Gui;

using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public partial class msSceneController {
    /// <summary>
    /// Supplies the popup header icon texture, looked up by selectedIcon.srcId when a popup opens.
    /// </summary>
    syvelin.Unity.ResourcesManager m_resources;
    /// <summary>
    /// Any value other than "OFF", including null, makes each new row get the shared
    /// componentFlagPath prefab.
    /// </summary>
    string TypeUIFlag;

    /// <summary>
    /// Expects node to be an RGBLight; the as-cast gives null for other types, and rgb.name then
    /// throws. The locals below are captured by the callbacks and shared between them, so the
    /// popup's open or closed state survives between clicks.
    /// </summary>
    public void construct_rgbLight(System.Collections.Generic.List<syvelinAbstractGui3dEveRowProController> list, syvelin.Eden.SceneGraph.Base node) {
        syvelin.Eden.SceneGraph.RGBLight rgb = node as syvelin.Eden.SceneGraph.RGBLight;
        syvelinIGui3dEveRGBRowProController cnt = msTest.create_RGBRow(rgb.name);
        // Stays true while no popup is open; the brightness callback reads it so row brightness
        // changes do not write the light while the picker is in use.
        bool popUpisClose = true;
        syvelinIGui3dEveRGBProController rgbPopUp = null;
        switch (TypeUIFlag)
        {
            case "OFF":
                break;
            default:
                cnt.componentFlagPath = "Flexa/Evaq dynamic content/Flexa folder management/Flexa 3D UI prefabs/Content prefabs/Flexa_Pos_BT_ItemValue_CompAll_Prefab";
                break;
        }

        cnt.onSwitchClickCallback = new syvelinGui3dEveRGBRowProEvent(
                delegate(syvelinIGui3dEveRGBRowProController sender)
                {
                    // Switching on writes opaque white and switching off writes fully transparent
                    // black, both packed to the node's uint colour format.
                    if (sender.SwitchValue)
                    {
                        rgb.SetValue(syvelinMathUtility.ColorUint32FromColor(new UnityEngine.Color(1, 1, 1, 1)));
                    }
                    else
                    {
                        rgb.SetValue(syvelinMathUtility.ColorUint32FromColor(new UnityEngine.Color(0, 0, 0, 0)));
                    }
                }
            );

        cnt.onPickClickCallback = new syvelinGui3dEveRGBRowProEvent(
            delegate(syvelinIGui3dEveRGBRowProController sender)
            {
                popUpisClose = false;

                // Each pick replaces this.popup with a new instance. The header icon below is
                // taken from selectedIcon, not from the light.
                this.popup = msTest.create_popUp();

                this.popup.iconTexture = m_resources.GetTexture2D(selectedIcon.srcId);
                if (selectedIcon.enableColors)
                {
                    this.popup.iconColor = new Color32(selectedIcon.color.r, selectedIcon.color.g, selectedIcon.color.b, selectedIcon.color.a);
                }
                else
                {
                    this.popup.iconColor = Color.white;
                }
                this.popup.iconTextureOffset = new Vector2(selectedIcon.textureTransform.offset[0], selectedIcon.textureTransform.offset[1]);
                this.popup.iconTextureSize = new Vector2(selectedIcon.textureTransform.size[0], selectedIcon.textureTransform.size[1]);

                this.popup.title = rgb.name;
                rgbPopUp = msTest.create_color(this.popup.title);

                // The picker fills the popup minus one row height and moves down by that height,
                // leaving room for the header row. The 0.001 z offset keeps it on a separate depth
                // plane from the popup body.
                rgbPopUp.item.size = new Vector3(this.popup.item.size.x, this.popup.item.size.y - msUtility.CalculateHeightRow(0));
                rgbPopUp.item.transform.localPosition = new Vector3(this.popup.item.transform.localPosition.x,
                        this.popup.item.transform.localPosition.y - msUtility.CalculateHeightRow(0.00f), 
                        this.popup.item.transform.localPosition.z - 0.001f);

                this.popup.list.AddItem(rgbPopUp);

                // Seeds the picker with the light's current colour so it opens on the stored
                // value.
                rgbPopUp.SetColor(syvelinMathUtility.ColorFromUint32(rgb.value));

                List<ColorPreset> presets = rgb.scene.colorPresets;

            // Clearing the preset callbacks on close matters because they capture rgbPopUp, which
            // is nulled here. An Eve update arriving after close would otherwise call
            // SetPresetColor on null.
            this.popup.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController s)
            {
                foreach (ColorPreset item in presets)
                {
                    item.onValueChangeCallback = null;
                }
                
                rgbPopUp = null;
                popUpisClose = true;
            };

            // Copies presets into the picker in list order, so list index i maps to picker slot i.
            int count = 0;
            foreach (ColorPreset item in presets)
            {
                rgbPopUp.SetPresetColor(count, syvelinMathUtility.ColorFromUint32(item.value));
                count++;
            }
            rgbPopUp.onColorPresetChangeCallback +=
            delegate(syvelinIGui3dEveRGBProController picker, int id, Color color)
            {
                // Keeps hue and saturation from the chosen colour but takes brightness from the
                // preset button's shadeAlpha. For example, a full-brightness red with shadeAlpha
                // 0.5 is stored as a half-brightness red.
                var hsb = new HSBColor(color);
                hsb.b = picker.GetPresetButton(id).shadeAlpha;
               
                presets[id].SetValue(syvelinMathUtility.ColorUint32FromColor(hsb.ToColor()));
            };

            // The light is written only on mouse-up and on preset click, not on every drag step of
            // the picker.
            rgbPopUp.onMouseUpCallback +=
                delegate(syvelinIGui3dEveRGBProController picker, UnityEngine.Color color)
                {
                    rgb.SetValue(syvelinMathUtility.ColorUint32FromColor(color));
                };
            rgbPopUp.onColorPresetClickCallback +=
                delegate(syvelinIGui3dEveRGBProController picker, int id, Color color)
                {
                    rgb.SetValue(syvelinMathUtility.ColorUint32FromColor(color));
                };

            // Hooks the first twelve presets, so the scene's colorPresets must hold at least
            // twelve entries or List indexing throws.
            for (int i = 0; i < 12; i++)
            {
                ColorPreset item = presets[i];
                item.onValueChangeCallback += delegate(Base senders, EChanger eChanger)
                {
                    // Model changes go out to m_eve. Eve changes refresh the picker slot chosen by
                    // the preset's reference.
                    switch (eChanger)
                    {
                        case EChanger.Model:
                            {
                                m_eve.DispatchNodeValue(senders);
                                break;
                            }
                        case EChanger.Eve:
                            {
                                // References "10001" to "10012" map to picker slots 0 to 11; other
                                // references are ignored.
                                switch (senders.reference)
                                {
                                    case "10001": rgbPopUp.SetPresetColor(0, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    case "10002": rgbPopUp.SetPresetColor(1, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    case "10003": rgbPopUp.SetPresetColor(2, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    case "10004": rgbPopUp.SetPresetColor(3, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    case "10005": rgbPopUp.SetPresetColor(4, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    case "10006": rgbPopUp.SetPresetColor(5, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    case "10007": rgbPopUp.SetPresetColor(6, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    case "10008": rgbPopUp.SetPresetColor(7, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    case "10009": rgbPopUp.SetPresetColor(8, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    case "10010": rgbPopUp.SetPresetColor(9, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    case "10011": rgbPopUp.SetPresetColor(10, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    case "10012": rgbPopUp.SetPresetColor(11, syvelinMathUtility.ColorFromUint32((senders as ColorPreset).value)); break;
                                    default: break;
                                }
                                break;
                            }
                    }
                };
            }

            syvelin.Unity.Gui.System.ShowLayerPopUp(this.popup);
        });
        // Row brightness is applied only while no popup is open.
        cnt.onBrightnessClickCallback = new syvelinGui3dEveRGBRowProEvent(
            delegate(syvelinIGui3dEveRGBRowProController senderBr)
            {
                if (popUpisClose)
                {
                    rgb.SetValue(syvelinMathUtility.ColorUint32FromColor(senderBr.getBrightness()));
                }
                
            });
        // Subscribed with += on every construct call for this node. Model shows the feedback bar
        // until the matching Eve change hides it and repaints the row colour.
        rgb.onValueChangeCallback +=
delegate(Base sender, EChanger eChanger)
{
    switch (eChanger)
    {
        case EChanger.Model:
            {

                m_eve.DispatchNodeValue(sender);
                cnt.isFeedbackBarVisible = true;
                break;
            }
        case EChanger.Eve:
            {
                cnt.isFeedbackBarVisible = false;
                cnt.setColor(syvelinMathUtility.ColorFromUint32(rgb.value));

                // Null once the popup has closed, so only an open picker is updated.
                if (rgbPopUp != null)
                {
                    rgbPopUp.SetColor(syvelinMathUtility.ColorFromUint32(rgb.value));
                }
                break;
            }
    }
};
        // Forwards row clicks to the shared click handler, together with the node the row was
        // built for.
        cnt.onClickCallback = delegate(syvelinIGui3dEveRowProController sender)
        {
            this._onClickedCallback(cnt, node);

        };

        list.Add(cnt);
    }

    /// <summary>
    /// Expects node to be a RemoteControl; any other type gives null through the as-cast, and
    /// remote.name then throws.
    /// </summary>
    public void construct_remoteControl(System.Collections.Generic.List<syvelin.Unity.Gui.syvelinAbstractGui3dEveRowProController> list, syvelin.Eden.SceneGraph.Base node)
    {

        syvelin.Eden.SceneGraph.RemoteControl remote = node as syvelin.Eden.SceneGraph.RemoteControl;
        syvelinIGui3dEveRemoteControlProController cnt = msTest.create_remote(remote.name);
        switch (TypeUIFlag)
        {
            case "OFF":
                break;
            default:
                cnt.componentFlagPath = "Flexa/Evaq dynamic content/Flexa folder management/Flexa 3D UI prefabs/Content prefabs/Flexa_Pos_BT_ItemValue_CompAll_Prefab";
                break;
        }
    
    cnt.onSwitchClickCallback = new syvelinGui3dEveRowProEvent(
    delegate(syvelinIGui3dEveRowProController row)
    {
        // Treats the row value as a switch at a 0.5 threshold: 0.7 writes 1 and 0.3 writes 0,
        // always into the row's index with 0 as the second argument.
        remote.SetValue(row.Index, 0, row.Value >= 0.5f ? 1 : 0);
    }
);

        // The row itself ignores Eve changes; only Model changes are forwarded. Popup updates come
        // from the separate handler added when a popup opens.
        remote.onValueChangeCallback += new Base.PtrOnValueChangeCallback(
            delegate (Base sender, EChanger eChanger)
            {
                switch (eChanger)
                {
                    case EChanger.Model:
                        {
                            m_eve.DispatchNodeValue(sender);

                            break;
                        }
                    case EChanger.Eve:
                        {
                            break;
                        }
                }
            });

        syvelin.Eden.SceneGraph.Base[] arrayWithValue = remote.multimediaDevice.ToArray();
        // The pick callback, and with it the popup, is wired only inside this branch.
        if (arrayWithValue != null)
        {
            // Captured by the pick callback: null means no popup is open, so a pick builds one,
            // and otherwise the same pick hides it.
            syvelinIGui3dEveRemoteControlProController remotePopUp = null;
            cnt.onPickClickCallback = new syvelinGui3dEveRowProEvent(
            delegate(syvelinIGui3dEveRowProController row)
            {

                if (remotePopUp == null)
                {

                    this.popup = msTest.create_popUp();

                    this.popup.iconTexture = m_resources.GetTexture2D(selectedIcon.srcId);
                    if (selectedIcon.enableColors)
                    {
                        this.popup.iconColor = new Color32(selectedIcon.color.r, selectedIcon.color.g, selectedIcon.color.b, selectedIcon.color.a);
                    }
                    else
                    {
                        this.popup.iconColor = Color.white;
                    }
                    this.popup.iconTextureOffset = new Vector2(selectedIcon.textureTransform.offset[0], selectedIcon.textureTransform.offset[1]);
                    this.popup.iconTextureSize = new Vector2(selectedIcon.textureTransform.size[0], selectedIcon.textureTransform.size[1]);

                    popup.title = remote.name;

                    remotePopUp = msTest.create_remote(this.popup.title);
                    // Same layout as the RGB picker: one row height below the popup header and
                    // 0.001 off on z.
                    remotePopUp.item.size = new Vector3(this.popup.item.size.x, this.popup.item.size.y - msUtility.CalculateHeightRow(0));
                    remotePopUp.item.transform.localPosition = new Vector3(this.popup.item.transform.localPosition.x,
                            this.popup.item.transform.localPosition.y - msUtility.CalculateHeightRow(0.00f), 
                            this.popup.item.transform.localPosition.z - 0.001f);
                    this.popup.list.AddItem(remotePopUp);

                    // Shows the remote's current index when the popup opens.
                    remotePopUp.SetValue(remote.index);

                    // Declared before the close delegate and assigned afterwards, so the close
                    // delegate's capture sees the final handler and can unsubscribe it.
                    Base.PtrOnValueChangeCallback popupValueHandler = null;
                    // Close undoes every subscription made for this popup and nulls remotePopUp,
                    // so the next pick builds a new popup instead of hiding.
                    this.popup.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController s)
                    {
                        remote.onValueChangeCallback -= popupValueHandler;
                        remotePopUp.onSwitchValueChangeCallback = null;
                        s.onTimeExpiredCallback = null;
                        remotePopUp = null;
                    };

                    popupValueHandler =
                        delegate(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
                        {

                            switch (eChanger)
                            {
                                case EChanger.Model:
                                    {
                                        m_eve.DispatchNodeValue(sender);

                                        break;
                                    }
                                case EChanger.Eve:
                                    {
                                        // Guards against an Eve change that arrives while the
                                        // popup is being closed, after remotePopUp has been
                                        // nulled.
                                        if (remotePopUp != null)
                                            remotePopUp.SetValue(remote.index);
                                        break;
                                    }
                            }
                        };
                    // Added next to the row's handler, so while the popup is open a Model change
                    // is dispatched once by each handler.
                    remote.onValueChangeCallback += popupValueHandler;
                    // Uses the same 0.5 threshold as the row switch, writing into the index
                    // reported by the popup row.
                    remotePopUp.onSwitchValueChangeCallback +=
                        delegate(syvelinIGui3dEveRowProController senders)
                        {
                            remote.SetValue(senders.Index, 0, senders.Value >= 0.5f ? 1 : 0);
                        };

                    syvelin.Unity.Gui.System.ShowLayerPopUp(popup);
                }
                else
                {
                    // A second pick while the popup is open hides the layer. Whether onClosePopUp
                    // then runs and resets remotePopUp depends on HideLayerPopUp.
                    syvelin.Unity.Gui.System.HideLayerPopUp();
                }

            });


        }

        // The row is added whether or not a popup was wired.
        list.Add(cnt);
    }
}
