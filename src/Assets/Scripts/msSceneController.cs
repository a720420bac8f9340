/*
 * Builds one 3D GUI row or icon controller for a scene-graph node, picking the kind of row from
 * the node's eType, and returns it to the caller. For each kind it creates the controller through
 * msTest, copies the node's current value into it, and subscribes handlers in both directions:
 * node-side value-change callbacks hide the row's feedback bar or refresh its state, and for many
 * kinds user input on the row is written back into the node. Most row cases also take the next of
 * two alternating skin background colors from the shared rowBkgColorA flag, stretch to rowList's
 * width, show a submenu arrow that forwards clicks to _onClickedCallback when the node has
 * children, and finish with buildRowComponent. An exception while building a row is caught and
 * replaced by an error row. The TabBar and MainBar icon cases have no such guard, and MainBar
 * advances the shared iconID counter.
 */
using System;
using UnityEngine;
using static syvelin.Eden.SceneGraph;
using ArabicSupport;
using UnityEngine.UI;

public partial class msSceneController
{
        /// <summary>
        /// Returns the built controller, an error row when a guarded case throws, or null when
        /// node.eType matches no case, because item starts as null and the switch has no default
        /// branch. m_resources supplies textures by source id. Each call can change the fields
        /// rowBkgColorA, popup and iconID, so the order in which nodes are passed in decides the
        /// color banding of the rows and the ids the main bar icons receive.
        /// </summary>
        private syvelinIGui3dBaseController CreateGfxComponent(syvelin.Eden.SceneGraph.Base node, syvelin.Unity.ResourcesManager m_resources) {
            
            syvelinIGui3dBaseController item = null;
            // Each case casts node with the as operator to its concrete class. If a node's eType
            // does not match its runtime class, the cast yields null and the first member access
            // on it throws; in the guarded cases that exception ends in the catch block and the
            // node is shown as an error row.
            switch (node.eType) {
            case syvelin.Eden.SceneGraph.EType.Combo: {

                try
                {
                    // Combo: a drop-down row whose entries come from the node's descriptions and
                    // icons collections, read side by side by index, and whose selected entry is
                    // the node's value used as an index into them.
                    syvelinIGui3dEveRowDropDownProController dd = msTest.create_rowDropDown(node.name);
                    syvelin.Eden.SceneGraph.Combo cmb = node as syvelin.Eden.SceneGraph.Combo;
					dd.isReadOnly = cmb.onlyView;

					// A node that is still waiting for the answer to an earlier change gets its
					// feedback bar shown at once. A row rebuilt while a request is pending
					// therefore keeps showing that state until the node's value-change callback
					// below hides the bar. The same step appears in most of the cases that follow.
					if (cmb.isWaitingResponse)
					{
						dd.isFeedbackBarVisible = true;
					}

                    // Callback to notify to the server the value changed
                    cmb.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        // Runs when the node reports a value change. It only logs the new value
                        // and hides the bar; it does not change the drop-down's selected item, so
                        // the row keeps whatever entry was selected last.
                        Debug.Log("CMB VALUE: "+cmb.value);
                        //Hide feedback waiting response
                        dd.isFeedbackBarVisible = false;
                    };

                    item = dd;

                    //Load content items
                    for (int i = 0; i < cmb.descriptions.Count; i++) {

                        // The loop is bounded by descriptions.Count, so icons must hold at least
                        // as many entries. If it is shorter, the index throws and the whole combo
                        // becomes an error row. Entry i takes description i together with the
                        // texture, color and texture transform of icon i.
                        Texture2D itemIcon = m_resources.GetTexture2D(cmb.icons[i].srcId);
                        Color32 itemColor = new Color32(cmb.icons[i].color.r, cmb.icons[i].color.g, cmb.icons[i].color.b, cmb.icons[i].color.a);

                        //Add to the dropDown
                        dd.dropDown.AddItem(
                            cmb.descriptions[i], 
                            itemColor, 
                            itemIcon,
                            msUtility.textureTransform(cmb.icons[i].textureTransform.size, cmb.icons[i].textureTransform.offset)
                        );
                    }

                    // The node's value is used directly as the selected index: a value of 2
                    // selects the third description added by the loop above.
                    dd.dropDown.selectedItem = cmb.value;

                    //background gray
                    if (rowBkgColorA)
                    {
                        // rowBkgColorA is shared by every row built through this method. A row
                        // takes color A when the flag is true and then sets it to false; otherwise
                        // it takes color B and sets the flag back to true. Starting with the flag
                        // true, three rows built one after another get A, B, A. Most cases below
                        // repeat this exact step.
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                        // Keeps the row's own height and depth but copies the width from rowList's
                        // item, so every stretched row is as wide as that list item.
                        item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);

                    //Set row title
                    item.text.text = node.name;
                    // The title is the node's name, and text.Update is called after the
                    // assignment, as in every case below that sets a title.
                    item.text.Update();
                    item = dd;

                    //Has children?
                    if (node.children.Count > 0)
                    {
                        // With children, the row shows a submenu arrow. A click dims the row to
                        // half transparency, calls Update so the dimming is applied, and then
                        // passes the row and this node to _onClickedCallback. A node without
                        // children gets no click handler here. The same block is repeated in the
                        // later cases.
                        dd.isArrowSubMenuVisible = true;
						dd.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);
                        };
                    }

                    // User selection path. Only when the node is not already waiting for an answer
                    // is the new index written into the node, the bar shown, and the node sent out
                    // through m_eve.DispatchNodeValue. A selection made while a request is pending
                    // changes the drop-down but not the node. The byte cast keeps the low eight
                    // bits in an unchecked context, so index 257 would be stored as 1.
                    dd.dropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController obj) {
                        if (!cmb.isWaitingResponse)
                        {
                            cmb.SetValue((byte)obj.selectedItem);
                            //Show feedback waiting response
                            dd.isFeedbackBarVisible = true;
                            //Send the new value to device
                            m_eve.DispatchNodeValue(cmb);
                        }
                    };
                    // Called last, once the drop-down holds its items, its selection and all
                    // handlers.
                    buildRowComponent(node, dd, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    // The exception is discarded and a plain error row takes the combo's place. It
                    // still takes the next alternating background color, so the banding of the
                    // list continues past it.
                    item = msTest.create_errorRow();
                    
                    //background gray alternancy
                    if (rowBkgColorA)
                    {
    
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }

                }

                
            }break;

            case syvelin.Eden.SceneGraph.EType.InfoColor: {
                try {
                    // InfoColor: an indicator row with two colors. Node value 0 shows color0 and
                    // value 1 shows color1. Any other value leaves the row's initial color as it
                    // is.
                    syvelinIGui3dEveRowInfoColorProController item2 = msTest.create_rowInfoColor(node.name);
                    syvelin.Eden.SceneGraph.InfoColor infoColor = node as syvelin.Eden.SceneGraph.InfoColor;

                    //Update action
					if (infoColor.isWaitingResponse)
					{
						item2.isFeedbackBarVisible = true;
					}
					
                    // Only the feedback bar reacts to later node changes. The color chosen below
                    // is set once here and is not refreshed by this handler.
                    infoColor.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        item2.isFeedbackBarVisible = false;
                    };
                    
                    //Initial colors
                    if (infoColor.value == 0)
                    {
                        item2.SetColor(new Color32(infoColor.color0.r, infoColor.color0.g, infoColor.color0.b, infoColor.color0.a));
                    }
                    else if (infoColor.value == 1)
                    {
                        item2.SetColor(new Color32(infoColor.color1.r, infoColor.color1.g, infoColor.color1.b, infoColor.color1.a));
                    }

                    item = item2;

                    //background gray
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                        // Same width rule as the combo: rowList's width combined with the row's
                        // own height and depth.
                        item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);
                    
                        item.text.text = node.name;
                        item.text.Update();
                    
                    //Has children?
                    if (node.children.Count > 0) {
                        item2.isArrowSubMenuVisible = true;
						item2.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);
                        };
                    }
                    // The row is handed on only after its color, title and click handling are set.
                    buildRowComponent(node, item2, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    // Failure path: same error row and color alternation as in the combo case.
                    item = msTest.create_errorRow();

                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
            } break;

            case syvelin.Eden.SceneGraph.EType.InfoText: {
                try {
                    // InfoText: works like InfoColor, but each state also carries a string. Value
                    // 0 shows color0 with text0, value 1 shows color1 with text1, and any other
                    // value sets neither color nor text.
                    syvelinIGui3dEveRowInfoColorTextProController item2 = msTest.create_rowInfoColorText(node.name);
                    syvelin.Eden.SceneGraph.InfoText infoText = node as syvelin.Eden.SceneGraph.InfoText;

                    //Update action
					if (infoText.isWaitingResponse)
					{
						item2.isFeedbackBarVisible = true;
					}
					
                    // Only hides the bar. The color and text picked below are not updated when the
                    // node changes later.
                    infoText.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        item2.isFeedbackBarVisible = false;
                    };
                    
                    //Initial colors
                    if (infoText.value == 0)
                    {
                        item2.SetColor(new Color32(infoText.color0.r, infoText.color0.g, infoText.color0.b, infoText.color0.a));
                        item2.SetText(infoText.text0);
                    }
                    else if (infoText.value == 1)
                    {
                        item2.SetColor(new Color32(infoText.color1.r, infoText.color1.g, infoText.color1.b, infoText.color1.a));
                        item2.SetText(infoText.text1);
                        }
                    

                    item = item2;

                    //background gray
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                        item = item2;
                    // Stretches the row to rowList's width, keeping its own height and depth.
                    item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);
                    
                        item.text.text = node.name;
                        item.text.Update();
                    
                    //Has children?
                    if (node.children.Count > 0) {
                        item2.isArrowSubMenuVisible = true;
						item2.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);
                        };
                    }
                    // Same final step as the other row cases, called after every handler is
                    // attached.
                    buildRowComponent(node, item2, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    item = msTest.create_errorRow();

                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }

                
            } break;

            case syvelin.Eden.SceneGraph.EType.Info: {

                try
                {
                    // Info: shows the node's value through the row's SetValue. This case never
                    // shows the feedback bar itself; the node handler below only hides it.
                    syvelinIGui3dEveRowInfoProController item2 = msTest.create_rowInfo(node.name);
                    syvelin.Eden.SceneGraph.Info info = node as syvelin.Eden.SceneGraph.Info;
                
                    info.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        item2.isFeedbackBarVisible = false; 
                    };

                    //Initial colors
                    item2.SetValue(info.value);
                    // The rest follows the shared row steps: alternating background, width from
                    // rowList, the node's name as title, and a submenu arrow when there are
                    // children.
                    item = item2;

                    //background gray
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                        item = item2;
                        item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);
                    
                    
                        item.text.text = node.name;
                        item.text.Update();
                    
                    if (node.children.Count > 0) {
                        item2.isArrowSubMenuVisible = true;
						item2.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);

                        };
                    }
                    buildRowComponent(node, item2, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    // Failure path: error row plus the next background color.
                    item = msTest.create_errorRow();

                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
            } break;
            
            case syvelin.Eden.SceneGraph.EType.Lock: {

                try
                {
                    // Lock: a two-state row whose state follows the node's value, with 0 meaning
                    // false and 1 meaning true.
                    syvelinIGui3dEveRowLockProController lockRow = msTest.create_rowLock(node.name);
                    syvelin.Eden.SceneGraph.Lock lo = node as syvelin.Eden.SceneGraph.Lock;
                    lockRow.text.text = lo.name;
                    // The row receives whatever msUtility.CalculateMD5Hash returns for the node's
                    // password, not the password field itself.
                    lockRow.password = msUtility.CalculateMD5Hash(lo.password);
                    // Runs when the row's value changes. If the row now disagrees with the node,
                    // the row is dimmed to 0.5, switched back to the node's state and made
                    // non-interactive. It stays that way until the node handler below restores it.
                    // Example: the node holds 0 and the user turns the row on; val is true and (0
                    // == 1) is false, so the row is set back to false and locked. When the two
                    // agree, only Update runs. Nothing in this handler writes to lo.
                    lockRow.onValueChangeCallback += delegate(syvelinIGui3dEveRowLockProController lockController) {

                        bool val = lockController.GetValue();
                        if ((lo.value == 1) != val)
                        {
                            lockController.item.transparency = 0.5f;
                            //Revert state until server send update
                            lockController.SetValue(!val);
                            lockController.item.isInteractive = false;  
                        }
                        lockController.Update();
                       

                        Debug.Log("Lock value changed");
                    };

                    // The initial mapping runs after the row handler above is subscribed; this
                    // differs from Shutter and Tuner, which subscribe after their initial
                    // SetValue. Values other than 0 and 1 leave the row's default state.
                    if (lo.value == 0)
                    {
                        lockRow.SetValue(false);
                    }
                    else if (lo.value == 1)
                    {
                        lockRow.SetValue(true);
                    }

                    // Node update path. Undoes everything the row handler applied (interaction,
                    // transparency back to 1), hides the bar, and copies lo.value into the row
                    // again, calling Update both before and after the new value is set.
                    lo.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        lockRow.item.isInteractive = true;
                        lockRow.isFeedbackBarVisible = false;
                        lockRow.item.transparency = 1;
                        lockRow.Update();

                        if (lo.value == 0) //false
                        {
                            lockRow.SetValue(false);
                        }
                        else if (lo.value == 1) //true
                        {
                            lockRow.SetValue(true);
                        }
                        lockRow.Update();

                    };

                    item = lockRow;
                   
                        //background gray
                    if (rowBkgColorA)
                        {
                            item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                            rowBkgColorA = false;
                        }
                        else
                        {
                            item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                        }
                    
                        item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);
                   
                    
                    // The title was already taken from lo.name, which is the same object as node,
                    // so only the text refresh is needed here.
                    item.text.Update();
                    
                    
                    
                    //Has children?
                    if (node.children.Count > 0)
                    {
                        lockRow.isArrowSubMenuVisible = true;
						lockRow.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);
                        };
                    }
                   
                    buildRowComponent(node, lockRow, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    item = msTest.create_errorRow();

                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
            } break;

            case syvelin.Eden.SceneGraph.EType.Pulse: {
                
                try
                {
                    syvelinIGui3dEveRowPulseProController rowPulse = msTest.create_rowPulse(node.name);
                    // The row's overflow is scaled to 0.8 horizontally and 1 vertically. Scenario
                    // and Switch use the same setting.
                    rowPulse.baseItemRow.overflowScale = new Vector3(0.8f, 1);
                    syvelin.Eden.SceneGraph.Pulse pulse = node as syvelin.Eden.SceneGraph.Pulse;
                    
                    if (pulse.isWaitingResponse) {
                        rowPulse.isFeedbackBarVisible = true;
                    }

                    pulse.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        rowPulse.isFeedbackBarVisible = false;
                    };

                    item = rowPulse;

                    // Value 0 shows the pulse row as off and 1 as on; any other value leaves the
                    // row's default.
                    if (pulse.value == 0)
                    {
                        rowPulse.SetValue(false);
                    }
                    else if (pulse.value == 1)
                    {
                        rowPulse.SetValue(true);
                    }
                    
                if (rowBkgColorA)
                {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }

                    item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);
                    

                    // Title and width follow the shared row steps.
                    item.text.text = node.name;
                    item.text.Update();

                    if (node.children.Count > 0)
                    {
                        rowPulse.isArrowSubMenuVisible = true;
						rowPulse.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);

                        };
                    }

					rowPulse.onValueChangeCallback += delegate(syvelinIGui3dEveRowPulseProController b) {
					};
                    buildRowComponent(node, rowPulse, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    // Failure path: error row with the next alternating color.
                    item = msTest.create_errorRow();
                
                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
            } break;

            case syvelin.Eden.SceneGraph.EType.Scenario: {

                try
                {
                    syvelinIGui3dEveRowScenarioProController scen = msTest.create_rowScenario(node.name);
                    // Same overflow scaling as Pulse and Switch.
                    scen.baseItemRow.overflowScale = new Vector3(0.8f, 1);
                    syvelin.Eden.SceneGraph.Scenario scenario = node as syvelin.Eden.SceneGraph.Scenario;
                    
                    if (scenario.isWaitingResponse) {
                        scen.isFeedbackBarVisible = true;
                    }

                    //Hide feedback bar
                    scenario.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        scen.isFeedbackBarVisible = false;
                    };

                    item = scen;
                    
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }

                     item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);

                    item.text.text = node.name;
                    item.text.Update();

                    if (node.children.Count > 0)
                    {
                        scen.isArrowSubMenuVisible = true;

						scen.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);
                        };
                    }

					scen.onValueChangeCallback += delegate(syvelinIGui3dEveRowScenarioProController b) {
					};

                    // The initial state is applied only after the handlers are attached: 0 is off,
                    // 1 is on, and any other value leaves the default.
                    if (scenario.value == 0)
                    {
                        scen.SetValue(false);
                    }
                    else if (scenario.value == 1)
                    {
                        scen.SetValue(true);
                    }

                    buildRowComponent(node, scen, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    item = msTest.create_errorRow();
                
                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
            } break;

            case syvelin.Eden.SceneGraph.EType.Seeker: {

                try
                {
                    syvelinIGui3dEveRowSeekerProController seek = msTest.create_rowSeeker(node.name);
                    syvelin.Eden.SceneGraph.Seeker seeker = node as syvelin.Eden.SceneGraph.Seeker;

                    // Node update path. When the node reports PrevPlay, the row shows next as
                    // stopped and prev as playing. When it reports NextPlay, next shows playing
                    // and prev shows stopped. Other node values do not change the row, and this
                    // handler does not touch the feedback bar.
                    seeker.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        if (seeker.value == ESeekerValue.PrevPlay)
                        {
                            seek.SetValue(SeekerValue.nextStop);
                            seek.SetValue(SeekerValue.prevPlay);
                        }
                        else if (seeker.value == ESeekerValue.NextPlay)
                        {
                            seek.SetValue(SeekerValue.nextPlay);
                            seek.SetValue(SeekerValue.prevStop);

                        }
                    };
                   
                    // Row input path. Each pressed button sends its matching ESeekerValue to the
                    // node, and the button of the other direction is set to the same play or stop
                    // state. For example, nextPlay sets prevPlay on the row and NextPlay on the
                    // node, and prevStop sets nextStop on the row and PrevStop on the node.
                    seek.onValueChangeCallback += delegate(syvelinIGui3dEveRowSeekerProController dummy, SeekerValue iButton) {

                        if (iButton == SeekerValue.nextPlay) {
                            seek.SetValue(SeekerValue.prevPlay);
                            seeker.SetValue(ESeekerValue.NextPlay);
                        }
                        else if (iButton == SeekerValue.nextStop) {
                            seek.SetValue(SeekerValue.prevStop);
                            seeker.SetValue(ESeekerValue.NextStop);
                        }
                        else if (iButton == SeekerValue.prevPlay) {
                            seek.SetValue(SeekerValue.nextPlay);
                            seeker.SetValue(ESeekerValue.PrevPlay);
                            
                        }
                        else if (iButton == SeekerValue.prevStop) {
                            seek.SetValue(SeekerValue.nextStop);
                            seeker.SetValue(ESeekerValue.PrevStop);
                        }
                    };
                    
                    //Initial value
                    if (seeker.next.value == 0)
                    {
                        // The initial state reads the node's next and prev sub-nodes separately,
                        // with 0 as stop and 1 as play. For example, next 1 and prev 0 leaves the
                        // row at nextPlay and prevStop. Values other than 0 and 1 leave that
                        // direction unset.
                        seek.SetValue(SeekerValue.nextStop);
                    }
                    else if (seeker.next.value == 1)
                    {
                        seek.SetValue(SeekerValue.nextPlay);
                    }
                    
                    if (seeker.prev.value == 0)
                    {
                        seek.SetValue(SeekerValue.prevStop);
                    }
                    else if (seeker.prev.value == 1)
                    {
                        seek.SetValue(SeekerValue.prevPlay);
                    }
                    
                    item = seek;
                    
                   
                    
                    //background gray
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                        item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);
                    
                    
                    item.text.text = node.name;
                    item.text.Update();
                    
                    
                    
                    if (node.children.Count > 0)
                    {
                        seek.isArrowSubMenuVisible = true;
						seek.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);

                        };
                    }
                    // Called after both seeker handlers and the initial state are in place.
                    buildRowComponent(node, seek, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    item = msTest.create_errorRow();

                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
                
            } break;

            case syvelin.Eden.SceneGraph.EType.Shutter: {

                try
                {
                    // Shutter: a three-state row that mirrors the node's Close, Open and Stop
                    // values.
                    syvelinIGui3dEveRowShutterProController sht = msTest.create_rowShutter(node.name);
                    syvelin.Eden.SceneGraph.Shutter shutter = node as syvelin.Eden.SceneGraph.Shutter;

                    if (shutter.isWaitingResponse) {
                        sht.isFeedbackBarVisible = true;
                    }
                    
                    shutter.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        sht.isFeedbackBarVisible = false;
                    };

                    // The initial mapping is Close to clickDown, Open to clickUp and Stop to
                    // clickStop. Any other shutter value leaves the row's default state.
                    item = sht;


                    //initial colors
                    if (shutter.value == syvelin.Eden.SceneGraph.EShutterValue.Close)
                    {
                        //Set the row
                        sht.SetValue(syvelinIGui3dEveRowShutterProController.eStateShutter.clickDown);
                    }
                    else if (shutter.value == syvelin.Eden.SceneGraph.EShutterValue.Open)
                    {
                        sht.SetValue(syvelinIGui3dEveRowShutterProController.eStateShutter.clickUp);

                    }
                    else if (shutter.value == syvelin.Eden.SceneGraph.EShutterValue.Stop)
                    {
                        sht.SetValue(syvelinIGui3dEveRowShutterProController.eStateShutter.clickStop);
                    }
                    
                    //background gray
                    if(rowBkgColorA)
                    {
                       item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                       rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                   

                        // Width from rowList, then the node's name as the title.
                        item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);
                    
                    
                    item.text.text = node.name;
                    item.text.Update();



                    if (node.children.Count > 0)
                    {
                        sht.isArrowSubMenuVisible = true;
						sht.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);

                        };
                    }
                    // Row input path, subscribed only after the initial SetValue above, so that
                    // call cannot reach this handler. The row's int value is compared with each
                    // eStateShutter member cast to int and mapped back: clickDown to Close,
                    // clickUp to Open, clickStop to Stop. Any other value is ignored.
                    sht.onValueChangeCallback += delegate(syvelinIGui3dEveRowShutterProController sender) {
                        if (sender.GetValue() == (int)syvelinIGui3dEveRowShutterProController.eStateShutter.clickDown)
                        {
                            shutter.SetValue(EShutterValue.Close);
                        }
                        else if (sender.GetValue() == (int)syvelinIGui3dEveRowShutterProController.eStateShutter.clickUp)
                        {
                            shutter.SetValue(EShutterValue.Open);
                        }
                        else if (sender.GetValue() == (int)syvelinIGui3dEveRowShutterProController.eStateShutter.clickStop)
                        {
                            shutter.SetValue(EShutterValue.Stop);
                        }


                    };
                    buildRowComponent(node, sht, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    // Failure path: error row plus alternation.
                    item = msTest.create_errorRow();
                
                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
            } break;

            case syvelin.Eden.SceneGraph.EType.Slider: {

                try
                {
                    // Slider: a row whose slider shows the node's value.
                    syvelinIGui3dEveRowSliderProController slid = msTest.create_rowSlider(node.name);
                    syvelin.Eden.SceneGraph.Slider slider = node as syvelin.Eden.SceneGraph.Slider;

                    if (slider.isWaitingResponse) {
                        slid.isFeedbackBarVisible = true;
                    }
                    
                    slider.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        slid.isFeedbackBarVisible = false;
                    };
                    
                    // The range is fixed at 0 to 1. The node's value is shown and written back
                    // without any scaling, so node and slider use the same 0 to 1 scale.
                    slid.slider.min = 0;
                    slid.slider.max = 1;

                    slid.slider.SetValue(slider.value);

                    // Assigned with =, so it replaces any handler already set on the slider's
                    // handle. The node receives the slider value only from this handle callback;
                    // changing the slider does not update the node through any other path here.
                    slid.slider.handler.onUpCallback = delegate(syvelinIGui3dButtonProController controller) {
                        slider.SetValue(slid.slider.value);
                    };
                    item = slid;

                    //background gray
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                        item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);
                    
                    
                    item.text.text = node.name;
                    item.text.Update();
                    
                    if (node.children.Count > 0)
                    {
                        slid.isArrowSubMenuVisible = true;
						slid.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);

                        };
                    }
                    buildRowComponent(node, slid, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    // Failure path: error row plus alternation.
                    item = msTest.create_errorRow();
                    
                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
       
            } break;

            case syvelin.Eden.SceneGraph.EType.Switch: {

                try
                {
                    syvelinIGui3dEveRowSwitchProController swi = msTest.create_rowSwitch(node.name);
                    // Same overflow scaling as Pulse and Scenario.
                    swi.baseItemRow.overflowScale = new Vector3(0.8f, 1);
                    syvelin.Eden.SceneGraph.Switch swit = node as syvelin.Eden.SceneGraph.Switch;

                    // isReversed is copied from the node's reversed flag. The mapping below still
                    // uses the raw node value: 0 sets false and 1 sets true.
                    swi.isReversed = swit.reversed;

                    if (swit.isWaitingResponse) {
                        swi.isFeedbackBarVisible = true;
                    }
                    
                    swit.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        swi.isFeedbackBarVisible = false;
                    };

                    item = swi;

                    if (swit.value == 0)
                    {
                        swi.SetValue(false);
                    }
                    else if (swit.value == 1)
                    {
                        swi.SetValue(true);
                    }
                    
                    
                    //background gray
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                        item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);
                    
                    
                    item.text.text = node.name;
                    item.text.Update();
                    
                    if (node.children.Count > 0)
                    {
                        swi.isArrowSubMenuVisible = true;
						swi.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);

                        };
                    }
                    
                    swi.onValueChangeCallback += delegate(syvelinIGui3dEveRowSwitchProController b) {
					};
                    // Called after the initial state, title, width and click handling are set.
                    buildRowComponent(node, swi, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    item = msTest.create_errorRow();

                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
            } break;

            case syvelin.Eden.SceneGraph.EType.Thermostat: {

                try
                {
                    syvelin.Eden.SceneGraph.Thermostat thermostat = node as syvelin.Eden.SceneGraph.Thermostat;
                    syvelinIGui3dEveRowTunerProController termo;

                    // With UseFahrenheit, min and max pass through msUtility.temperatureUnit while
                    // step goes in unchanged. Digits is fixed at 1 and the suffix names the unit.
                    // The node keeps its own unit: values are converted on the way in here and
                    // converted back in the row handler below.
                    if (msUtility.UseFahrenheit)
                    {
                        termo = msTest.create_rowTuner(
                            node.name,
                            msUtility.temperatureUnit(thermostat.min),
                            msUtility.temperatureUnit(thermostat.max),
                            thermostat.step,
                            1,
                            "°F"
                        );
                    }
                    else
                    {
                        termo = msTest.create_rowTuner(
                            node.name,
                            thermostat.min,
                            thermostat.max,
                            thermostat.step,
                            1,
                            "°C"
                        );
                    }

                    if (thermostat.isWaitingResponse) {
                        termo.isFeedbackBarVisible = true;
                    }
                    
                    thermostat.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        termo.isFeedbackBarVisible = false;
                    };
                    item = termo;
                    if (msUtility.UseFahrenheit)
                    {
                        // The shown string is the value rounded by RoundWithStep plus the unit
                        // suffix. In Fahrenheit mode the conversion happens first, so the node's
                        // step is applied to the converted value.
                        termo.SetValue(msUtility.RoundWithStep(msUtility.temperatureUnit(thermostat.value), thermostat.step) + "°F");
                    }
                    else
                    {
                        termo.SetValue(msUtility.RoundWithStep(thermostat.value,thermostat.step) + "°C");
                    }


                    //background gray
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                        item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);
                    
                    
                    item.text.text = node.name;
                    item.text.Update();
                    
                    if (node.children.Count > 0)
                    {
                        termo.isArrowSubMenuVisible = true;
						termo.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);

                        };
                    }
                    
                    
                    // Row input path, attached after the initial SetValue. In Fahrenheit mode the
                    // row's value goes through temperatureUnitBack and is cast to float before
                    // reaching the node. Otherwise it is copied unchanged. The UseFahrenheit flag
                    // is read at the time of the change, not the value it had when the row was
                    // built.
                    termo.onValueChangeCallback += delegate(syvelinIGui3dEveRowTunerProController controller) {
                        
                        if (msUtility.UseFahrenheit)
                            thermostat.SetValue((float)msUtility.temperatureUnitBack(controller.GetValue()));
                        else
                            thermostat.SetValue(controller.GetValue());
                    };
                    // Thermostat rows are finished by buildThermostatRowComponent rather than
                    // buildRowComponent.
                    buildThermostatRowComponent(node, termo, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    // Failure path: error row plus alternation.
                    item = msTest.create_errorRow();
                    
                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
                    
                
            } break;
            
            case syvelin.Eden.SceneGraph.EType.Tuner: {

                try
                {
                    syvelin.Eden.SceneGraph.Tuner tuner = node as syvelin.Eden.SceneGraph.Tuner;
                    
                    // Tuner: the node supplies the range, step, digit count and suffix; unlike the
                    // thermostat, nothing is converted.
                    syvelinIGui3dEveRowTunerProController tuneItem = msTest.create_rowTuner(
                        node.name,
                        tuner.min,
                        tuner.max,
                        tuner.step,
                        tuner.digits,
                        tuner.suffix
                    );


                    if (tuner.isWaitingResponse) {
                        tuneItem.isFeedbackBarVisible = true;
                    }
                    
                    tuner.onValueChangeCallback += delegate(Base sender, EChanger eChanger) {
                        tuneItem.isFeedbackBarVisible = false;
                    };
                    item = tuneItem;
                    // The display string uses the same format as the thermostat: RoundWithStep
                    // with the node's step and digits, followed by the node's suffix.
                    tuneItem.SetValue(msUtility.RoundWithStep(tuner.value, tuner.step, tuner.digits) + tuner.suffix);

                    //background gray
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                        item.item.size = new Vector3(rowList.item.size.x, item.item.size.y, item.item.size.z);
                    
                    
                    item.text.text = node.name;
                    item.text.Update();
                    
                    if (node.children.Count > 0)
                    {
                        tuneItem.isArrowSubMenuVisible = true;
						tuneItem.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            rowController.Update();
                            _onClickedCallback(rowController, node);

                        };
                    }

					
                    
                    // Subscribed after the initial SetValue, so that call cannot reach this
                    // handler. Later changes copy GetValue into the node unchanged.
                    tuneItem.onValueChangeCallback += delegate(syvelinIGui3dEveRowTunerProController controller) {
                        
                        tuner.SetValue(controller.GetValue());
                    };
                    buildRowComponent(node, tuneItem, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    // Failure path: error row plus alternation.
                    item = msTest.create_errorRow();
                    
                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
            } break;
                
            case syvelin.Eden.SceneGraph.EType.TimedThermostat: {

                try
                {
                    syvelinIGui3dEveChronothermostatRowProController chrono = msTest.create_ChronotermostatRow(node.name);
                    

                    // popup is a field of this controller and is cleared while the row is built;
                    // the RGBLight and RemoteControl cases do the same.
                    popup = null;

                    syvelin.Eden.SceneGraph.TimedThermostat chronothermostat = node as syvelin.Eden.SceneGraph.TimedThermostat;
                    chrono.text.text = chronothermostat.name;

                    if (chronothermostat.isWaitingResponse)
                    {
                        chrono.isFeedbackBarVisible = true;
                    }

                // Node update path. Logs the mode, hides the bar, and maps mode 0 to false and
                // mode 1 to true. Other modes leave the row unchanged.
                chronothermostat.onValueChangeCallback += delegate(Base sender, EChanger eChanger)
                    {
                        Debug.Log("Chrono VALUE CHANGED ON CALLBACK: "+chronothermostat.mode);
                        chrono.isFeedbackBarVisible = false;
                        if (chronothermostat.mode == 0)
                        {
                            chrono.setValue(false);
                        }
                        else if (chronothermostat.mode == 1)
                        {
                            chrono.setValue(true);
                        }
                    };

                    chrono.onValueChangeCallback += delegate(syvelinIGui3dEveChronothermostatRowProController chronothermostatRow)
                    {
                        Debug.Log("OK CHRONO:" + chronothermostatRow.getValue());

                        // Row input path. The row's boolean goes back to the node as byte 1 for
                        // true and 0 for false, the reverse of the mode mapping above.
                        chronothermostat.SetValue((byte)(chronothermostatRow.getValue() == true ? 1 : 0));
                    };
                    
                    // The initial state uses the same mode mapping as the node handler.
                    if (chronothermostat.mode == 0)
                    {
                        chrono.setValue(false);
                    }
                    else if (chronothermostat.mode == 1)
                    {
                        chrono.setValue(true);
                    }

                    chrono.onChronothermostatPopUpClick += delegate
                    {
					};

                    item = chrono;

                    //background gray
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                    // This case sets no width from rowList, and its click handler dims the row
                    // without calling Update, unlike the earlier row cases.
                    if (node.children.Count > 0)
                    {
                        chrono.isArrowSubMenuVisible = true;
						chrono.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            _onClickedCallback(rowController, node);
                        };
                    }
                    // Finished through buildRowComponent like the other rows.
                    buildRowComponent(node, chrono, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    item = msTest.create_errorRow();
                    
                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
            } break;

            case syvelin.Eden.SceneGraph.EType.RGBLight: {

                try
                {
                    // construct_rgbLight fills the list, and only its first entry becomes the
                    // returned row. An empty list, or a first entry of another type (which makes
                    // the as cast yield null), makes the following lines throw, and the node
                    // becomes an error row.
                    System.Collections.Generic.List<syvelin.Unity.Gui.syvelinAbstractGui3dEveRowProController> rgbRows = new System.Collections.Generic.List<syvelin.Unity.Gui.syvelinAbstractGui3dEveRowProController>();
                    construct_rgbLight(rgbRows, node);
                    syvelinIGui3dEveRGBRowProController rgb = rgbRows[0] as syvelinIGui3dEveRGBRowProController;
                    
                    popup = null;
                    
                syvelin.Eden.SceneGraph.RGBLight rgbLight = node as syvelin.Eden.SceneGraph.RGBLight;
                    rgb.text.text = rgbLight.name;
                    
                    // The node's value is a packed uint32 color that is unpacked for display; the
                    // handlers below pack colors the same way when writing back.
                    rgb.setColor(syvelinMathUtility.ColorFromUint32(rgbLight.value));

                    // When the switch is turned on, the node receives opaque white. When it is
                    // turned off, it receives the color with all four channels at zero. Both are
                    // packed by ColorUint32FromColor.
                    rgb.onSwitchChangeValue += delegate(syvelinIGui3dEveRGBRowProController _rgb)
                    {
                        if (_rgb.SwitchValue == true)
                        {
                            rgbLight.SetValue(syvelinMathUtility.ColorUint32FromColor(new Color(1, 1, 1, 1)));
                        }
                        else if (_rgb.SwitchValue == false)
                        {
                            rgbLight.SetValue(syvelinMathUtility.ColorUint32FromColor(new Color(0, 0, 0, 0)));
                        }
                    };
                    rgb.onColorPopUpClick += delegate
                    {
                    };
                    
                    // A brightness change writes the row's brightness color, packed to uint32,
                    // into the node.
                    rgb.onBrightnessValueChange += delegate(syvelinIGui3dEveRGBRowProController _rgb)
                    {
                        rgbLight.SetValue(syvelinMathUtility.ColorUint32FromColor(_rgb.getBrightness()));
                    };

                    rgbLight.onValueChangeCallback += delegate(Base sender, EChanger eChanger) 
                    {
                    };

                    item = rgb;

                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }

                    
                    // This case sets no width, sends no title update and does not call
                    // buildRowComponent; besides the arrow and click handling, only the background
                    // alternation is shared with the other rows.
                    if (node.children.Count > 0)
                    {
                        rgb.isArrowSubMenuVisible = true;
						rgb.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            _onClickedCallback(rowController, node);
                        };
                    }
                }
                catch (Exception)
                {   //ERROR item
                    item = msTest.create_errorRow();
                    
                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
                
            } break;

            case syvelin.Eden.SceneGraph.EType.RemoteControl: {

                try
                {
                    syvelinIGui3dEveRemoteControlRowProController remote = msTest.create_remoteControlRow(node.name);
                    popup = null;

                    syvelin.Eden.SceneGraph.RemoteControl remoteControl = node as syvelin.Eden.SceneGraph.RemoteControl;
                    remote.text.text = remoteControl.name;
                    // A new RemoteControlPopUp holding this node and this scene controller is
                    // created for each row, and its OnRemoteControlPopUpClick method becomes the
                    // handler. Each row's popup click is therefore bound to its own node.
                    remote.onRemoteControlPopUpClick += new RemoteControlPopUp { remote = remoteControl, scene = this }.OnRemoteControlPopUpClick;
                    
                    item = remote;

                    //background gray
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                    if (node.children.Count > 0)
                    {
                        remote.isArrowSubMenuVisible = true;
						remote.baseItemRow.onClickedCallback += delegate(syvelinIGui3dEveRowProController rowController) {
                            rowController.item.transparency = 0.5f;
                            _onClickedCallback(rowController, node);
                        };
                    }
                }
                catch (Exception)
                {   //ERROR item
                    // Failure path: error row plus alternation.
                    item = msTest.create_errorRow();
                    
                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                    
                }
                
            } break;

            case syvelin.Eden.SceneGraph.EType.IPCamera: {


                try
                {
                    syvelin.Eden.SceneGraph.IPCamera ipCam = node as syvelin.Eden.SceneGraph.IPCamera;
                    syvelinIGui3dEveIPCameraProController ip = msTest.create_IPCamera(node.name);
                    
                    ipCam.onValueChangeCallback += delegate(Base sender, EChanger eChanger) 
                    {
                    };

                    // The texture is requested from MediaStreamManager with the node's url and
                    // this row controller.
                    Texture2D tex = MediaStreamManager.GetTexture(ipCam.url, ip);
                    ip.setImage(tex);
                    ip.Update();
                    item = ip;

                    // On success the row is painted black and rowBkgColorA is not changed, so the
                    // next row continues the banding as if the camera row were not there. Only the
                    // error path below advances the flag.
                    item.item.mesh.color = Color.black;

                    buildRowComponent(node, ip, m_resources);
                }
                catch (Exception)
                {   //ERROR item
                    item = msTest.create_errorRow();

                    //background gray alternancy
                    if (rowBkgColorA)
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                        rowBkgColorA = false;
                    }
                    else
                    {
                        item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        rowBkgColorA = true;
                    }
                }
            } break;

            case syvelin.Eden.SceneGraph.EType.TabBar: {

                // TabBar and MainBar have no try/catch. An exception here, such as a node with no
                // icons making icons[0] throw, goes to the caller instead of producing an error
                // row. These icons also take no part in the background alternation.
                syvelinIGui3dEveIconProController _icon = null;

                //SET TAB BAR CONFIGURATION;
                syvelin.Eden.SceneGraph.Base n = node;
                    syvelin.Eden.SceneGraph.Icon i = n.icons[0];
                    Texture2D t2d = m_resources.GetTexture2D(i.srcId);

                    // The selected-state texture is looked up under the icon's source id with
                    // "_selected" appended, so a source id "home" pairs with "home_selected".
                    Texture2D t2dSelected = m_resources.GetTexture2D(i.srcId+"_selected");
                    Color32 c32;

                    // With enableColors the icon's own color is used as the tint; otherwise the
                    // tint is white. The same tint is used for both the normal and the selected
                    // state.
                    if (i.enableColors)
                        c32 = new Color32(i.color.r, i.color.g, i.color.b, i.color.a);
                    else
                        c32 = Color.white;

                    // The normal and selected states share the same size, offset and tint. The
                    // last argument is -1 for tab icons, whereas main bar icons pass the running
                    // iconID.
                    _icon = msTest.create_Icon(
                        node.name,
                        t2d,
                        new Vector2(i.textureTransform.size[0], i.textureTransform.size[1]),
                        new Vector2(i.textureTransform.offset[0], i.textureTransform.offset[1]),
                        c32,
                        t2dSelected,
                        new Vector2(i.textureTransform.size[0], i.textureTransform.size[1]),
                        new Vector2(i.textureTransform.offset[0], i.textureTransform.offset[1]),
                        c32,
                        -1
                  );
                    item = _icon;

                    _icon.text.text = n.name;
                    _icon.text.Update();


                // The width comes from tabList, and the height is 1.9 times the row height from
                // CalculateHeightRow; the depth is kept from tabList.
                _icon.item.size = new Vector3(tabList.item.size.x, msUtility.CalculateHeightRow() * 1.9f, tabList.item.size.z);

				//put false when don't have children
				if (node.children.Count <= 0)
				{
					// An icon for a node without children is made unselectable, but the click
					// handler below is attached either way.
					_icon.isSelectable = false;
				}

                // Clicks arrive through the item's selection callbacks rather than baseItemRow.
                // They pass the icon and node to _onClickedCallback without dimming the icon.
                item.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {
                    
                    _onClickedCallback(_icon, node);
                    
                };

            } break;

            case syvelin.Eden.SceneGraph.EType.MainBar: {

                syvelinIGui3dEveIconProController _icon = null;

                //SET TAB BAR CONFIGURATION;
                syvelin.Eden.SceneGraph.Base n = node;
                syvelin.Eden.SceneGraph.Icon i = n.icons[0];

                Texture2D t2d = m_resources.GetTexture2D(i.srcId);
                Texture2D t2dSelected = m_resources.GetTexture2D(i.srcId + "_selected");

                Color32 c32;

                if (i.enableColors)
                    c32 = new Color32(i.color.r, i.color.g, i.color.b, i.color.a);
                else
                    c32 = Color.white;
                
                // Built the same way as a tab icon, but this case sets no size.
                _icon = msTest.create_Icon(
                        node.name,
                        t2d,
                        new Vector2(i.textureTransform.size[0], i.textureTransform.size[1]),
                        new Vector2(i.textureTransform.offset[0], i.textureTransform.offset[1]),
                        c32,
                        t2dSelected,
                        new Vector2(i.textureTransform.size[0], i.textureTransform.size[1]),
                        new Vector2(i.textureTransform.offset[0], i.textureTransform.offset[1]),
                        c32,
                        iconID
                  );
                // iconID is shared across calls: each main bar icon takes the current value and
                // then increments it, so starting at 0, three main bar nodes get 0, 1 and 2. It is
                // not reset here.
                iconID++;
                item = _icon;

                _icon.text.text = n.name;
                _icon.text.Update();


				//put unselectable to false when don't have children
				if (node.children.Count <= 0)
				{
					// As with tab icons, a node without children makes its icon unselectable while
					// keeping the click handler.
					_icon.isSelectable = false;
				}

                item.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData) {

                    _onClickedCallback(_icon, node);
                    
                };

            }
                break;
            }

			// The item is still null here only when no case matched node.eType.
			return item;
		}
}
