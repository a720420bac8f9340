/*
 * Opens a remote-control popup and keeps its buttons in sync with the scene-graph nodes they stand
 * for. OnRemoteControlPopUpClick first hooks a value-change callback onto the navigator buttons
 * and keypad keys of each listed device. It then converts the devices into GUI models (navigation
 * pad, keypad, extra keypad or list), creates the popup and routes its press, click and release
 * events back to the matching Pulse, Switch or Scenario nodes. The popup reports devices and keys
 * by position, and those positions index remote.multimediaDevice and the key lists directly.
 * Closing the popup clears the callbacks and drops the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using syvelin;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity.Gui;

public partial class msSceneController
{
    private sealed partial class RemoteControlPopUp
    {
        /// <summary>
        /// The remote being shown. Its multimediaDevice list is read at three points: when the
        /// callbacks are attached, when the GUI model is built, and each time a popup event handler
        /// fires, because those handlers index it with the device positions the popup reports.
        /// </summary>
        internal RemoteControl remote;
        /// <summary>
        /// View controller for the remote inside the popup. It is null until
        /// OnRemoteControlPopUpClick creates it and is set back to null by the close handler. The
        /// node callbacks read this field only when they fire, so they reach whichever view is
        /// current at that moment and not one captured when they were attached.
        /// </summary>
        internal syvelinIGui3dEveRemoteControlProController remotePopUp;
        /// <summary>
        /// Owning scene controller. It supplies the texture lookup (m_resources), the Eve
        /// dispatcher (m_eve), the icon used for the popup header (selectedIcon) and the popup slot
        /// that this class fills.
        /// </summary>
        internal msSceneController scene;

        /// <summary>
        /// Runs in three stages whose order matters: subscribe to value changes on the remote's
        /// nodes, translate the remote into a RemoteControllerModel, then create the popup and wire
        /// its GUI events back to the nodes. The subscriptions are added with +=, so calling this
        /// again before the popup closes puts a second set of handlers on the same nodes. The close
        /// handler registered at the end is what removes them.
        /// </summary>
        internal void OnRemoteControlPopUpClick(syvelinIGui3dEveRemoteControlRowProController sender)
        {
            // These locals are declared up front and reused by the hand-written enumerator loops
            // of the first stage; each loop behaves like a foreach over its list.
            MultimediaDevice device;
            // Taking List's enumerator directly, as a foreach would, lets the finally at the end
            // of the first stage dispose it explicitly.
            List<MultimediaDevice>.Enumerator deviceEnumerator = remote.multimediaDevice.GetEnumerator();
            Base key;
            List<Base>.Enumerator keyEnumerator;
            KeyPad moreKeyPad;
            Base moreKey;
            List<Base>.Enumerator moreKeyEnumerator;
            // This try/finally spans the whole first stage, so the device enumerator is disposed
            // even if reading a navigator or keypad throws part way through the list.
            try
            {
                // First stage: walk the devices and attach a value-change callback to each of
                // their controls. The view does not exist yet, so nothing here calls remotePopUp;
                // only the callbacks reach it, and only later, when a value changes.
                while (deviceEnumerator.MoveNext())
                {
                    // The lambdas below never use this variable. Each one finds its device again
                    // from the node that raised the change, so the loop variable is not captured.
                    device = deviceEnumerator.Current;
                    // Null entries in the device list are skipped here and again when the model is
                    // built, so they get neither callbacks nor a GUI entry.
                    if (device != null)
                    {
                        // A device without a navigator gets no navigation-pad callbacks, but its
                        // keypad and extra keypad further down are still processed.
                        if (device.navigator != null)
                        {
                            // Each of the nine navigator buttons (Up, Down, Left, Right, Ok, F1 to
                            // F4) is optional and is hooked only when present. The nine handlers
                            // are identical except for the msNavigatorCommand they pass to
                            // setValue.
                            if (device.navigator.Up != null)
                            {
                                // The subscription is made on this node; inside the lambda the
                                // same node arrives again as the sender argument.
                                Base upNode = device.navigator.Up;
                                // The handler bridges the two directions of change. A change that
                                // came from the model is pushed on to Eve, and a change reported
                                // by Eve is mirrored into the popup's button state. It captures
                                // this instance, so remote, scene and remotePopUp are read as they
                                // are when the handler runs.
                                upNode.onValueChangeCallback += new Base.PtrOnValueChangeCallback((sender, eChanger) =>
                                {
                                    // The owning device is taken two levels up the parent chain,
                                    // which assumes the button sits under the navigator and the
                                    // navigator under the device. If that grandparent is not a
                                    // MultimediaDevice, the cast yields null and the Eve branch
                                    // below leaves the view untouched.
                                    MultimediaDevice ownerDevice = sender.parent.parent as MultimediaDevice;
                                    // Only a Switch has an on/off value the popup can show. For
                                    // any other node kind an Eve change does nothing, though a
                                    // Model change is still dispatched.
                                    Switch switchNode = sender as Switch;
                                    bool isSwitch = false;
                                    if (switchNode != null)
                                    {
                                        isSwitch = true;
                                    }
                                    // eChanger names the side that changed the value. Model
                                    // changes are forwarded to Eve, Eve changes update the view,
                                    // and any other value matches no case and skips the switch
                                    // entirely.
                                    switch (eChanger)
                                    {
                                        // Model: the value changed on the scene-graph side and has
                                        // to be sent on to Eve.
                                        case EChanger.Model:
                                            // Hands the node itself to the Eve dispatcher, so Eve
                                            // gets the node and its current value. This runs for
                                            // every node kind, not only switches.
                                            scene.m_eve.DispatchNodeValue(sender);
                                            break;
                                        // Eve: the value came from Eve, so the popup only needs to
                                        // show it. This branch dispatches nothing back to Eve.
                                        case EChanger.Eve:
                                            if (isSwitch)
                                            {
                                                // -1 marks "not found". It stays -1 only if no
                                                // listed device shares the owner's reference.
                                                int deviceIndex = -1;
                                                // Without an owning device there is nothing to look
                                                // up, so the view keeps its current state.
                                                if (ownerDevice != null)
                                                {
                                                    // Linear search for the owner's position that stops
                                                    // at the first match. Example: with devices [A, B,
                                                    // C] and an owner whose reference equals B's, the
                                                    // loop breaks at index 1, and setValue targets the
                                                    // second device in the popup, which is also the
                                                    // second device model built further down.
                                                    for (int index = 0; index < remote.multimediaDevice.Count; index++)
                                                    {
                                                        // Matching goes through the reference member of each
                                                        // device, not through the device objects themselves.
                                                        if (remote.multimediaDevice[index].reference == ownerDevice.reference)
                                                        {
                                                            deviceIndex = index;
                                                            break;
                                                        }
                                                    }
                                                    // Any non-zero switch value counts as on. Example:
                                                    // value 0 gives setValue(false, …), while values 1
                                                    // or 5 both give setValue(true, …).
                                                    if (switchNode.value == 0)
                                                    {
                                                        // The device index together with
                                                        // msNavigatorCommand.up selects which button the
                                                        // view updates. remotePopUp is read here, at fire
                                                        // time.
                                                        remotePopUp.setValue(false, deviceIndex, msNavigatorCommand.up);
                                                    }
                                                    else
                                                    {
                                                        // Any non-zero value, for example 1, shows the Up
                                                        // button as on.
                                                        remotePopUp.setValue(true, deviceIndex, msNavigatorCommand.up);
                                                    }
                                                }
                                            }
                                            // Ends the Eve case. The lambda returns nothing, so
                                            // the node's own value change proceeds regardless of
                                            // what happened here.
                                            break;
                                    }
                                });
                            }
                            // Down follows the Up handler step for step, and only
                            // msNavigatorCommand.down differs. A change to one handler's logic has
                            // to be repeated in all nine navigator copies and in both keypad
                            // handlers.
                            if (device.navigator.Down != null)
                            {
                                // The Down node is subscribed here, and its changes come back into
                                // the lambda as sender.
                                Base downNode = device.navigator.Down;
                                downNode.onValueChangeCallback += new Base.PtrOnValueChangeCallback((sender, eChanger) =>
                                {
                                    // The same two-level parent lookup as for Up: the button is
                                    // expected directly under the navigator.
                                    MultimediaDevice ownerDevice = sender.parent.parent as MultimediaDevice;
                                    Switch switchNode = sender as Switch;
                                    bool isSwitch = false;
                                    if (switchNode != null)
                                    {
                                        isSwitch = true;
                                    }
                                    // Model changes go to Eve and Eve changes go to the view,
                                    // exactly as in the Up handler.
                                    switch (eChanger)
                                    {
                                        case EChanger.Model:
                                            scene.m_eve.DispatchNodeValue(sender);
                                            break;
                                        case EChanger.Eve:
                                            if (isSwitch)
                                            {
                                                // If the owner's reference matches none of the
                                                // listed devices, this -1 is the index handed to
                                                // setValue.
                                                int deviceIndex = -1;
                                                if (ownerDevice != null)
                                                {
                                                    // The first device whose reference matches wins, so
                                                    // two devices sharing a reference would always
                                                    // resolve to the earlier one in the list.
                                                    for (int index = 0; index < remote.multimediaDevice.Count; index++)
                                                    {
                                                        if (remote.multimediaDevice[index].reference == ownerDevice.reference)
                                                        {
                                                            deviceIndex = index;
                                                            break;
                                                        }
                                                    }
                                                    // Zero means off and anything else means on; the
                                                    // Down button in the view is set accordingly.
                                                    if (switchNode.value == 0)
                                                    {
                                                        remotePopUp.setValue(false, deviceIndex, msNavigatorCommand.down);
                                                    }
                                                    else
                                                    {
                                                        remotePopUp.setValue(true, deviceIndex, msNavigatorCommand.down);
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                });
                            }
                            // Left uses the same subscription pattern and reports
                            // msNavigatorCommand.left to the view.
                            if (device.navigator.Left != null)
                            {
                                // Subscribes on the Left node. Like every subscription in this
                                // stage, it stays in place until the popup's close handler clears
                                // it.
                                Base leftNode = device.navigator.Left;
                                leftNode.onValueChangeCallback += new Base.PtrOnValueChangeCallback((sender, eChanger) =>
                                {
                                    MultimediaDevice ownerDevice = sender.parent.parent as MultimediaDevice;
                                    Switch switchNode = sender as Switch;
                                    bool isSwitch = false;
                                    if (switchNode != null)
                                    {
                                        isSwitch = true;
                                    }
                                    switch (eChanger)
                                    {
                                        case EChanger.Model:
                                            scene.m_eve.DispatchNodeValue(sender);
                                            break;
                                        case EChanger.Eve:
                                            if (isSwitch)
                                            {
                                                int deviceIndex = -1;
                                                // The same owner guard as above: when the parent
                                                // chain does not lead to a device, the view is not
                                                // called at all, not even with the -1 fallback.
                                                if ((ownerDevice != null))
                                                {
                                                    for (int index = 0; index < remote.multimediaDevice.Count; index++)
                                                    {
                                                        if (remote.multimediaDevice[index].reference == ownerDevice.reference)
                                                        {
                                                            deviceIndex = index;
                                                            break;
                                                        }
                                                    }
                                                    // The value test is the same as for the other
                                                    // buttons: 0 maps to false and any other value to
                                                    // true.
                                                    if (switchNode.value == 0)
                                                    {
                                                        remotePopUp.setValue(false, deviceIndex, msNavigatorCommand.left);
                                                    }
                                                    else
                                                    {
                                                        remotePopUp.setValue(true, deviceIndex, msNavigatorCommand.left);
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                });
                            }
                            // Right follows the same pattern. The view is addressed with
                            // msNavigatorCommand.rigth, the enum member's name as it is declared.
                            if (device.navigator.Right != null)
                            {
                                // The Right node is hooked the same way; its handler differs from
                                // Left's only in the command.
                                Base rightNode = device.navigator.Right;
                                rightNode.onValueChangeCallback += new Base.PtrOnValueChangeCallback((sender, eChanger) =>
                                {
                                    MultimediaDevice ownerDevice = sender.parent.parent as MultimediaDevice;
                                    Switch switchNode = sender as Switch;
                                    bool isSwitch = false;
                                    if (switchNode != null)
                                    {
                                        isSwitch = true;
                                    }
                                    switch (eChanger)
                                    {
                                        case EChanger.Model:
                                            scene.m_eve.DispatchNodeValue(sender);
                                            break;
                                        case EChanger.Eve:
                                            if (isSwitch)
                                            {
                                                int deviceIndex = -1;
                                                if ((ownerDevice != null))
                                                {
                                                    for (int index = 0; index < remote.multimediaDevice.Count; index++)
                                                    {
                                                        if (remote.multimediaDevice[index].reference == ownerDevice.reference)
                                                        {
                                                            deviceIndex = index;
                                                            break;
                                                        }
                                                    }
                                                    if (switchNode.value == 0)
                                                    {
                                                        // Off state for Right. The same rigth member is what
                                                        // the press, click and release handlers further down
                                                        // match on to reach navigator.Right.
                                                        remotePopUp.setValue(false, deviceIndex, msNavigatorCommand.rigth);
                                                    }
                                                    else
                                                    {
                                                        remotePopUp.setValue(true, deviceIndex, msNavigatorCommand.rigth);
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                });
                            }
                            // The Ok button maps to msNavigatorCommand.click. The popup events
                            // that carry click are routed back to navigator.Ok in the handlers
                            // below.
                            if (device.navigator.Ok != null)
                            {
                                // Subscribes on the Ok node.
                                Base okNode = device.navigator.Ok;
                                okNode.onValueChangeCallback += new Base.PtrOnValueChangeCallback((sender, eChanger) =>
                                {
                                    MultimediaDevice ownerDevice = sender.parent.parent as MultimediaDevice;
                                    Switch switchNode = sender as Switch;
                                    bool isSwitch = false;
                                    if (switchNode != null)
                                    {
                                        isSwitch = true;
                                    }
                                    switch (eChanger)
                                    {
                                        case EChanger.Model:
                                            scene.m_eve.DispatchNodeValue(sender);
                                            break;
                                        case EChanger.Eve:
                                            if (isSwitch)
                                            {
                                                int deviceIndex = -1;
                                                if ((ownerDevice != null))
                                                {
                                                    for (int index = 0; index < remote.multimediaDevice.Count; index++)
                                                    {
                                                        if (remote.multimediaDevice[index].reference == ownerDevice.reference)
                                                        {
                                                            deviceIndex = index;
                                                            break;
                                                        }
                                                    }
                                                    if (switchNode.value == 0)
                                                    {
                                                        // The Ok button's off state travels to the view as
                                                        // click with false.
                                                        remotePopUp.setValue(false, deviceIndex, msNavigatorCommand.click);
                                                    }
                                                    else
                                                    {
                                                        remotePopUp.setValue(true, deviceIndex, msNavigatorCommand.click);
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                });
                            }
                            // Function keys are numbered from 1 on the node side and from 0 on the
                            // command side: F1 maps to function0, F2 to function1, F3 to function2
                            // and F4 to function3. The press, click and release handlers use the
                            // same mapping in reverse.
                            if (device.navigator.F1 != null)
                            {
                                Base f1Node = device.navigator.F1;
                                // F1's handler; its Model branch is identical to every other
                                // button's.
                                f1Node.onValueChangeCallback += new Base.PtrOnValueChangeCallback((sender, eChanger) =>
                                {
                                    MultimediaDevice ownerDevice = sender.parent.parent as MultimediaDevice;
                                    Switch switchNode = sender as Switch;
                                    bool isSwitch = false;
                                    if (switchNode != null)
                                    {
                                        isSwitch = true;
                                    }
                                    switch (eChanger)
                                    {
                                        case EChanger.Model:
                                            scene.m_eve.DispatchNodeValue(sender);
                                            break;
                                        case EChanger.Eve:
                                            if (isSwitch)
                                            {
                                                int deviceIndex = -1;
                                                if ((ownerDevice != null))
                                                {
                                                    for (int index = 0; index < remote.multimediaDevice.Count; index++)
                                                    {
                                                        if (remote.multimediaDevice[index].reference == ownerDevice.reference)
                                                        {
                                                            deviceIndex = index;
                                                            break;
                                                        }
                                                    }
                                                    if (switchNode.value == 0)
                                                    {
                                                        // F1's state travels as function0, following the
                                                        // mapping above.
                                                        remotePopUp.setValue(false, deviceIndex, msNavigatorCommand.function0);
                                                    }
                                                    else
                                                    {
                                                        remotePopUp.setValue(true, deviceIndex, msNavigatorCommand.function0);
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                });
                            }
                            // F2 reports as function1.
                            if (device.navigator.F2 != null)
                            {
                                Base f2Node = device.navigator.F2;
                                f2Node.onValueChangeCallback += new Base.PtrOnValueChangeCallback((sender, eChanger) =>
                                {
                                    MultimediaDevice ownerDevice = sender.parent.parent as MultimediaDevice;
                                    Switch switchNode = sender as Switch;
                                    bool isSwitch = false;
                                    if (switchNode != null)
                                    {
                                        isSwitch = true;
                                    }
                                    switch (eChanger)
                                    {
                                        case EChanger.Model:
                                            scene.m_eve.DispatchNodeValue(sender);
                                            break;
                                        case EChanger.Eve:
                                            if (isSwitch)
                                            {
                                                int deviceIndex = -1;
                                                if ((ownerDevice != null))
                                                {
                                                    for (int index = 0; index < remote.multimediaDevice.Count; index++)
                                                    {
                                                        if (remote.multimediaDevice[index].reference == ownerDevice.reference)
                                                        {
                                                            deviceIndex = index;
                                                            break;
                                                        }
                                                    }
                                                    if (switchNode.value == 0)
                                                    {
                                                        // F2's off/on state goes to the view under
                                                        // function1.
                                                        remotePopUp.setValue(false, deviceIndex, msNavigatorCommand.function1);
                                                    }
                                                    else
                                                    {
                                                        remotePopUp.setValue(true, deviceIndex, msNavigatorCommand.function1);
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                });
                            }
                            // F3 reports as function2.
                            if (device.navigator.F3 != null)
                            {
                                Base f3Node = device.navigator.F3;
                                f3Node.onValueChangeCallback += new Base.PtrOnValueChangeCallback((sender, eChanger) =>
                                {
                                    MultimediaDevice ownerDevice = sender.parent.parent as MultimediaDevice;
                                    Switch switchNode = sender as Switch;
                                    bool isSwitch = false;
                                    if (switchNode != null)
                                    {
                                        isSwitch = true;
                                    }
                                    switch (eChanger)
                                    {
                                        case EChanger.Model:
                                            scene.m_eve.DispatchNodeValue(sender);
                                            break;
                                        case EChanger.Eve:
                                            if (isSwitch)
                                            {
                                                int deviceIndex = -1;
                                                if ((ownerDevice != null))
                                                {
                                                    for (int index = 0; index < remote.multimediaDevice.Count; index++)
                                                    {
                                                        if (remote.multimediaDevice[index].reference == ownerDevice.reference)
                                                        {
                                                            deviceIndex = index;
                                                            break;
                                                        }
                                                    }
                                                    if (switchNode.value == 0)
                                                    {
                                                        // F3 is shown in the view as function2.
                                                        remotePopUp.setValue(false, deviceIndex, msNavigatorCommand.function2);
                                                    }
                                                    else
                                                    {
                                                        remotePopUp.setValue(true, deviceIndex, msNavigatorCommand.function2);
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                });
                            }
                            // F4 reports as function3. This is the last of the nine navigator
                            // subscriptions.
                            if (device.navigator.F4 != null)
                            {
                                Base f4Node = device.navigator.F4;
                                f4Node.onValueChangeCallback += new Base.PtrOnValueChangeCallback((sender, eChanger) =>
                                {
                                    MultimediaDevice ownerDevice = sender.parent.parent as MultimediaDevice;
                                    Switch switchNode = sender as Switch;
                                    bool isSwitch = false;
                                    if (switchNode != null)
                                    {
                                        isSwitch = true;
                                    }
                                    switch (eChanger)
                                    {
                                        case EChanger.Model:
                                            scene.m_eve.DispatchNodeValue(sender);
                                            break;
                                        case EChanger.Eve:
                                            if (isSwitch)
                                            {
                                                int deviceIndex = -1;
                                                if ((ownerDevice != null))
                                                {
                                                    for (int index = 0; index < remote.multimediaDevice.Count; index++)
                                                    {
                                                        if (remote.multimediaDevice[index].reference == ownerDevice.reference)
                                                        {
                                                            deviceIndex = index;
                                                            break;
                                                        }
                                                    }
                                                    if (switchNode.value == 0)
                                                    {
                                                        // F4 ends up as function3 in the view.
                                                        remotePopUp.setValue(false, deviceIndex, msNavigatorCommand.function3);
                                                    }
                                                    else
                                                    {
                                                        remotePopUp.setValue(true, deviceIndex, msNavigatorCommand.function3);
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                });
                            }
                        }
                        // Keypad keys get their own handler because the view addresses them by
                        // device index, key index and keypad side instead of a navigator command.
                        if (device.keyPad != null)
                        {
                            // Keys are hooked in list order. The index reported to the view is
                            // found by searching when the callback fires and is not captured here.
                            keyEnumerator = device.keyPad.Keys.GetEnumerator();
                            // This inner try/finally disposes the key enumerator even if a
                            // subscription throws; the outer one still disposes the device
                            // enumerator.
                            try
                            {
                                while (keyEnumerator.MoveNext())
                                {
                                    key = keyEnumerator.Current;
                                    // A null slot receives no callback but still counts as a
                                    // position in Keys, so the keys after it keep their indexes.
                                    if (key != null)
                                    {
                                        // Keypad handler. It has the same Model/Eve split as the
                                        // navigator handlers, but it also has to find which key of
                                        // the device changed.
                                        key.onValueChangeCallback += new Base.PtrOnValueChangeCallback((sender, eChanger) =>
                                        {
                                            // The key is expected two levels below its device,
                                            // with the keypad in between.
                                            MultimediaDevice ownerDevice = sender.parent.parent as MultimediaDevice;
                                            Switch switchNode = sender as Switch;
                                            bool isSwitch = false;
                                            if (switchNode != null)
                                            {
                                                isSwitch = true;
                                            }
                                            switch (eChanger)
                                            {
                                                case EChanger.Model:
                                                    scene.m_eve.DispatchNodeValue(sender);
                                                    break;
                                                case EChanger.Eve:
                                                    // Only Switch keys are mirrored. For other keys an
                                                    // Eve change leaves the view unchanged.
                                                    if (isSwitch)
                                                    {
                                                        // Both indexes start at -1 and are filled by
                                                        // searching first the device list and then that
                                                        // device's Keys.
                                                        int deviceIndex = -1;
                                                        int keyIndex = -1;

                                                        // Finds the owning device's position in the list,
                                                        // first match wins, as in the navigator handlers.
                                                        for (int index = 0; index < remote.multimediaDevice.Count; index++)
                                                        {
                                                            if (remote.multimediaDevice[index].reference == ownerDevice.reference)
                                                            {
                                                                deviceIndex = index;
                                                                break;
                                                            }
                                                        }
                                                        // Writes the device position found to the Unity
                                                        // console each time a keypad switch changes from the
                                                        // Eve side.
                                                        Debug.Log(deviceIndex);

                                                        // The key search runs on the listed device at the
                                                        // found position, not on ownerDevice, so the key is
                                                        // looked up in the same list the view's keys were
                                                        // built from.
                                                        if (remote.multimediaDevice[deviceIndex].keyPad != null)
                                                        {
                                                            // Example: Keys [k0, null, k2] and a change on k2.
                                                            // Position 0 does not match, position 1 is skipped
                                                            // by the null test, and position 2 matches, so
                                                            // keyIndex is 2. The model also put k2 at position
                                                            // 2, because null keys got placeholders there.
                                                            for (int keyNumber = 0; keyNumber < remote.multimediaDevice[deviceIndex].keyPad.Keys.Count; keyNumber++)
                                                            {
                                                                // The null test comes first, so the reference of an
                                                                // empty slot is never read.
                                                                if (remote.multimediaDevice[deviceIndex].keyPad.Keys[keyNumber] != null && remote.multimediaDevice[deviceIndex].keyPad.Keys[keyNumber].reference == sender.reference)
                                                                {
                                                                    keyIndex = keyNumber;
                                                                    break;
                                                                }
                                                            }
                                                            // 0 means off and any other value means on, as for
                                                            // the navigator buttons.
                                                            if (switchNode.value == 0)
                                                            {
                                                                // KeyPadLeft selects the device's main keypad in the
                                                                // view; the extra keypad under more is addressed as
                                                                // KeyPadRight.
                                                                remotePopUp.setValue(false, deviceIndex, keyIndex, KeyPadType.KeyPadLeft);
                                                            }
                                                            else
                                                            {
                                                                // Any non-zero key value shows the key as on.
                                                                remotePopUp.setValue(true, deviceIndex, keyIndex, KeyPadType.KeyPadLeft);
                                                            }
                                                        }
                                                    }
                                                    break;
                                            }
                                        });
                                    }
                                }
                            }
                            finally
                            {
                                ((IDisposable)keyEnumerator).Dispose();
                            }
                        }
                        // The extra control under more is only hooked when it is a KeyPad. A
                        // ListView or any other node gets no callbacks in this stage.
                        if (device.more != null)
                        {
                            // as yields null for a more node that is not a KeyPad, and that skips
                            // the block below.
                            moreKeyPad = device.more as KeyPad;
                            if (moreKeyPad != null)
                            {
                                // A KeyPad whose Keys list is null is left without callbacks
                                // instead of being enumerated.
                                if (moreKeyPad.Keys != null)
                                {
                                    // Enumerated with the same disposable-enumerator pattern as
                                    // the main keypad.
                                    moreKeyEnumerator = moreKeyPad.Keys.GetEnumerator();
                                    try
                                    {
                                        while (moreKeyEnumerator.MoveNext())
                                        {
                                            moreKey = moreKeyEnumerator.Current;
                                            if (moreKey != null)
                                            {
                                                // Handler for keys on the extra keypad. It differs
                                                // from the main keypad handler only in where the key
                                                // is searched and in reporting KeyPadRight.
                                                moreKey.onValueChangeCallback += new Base.PtrOnValueChangeCallback((sender, eChanger) =>
                                                {
                                                    MultimediaDevice ownerDevice = sender.parent.parent as MultimediaDevice;
                                                    Switch switchNode = sender as Switch;
                                                    bool isSwitch = false;
                                                    if (switchNode != null)
                                                    {
                                                        isSwitch = true;
                                                    }
                                                    switch (eChanger)
                                                    {
                                                        case EChanger.Model:
                                                            scene.m_eve.DispatchNodeValue(sender);
                                                            break;
                                                        case EChanger.Eve:
                                                            if (isSwitch)
                                                            {
                                                                // Both indexes start at -1 before the two searches.
                                                                int deviceIndex = -1;
                                                                int keyIndex = -1;

                                                                for (int index = 0; index < remote.multimediaDevice.Count; index++)
                                                                {
                                                                    // Finds the owning device's position; the first
                                                                    // match wins.
                                                                    if (remote.multimediaDevice[index].reference == ownerDevice.reference)
                                                                    {
                                                                        deviceIndex = index;
                                                                        break;
                                                                    }
                                                                }
                                                                // The type of more is checked again on the listed
                                                                // device when the handler fires, because the key is
                                                                // searched in that device's extra keypad.
                                                                if (remote.multimediaDevice[deviceIndex].more is KeyPad)
                                                                {
                                                                    // Position search over the extra keypad's keys. Null
                                                                    // slots are skipped, so a key keeps the index it has
                                                                    // in the list.
                                                                    for (int keyNumber = 0; keyNumber < (remote.multimediaDevice[deviceIndex].more as KeyPad).Keys.Count; keyNumber++)
                                                                    {
                                                                        // The null test runs before the reference is read,
                                                                        // so empty slots are passed over.
                                                                        if ((remote.multimediaDevice[deviceIndex].more as KeyPad).Keys[keyNumber] != null && (remote.multimediaDevice[deviceIndex].more as KeyPad).Keys[keyNumber].reference == sender.reference)
                                                                        {
                                                                            keyIndex = keyNumber;
                                                                            break;
                                                                        }
                                                                    }
                                                                    if (switchNode.value == 0)
                                                                    {
                                                                        // KeyPadRight tells the view that the change belongs
                                                                        // to the extra keypad, not the main one.
                                                                        remotePopUp.setValue(false, deviceIndex, keyIndex, KeyPadType.KeyPadRight);
                                                                    }
                                                                    else
                                                                    {
                                                                        // Non-zero values show the extra key as on.
                                                                        remotePopUp.setValue(true, deviceIndex, keyIndex, KeyPadType.KeyPadRight);
                                                                    }
                                                                }
                                                            }
                                                            break;
                                                    }
                                                });
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        ((IDisposable)moreKeyEnumerator).Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                ((IDisposable)deviceEnumerator).Dispose();
            }
            // Second stage: translate each listed device into GUI models. Textures are fetched by
            // source id through scene.m_resources, and the first icon of every control gives its
            // main picture.
            RemoteControllerModel remoteModel = new RemoteControllerModel();
            // Devices are added in list order. The popup handlers attached later use the reported
            // device index directly as a position in remote.multimediaDevice, so the model order
            // has to follow the list.
            foreach (MultimediaDevice item in remote.multimediaDevice)
            {
                // Null entries are skipped and produce no model.
                if (item != null)
                {
                    // Stays null unless more is a KeyPad or a ListView; any other kind of more
                    // produces no extra model.
                    BaseModel moreModel = null;
                    // Allocated up front and replaced by null further down when the device has no
                    // navigator.
                    NavigationPadModel navigationPad = new NavigationPadModel();
                    // Icon for the navigation pad as a whole, taken from the navigator's own first
                    // icon.
                    IconModel navigatorIcon = new IconModel();
                    // Only a device with a navigator gets a navigation pad model; the whole button
                    // block below depends on it.
                    if (item.navigator != null)
                    {
                        // Requires the navigator to carry at least one icon: icons[0] is read
                        // without a count check, here and for every control below.
                        navigatorIcon.Icon = scene.m_resources.GetTexture2D(item.navigator.icons[0].srcId);
                        // size[0] and size[1] become x and y, and the two-argument Vector3
                        // constructor leaves z at 0. The offset on the next line is built the same
                        // way.
                        navigatorIcon.IconTextureSize = new Vector3(item.navigator.icons[0].textureTransform.size[0], item.navigator.icons[0].textureTransform.size[1]);
                        navigatorIcon.IconTextureOffset = new Vector3(item.navigator.icons[0].textureTransform.offset[0], item.navigator.icons[0].textureTransform.offset[1]);
                        // When enableColors is set, the stored colour is copied channel by channel
                        // into a Color32; otherwise the icon falls back to white.
                        if (item.navigator.icons[0].enableColors)
                        {
                            navigatorIcon.IconTextureColor = new Color32(item.navigator.icons[0].color.r, item.navigator.icons[0].color.g, item.navigator.icons[0].color.b, item.navigator.icons[0].color.a);
                        }
                        else
                        {
                            // Color.white converts to Color32 as (255, 255, 255, 255).
                            navigatorIcon.IconTextureColor = Color.white;
                        }
                        // One model per navigator button. Each is either filled by Init or
                        // replaced by null when its node is missing, so NavigationPadModel.Init
                        // receives null for that slot.
                        IconModel upIcon, downIcon, leftIcon, rightIcon, okIcon, f1Icon, f2Icon, f3Icon, f4Icon;
                        f4Icon = new IconModel();
                        f3Icon = new IconModel();
                        f2Icon = new IconModel();
                        f1Icon = new IconModel();
                        okIcon = new IconModel();
                        rightIcon = new IconModel();
                        leftIcon = new IconModel();
                        downIcon = new IconModel();
                        upIcon = new IconModel();
                        // These two flags are declared once per device and reassigned by each
                        // button block below before its Init call.
                        bool isSwitch = false;
                        bool switchOn = false;
                        // The navigator's repeat time is read once and passed to every button
                        // icon. The Right blocks read the same field directly again.
                        float repeatTime = item.navigator.repeatTime;
                        // Each button block has two branches. A control with more than one icon
                        // gets a second picture from icons[1]; one with a single icon gets an
                        // empty second slot.
                        if (item.navigator.Up != null)
                        {
                            // Example: a button whose icons are [a, b] has Count 2 and takes this
                            // branch with a as main and b as second picture. A button with only
                            // [a] goes to the else branch.
                            if (item.navigator.Up.icons.Count > 1)
                            {
                                // Both textures are looked up by their source ids: icons[0]
                                // becomes the main picture and icons[1] the second.
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.Up.icons[0].srcId);
                                Texture2D secondTexture = scene.m_resources.GetTexture2D(item.navigator.Up.icons[1].srcId);
                                // Each icon has its own size and offset, both taken from its
                                // textureTransform arrays, with index 0 as x and index 1 as y.
                                Vector3 iconSize = new Vector3(item.navigator.Up.icons[0].textureTransform.size[0], item.navigator.Up.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = new Vector3(item.navigator.Up.icons[1].textureTransform.size[0], item.navigator.Up.icons[1].textureTransform.size[1]);
                                Vector3 iconOffset = new Vector3(item.navigator.Up.icons[0].textureTransform.offset[0], item.navigator.Up.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = new Vector3(item.navigator.Up.icons[1].textureTransform.offset[0], item.navigator.Up.icons[1].textureTransform.offset[1]);
                                Color32 iconColor;
                                // Main colour: the stored colour when enableColors is set,
                                // otherwise white.
                                if (item.navigator.Up.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.Up.icons[0].color.r, item.navigator.Up.icons[0].color.g, item.navigator.Up.icons[0].color.b, item.navigator.Up.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor;
                                // The second icon's own enableColors flag decides whether it gets
                                // its stored colour, independently of the first icon.
                                if (item.navigator.Up.icons[1].enableColors)
                                {
                                    secondColor = new Color32(item.navigator.Up.icons[1].color.r, item.navigator.Up.icons[1].color.g, item.navigator.Up.icons[1].color.b, item.navigator.Up.icons[0].color.a);
                                }
                                else
                                {
                                    secondColor = Color.white;
                                }

                                // isSwitch and switchOn tell the icon whether to act as a
                                // two-state control and which state to start in.
                                if (item.navigator.Up is Switch)
                                {
                                    isSwitch = true;
                                    // Initial state: value 0 starts the icon off, and any other
                                    // value starts it on.
                                    if (((Switch)item.navigator.Up).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                // Init takes the main picture (texture, size, offset, colour),
                                // then the second picture in the same order, then the label, which
                                // stays empty for navigator buttons, then the switch flags and the
                                // repeat time.
                                upIcon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                            else
                            {
                                // Single-icon branch: the second picture is empty, with a null
                                // texture, zero size and offset, and a transparent colour.
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.Up.icons[0].srcId);
                                // A null texture marks the second picture as absent.
                                Texture2D secondTexture = null;
                                Vector3 iconSize = new Vector3(item.navigator.Up.icons[0].textureTransform.size[0], item.navigator.Up.icons[0].textureTransform.size[1]);
                                // Zero size and offset go with the absent second picture.
                                Vector3 secondSize = Vector3.zero;
                                Vector3 iconOffset = new Vector3(item.navigator.Up.icons[0].textureTransform.offset[0], item.navigator.Up.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = Vector3.zero;
                                Color32 iconColor;
                                if (item.navigator.Up.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.Up.icons[0].color.r, item.navigator.Up.icons[0].color.g, item.navigator.Up.icons[0].color.b, item.navigator.Up.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                // new Color32(0, 0, 0, 0) is black with zero alpha, that is, fully
                                // transparent.
                                Color32 secondColor = new Color32(0, 0, 0, 0);
                                if (item.navigator.Up is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.Up).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                // The same Init call as in the two-icon branch, now with the empty
                                // second slot.
                                upIcon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                        }
                        else
                        {
                            // A missing button is passed on as null instead of an uninitialised
                            // IconModel.
                            upIcon = null;
                        }
                        // Down is built exactly like Up, from navigator.Down's icons and value.
                        if (item.navigator.Down != null)
                        {
                            // More than one icon again selects the two-picture branch.
                            if (item.navigator.Down.icons.Count > 1)
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.Down.icons[0].srcId);
                                Texture2D secondTexture = scene.m_resources.GetTexture2D(item.navigator.Down.icons[1].srcId);
                                Vector3 iconSize = new Vector3(item.navigator.Down.icons[0].textureTransform.size[0], item.navigator.Down.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = new Vector3(item.navigator.Down.icons[1].textureTransform.size[0], item.navigator.Down.icons[1].textureTransform.size[1]);
                                Vector3 iconOffset = new Vector3(item.navigator.Down.icons[0].textureTransform.offset[0], item.navigator.Down.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = new Vector3(item.navigator.Down.icons[1].textureTransform.offset[0], item.navigator.Down.icons[1].textureTransform.offset[1]);
                                Color32 iconColor;
                                if (item.navigator.Down.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.Down.icons[0].color.r, item.navigator.Down.icons[0].color.g, item.navigator.Down.icons[0].color.b, item.navigator.Down.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor;
                                if (item.navigator.Down.icons[1].enableColors)
                                {
                                    secondColor = new Color32(item.navigator.Down.icons[1].color.r, item.navigator.Down.icons[1].color.g, item.navigator.Down.icons[1].color.b, item.navigator.Down.icons[0].color.a);
                                }
                                else
                                {
                                    secondColor = Color.white;
                                }

                                if (item.navigator.Down is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.Down).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                // Down's model gets the navigator's shared repeat time, like Up's.
                                downIcon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                            else
                            {
                                // Single-icon Down button.
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.Down.icons[0].srcId);
                                Texture2D secondTexture = null;
                                Vector3 iconSize = new Vector3(item.navigator.Down.icons[0].textureTransform.size[0], item.navigator.Down.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = Vector3.zero;
                                Vector3 iconOffset = new Vector3(item.navigator.Down.icons[0].textureTransform.offset[0], item.navigator.Down.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = Vector3.zero;
                                Color32 iconColor;
                                if (item.navigator.Down.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.Down.icons[0].color.r, item.navigator.Down.icons[0].color.g, item.navigator.Down.icons[0].color.b, item.navigator.Down.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor = new Color32(0, 0, 0, 0);
                                if (item.navigator.Down is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.Down).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                downIcon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                        }
                        else
                        {
                            // No Down node, so its slot in the pad is null.
                            downIcon = null;
                        }
                        // Left is built the same way, from navigator.Left.
                        if (item.navigator.Left != null)
                        {
                            if (item.navigator.Left.icons.Count > 1)
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.Left.icons[0].srcId);
                                Texture2D secondTexture = scene.m_resources.GetTexture2D(item.navigator.Left.icons[1].srcId);
                                Vector3 iconSize = new Vector3(item.navigator.Left.icons[0].textureTransform.size[0], item.navigator.Left.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = new Vector3(item.navigator.Left.icons[1].textureTransform.size[0], item.navigator.Left.icons[1].textureTransform.size[1]);
                                Vector3 iconOffset = new Vector3(item.navigator.Left.icons[0].textureTransform.offset[0], item.navigator.Left.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = new Vector3(item.navigator.Left.icons[1].textureTransform.offset[0], item.navigator.Left.icons[1].textureTransform.offset[1]);
                                Color32 iconColor;
                                if (item.navigator.Left.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.Left.icons[0].color.r, item.navigator.Left.icons[0].color.g, item.navigator.Left.icons[0].color.b, item.navigator.Left.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor;
                                if (item.navigator.Left.icons[1].enableColors)
                                {
                                    secondColor = new Color32(item.navigator.Left.icons[1].color.r, item.navigator.Left.icons[1].color.g, item.navigator.Left.icons[1].color.b, item.navigator.Left.icons[0].color.a);
                                }
                                else
                                {
                                    secondColor = Color.white;
                                }

                                if (item.navigator.Left is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.Left).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                // Left's two-picture model.
                                leftIcon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                            else
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.Left.icons[0].srcId);
                                Texture2D secondTexture = null;
                                Vector3 iconSize = new Vector3(item.navigator.Left.icons[0].textureTransform.size[0], item.navigator.Left.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = Vector3.zero;
                                Vector3 iconOffset = new Vector3(item.navigator.Left.icons[0].textureTransform.offset[0], item.navigator.Left.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = Vector3.zero;
                                Color32 iconColor;
                                if (item.navigator.Left.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.Left.icons[0].color.r, item.navigator.Left.icons[0].color.g, item.navigator.Left.icons[0].color.b, item.navigator.Left.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor = new Color32(0, 0, 0, 0);
                                if (item.navigator.Left is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.Left).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                leftIcon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                        }
                        else
                        {
                            // No Left node, so its slot is null.
                            leftIcon = null;
                        }
                        // Right is built the same way, but its Init calls read
                        // item.navigator.repeatTime directly, the same value as the local
                        // repeatTime.
                        if (item.navigator.Right != null)
                        {
                            if (item.navigator.Right.icons.Count > 1)
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.Right.icons[0].srcId);
                                Texture2D secondTexture = scene.m_resources.GetTexture2D(item.navigator.Right.icons[1].srcId);
                                Vector3 iconSize = new Vector3(item.navigator.Right.icons[0].textureTransform.size[0], item.navigator.Right.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = new Vector3(item.navigator.Right.icons[1].textureTransform.size[0], item.navigator.Right.icons[1].textureTransform.size[1]);
                                Vector3 iconOffset = new Vector3(item.navigator.Right.icons[0].textureTransform.offset[0], item.navigator.Right.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = new Vector3(item.navigator.Right.icons[1].textureTransform.offset[0], item.navigator.Right.icons[1].textureTransform.offset[1]);
                                Color32 iconColor;
                                if (item.navigator.Right.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.Right.icons[0].color.r, item.navigator.Right.icons[0].color.g, item.navigator.Right.icons[0].color.b, item.navigator.Right.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor;
                                if (item.navigator.Right.icons[1].enableColors)
                                {
                                    secondColor = new Color32(item.navigator.Right.icons[1].color.r, item.navigator.Right.icons[1].color.g, item.navigator.Right.icons[1].color.b, item.navigator.Right.icons[0].color.a);
                                }
                                else
                                {
                                    secondColor = Color.white;
                                }

                                if (item.navigator.Right is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.Right).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                // Right's two-picture model, with the repeat time read straight
                                // from the navigator.
                                rightIcon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, item.navigator.repeatTime);
                            }
                            else
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.Right.icons[0].srcId);
                                Texture2D secondTexture = null;
                                Vector3 iconSize = new Vector3(item.navigator.Right.icons[0].textureTransform.size[0], item.navigator.Right.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = Vector3.zero;
                                Vector3 iconOffset = new Vector3(item.navigator.Right.icons[0].textureTransform.offset[0], item.navigator.Right.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = Vector3.zero;
                                Color32 iconColor;
                                if (item.navigator.Right.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.Right.icons[0].color.r, item.navigator.Right.icons[0].color.g, item.navigator.Right.icons[0].color.b, item.navigator.Right.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor = new Color32(0, 0, 0, 0);
                                if (item.navigator.Right is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.Right).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                // Right's single-icon model, also reading repeatTime from the
                                // navigator.
                                rightIcon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, item.navigator.repeatTime);
                            }
                        }
                        else
                        {
                            // No Right node, so its slot is null.
                            rightIcon = null;
                        }
                        // Ok is built the same way. In the popup's events this button is the one
                        // addressed by msNavigatorCommand.click.
                        if (item.navigator.Ok != null)
                        {
                            if (item.navigator.Ok.icons.Count > 1)
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.Ok.icons[0].srcId);
                                Texture2D secondTexture = scene.m_resources.GetTexture2D(item.navigator.Ok.icons[1].srcId);
                                Vector3 iconSize = new Vector3(item.navigator.Ok.icons[0].textureTransform.size[0], item.navigator.Ok.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = new Vector3(item.navigator.Ok.icons[1].textureTransform.size[0], item.navigator.Ok.icons[1].textureTransform.size[1]);
                                Vector3 iconOffset = new Vector3(item.navigator.Ok.icons[0].textureTransform.offset[0], item.navigator.Ok.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = new Vector3(item.navigator.Ok.icons[1].textureTransform.offset[0], item.navigator.Ok.icons[1].textureTransform.offset[1]);
                                Color32 iconColor;
                                if (item.navigator.Ok.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.Ok.icons[0].color.r, item.navigator.Ok.icons[0].color.g, item.navigator.Ok.icons[0].color.b, item.navigator.Ok.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor;
                                if (item.navigator.Ok.icons[1].enableColors)
                                {
                                    secondColor = new Color32(item.navigator.Ok.icons[1].color.r, item.navigator.Ok.icons[1].color.g, item.navigator.Ok.icons[1].color.b, item.navigator.Ok.icons[0].color.a);
                                }
                                else
                                {
                                    secondColor = Color.white;
                                }

                                if (item.navigator.Ok is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.Ok).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                // Ok is initialised like the arrow buttons and also receives the
                                // repeat time.
                                okIcon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                            else
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.Ok.icons[0].srcId);
                                Texture2D secondTexture = null;
                                Vector3 iconSize = new Vector3(item.navigator.Ok.icons[0].textureTransform.size[0], item.navigator.Ok.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = Vector3.zero;
                                Vector3 iconOffset = new Vector3(item.navigator.Ok.icons[0].textureTransform.offset[0], item.navigator.Ok.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = Vector3.zero;
                                Color32 iconColor;
                                if (item.navigator.Ok.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.Ok.icons[0].color.r, item.navigator.Ok.icons[0].color.g, item.navigator.Ok.icons[0].color.b, item.navigator.Ok.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor = new Color32(0, 0, 0, 0);
                                if (item.navigator.Ok is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.Ok).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                okIcon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                        }
                        else
                        {
                            // No Ok node, so its slot is null.
                            okIcon = null;
                        }
                        // F1 to F4 follow the same pattern; in the popup events they come back as
                        // function0 to function3.
                        if (item.navigator.F1 != null)
                        {
                            if (item.navigator.F1.icons.Count > 1)
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.F1.icons[0].srcId);
                                Texture2D secondTexture = scene.m_resources.GetTexture2D(item.navigator.F1.icons[1].srcId);
                                Vector3 iconSize = new Vector3(item.navigator.F1.icons[0].textureTransform.size[0], item.navigator.F1.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = new Vector3(item.navigator.F1.icons[1].textureTransform.size[0], item.navigator.F1.icons[1].textureTransform.size[1]);
                                Vector3 iconOffset = new Vector3(item.navigator.F1.icons[0].textureTransform.offset[0], item.navigator.F1.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = new Vector3(item.navigator.F1.icons[1].textureTransform.offset[0], item.navigator.F1.icons[1].textureTransform.offset[1]);
                                Color32 iconColor;
                                if (item.navigator.F1.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.F1.icons[0].color.r, item.navigator.F1.icons[0].color.g, item.navigator.F1.icons[0].color.b, item.navigator.F1.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor;
                                if (item.navigator.F1.icons[1].enableColors)
                                {
                                    secondColor = new Color32(item.navigator.F1.icons[1].color.r, item.navigator.F1.icons[1].color.g, item.navigator.F1.icons[1].color.b, item.navigator.F1.icons[0].color.a);
                                }
                                else
                                {
                                    secondColor = Color.white;
                                }

                                if (item.navigator.F1 is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.F1).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                // F1 receives the same repeat time as the arrow buttons.
                                f1Icon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                            else
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.F1.icons[0].srcId);
                                Texture2D secondTexture = null;
                                Vector3 iconSize = new Vector3(item.navigator.F1.icons[0].textureTransform.size[0], item.navigator.F1.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = Vector3.zero;
                                Vector3 iconOffset = new Vector3(item.navigator.F1.icons[0].textureTransform.offset[0], item.navigator.F1.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = Vector3.zero;
                                Color32 iconColor;
                                if (item.navigator.F1.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.F1.icons[0].color.r, item.navigator.F1.icons[0].color.g, item.navigator.F1.icons[0].color.b, item.navigator.F1.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor = new Color32(0, 0, 0, 0);
                                if (item.navigator.F1 is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.F1).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                f1Icon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                        }
                        else
                        {
                            // A missing F1 leaves a null slot.
                            f1Icon = null;
                        }
                        // F2 is built from navigator.F2.
                        if (item.navigator.F2 != null)
                        {
                            if (item.navigator.F2.icons.Count > 1)
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.F2.icons[0].srcId);
                                Texture2D secondTexture = scene.m_resources.GetTexture2D(item.navigator.F2.icons[1].srcId);
                                Vector3 iconSize = new Vector3(item.navigator.F2.icons[0].textureTransform.size[0], item.navigator.F2.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = new Vector3(item.navigator.F2.icons[1].textureTransform.size[0], item.navigator.F2.icons[1].textureTransform.size[1]);
                                Vector3 iconOffset = new Vector3(item.navigator.F2.icons[0].textureTransform.offset[0], item.navigator.F2.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = new Vector3(item.navigator.F2.icons[1].textureTransform.offset[0], item.navigator.F2.icons[1].textureTransform.offset[1]);
                                Color32 iconColor;
                                if (item.navigator.F2.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.F2.icons[0].color.r, item.navigator.F2.icons[0].color.g, item.navigator.F2.icons[0].color.b, item.navigator.F2.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor;
                                if (item.navigator.F2.icons[1].enableColors)
                                {
                                    secondColor = new Color32(item.navigator.F2.icons[1].color.r, item.navigator.F2.icons[1].color.g, item.navigator.F2.icons[1].color.b, item.navigator.F2.icons[0].color.a);
                                }
                                else
                                {
                                    secondColor = Color.white;
                                }

                                if (item.navigator.F2 is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.F2).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                f2Icon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                            else
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.F2.icons[0].srcId);
                                Texture2D secondTexture = null;
                                Vector3 iconSize = new Vector3(item.navigator.F2.icons[0].textureTransform.size[0], item.navigator.F2.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = Vector3.zero;
                                Vector3 iconOffset = new Vector3(item.navigator.F2.icons[0].textureTransform.offset[0], item.navigator.F2.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = Vector3.zero;
                                Color32 iconColor;
                                if (item.navigator.F2.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.F2.icons[0].color.r, item.navigator.F2.icons[0].color.g, item.navigator.F2.icons[0].color.b, item.navigator.F2.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor = new Color32(0, 0, 0, 0);
                                if (item.navigator.F2 is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.F2).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                f2Icon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                        }
                        else
                        {
                            f2Icon = null;
                        }
                        // F3 is built from navigator.F3.
                        if (item.navigator.F3 != null)
                        {
                            if (item.navigator.F3.icons.Count > 1)
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.F3.icons[0].srcId);
                                Texture2D secondTexture = scene.m_resources.GetTexture2D(item.navigator.F3.icons[1].srcId);
                                Vector3 iconSize = new Vector3(item.navigator.F3.icons[0].textureTransform.size[0], item.navigator.F3.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = new Vector3(item.navigator.F3.icons[1].textureTransform.size[0], item.navigator.F3.icons[1].textureTransform.size[1]);
                                Vector3 iconOffset = new Vector3(item.navigator.F3.icons[0].textureTransform.offset[0], item.navigator.F3.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = new Vector3(item.navigator.F3.icons[1].textureTransform.offset[0], item.navigator.F3.icons[1].textureTransform.offset[1]);
                                Color32 iconColor;
                                if (item.navigator.F3.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.F3.icons[0].color.r, item.navigator.F3.icons[0].color.g, item.navigator.F3.icons[0].color.b, item.navigator.F3.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor;
                                if (item.navigator.F3.icons[1].enableColors)
                                {
                                    secondColor = new Color32(item.navigator.F3.icons[1].color.r, item.navigator.F3.icons[1].color.g, item.navigator.F3.icons[1].color.b, item.navigator.F3.icons[0].color.a);
                                }
                                else
                                {
                                    secondColor = Color.white;
                                }

                                if (item.navigator.F3 is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.F3).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                f3Icon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                            else
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.F3.icons[0].srcId);
                                Texture2D secondTexture = null;
                                Vector3 iconSize = new Vector3(item.navigator.F3.icons[0].textureTransform.size[0], item.navigator.F3.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = Vector3.zero;
                                Vector3 iconOffset = new Vector3(item.navigator.F3.icons[0].textureTransform.offset[0], item.navigator.F3.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = Vector3.zero;
                                Color32 iconColor;
                                if (item.navigator.F3.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.F3.icons[0].color.r, item.navigator.F3.icons[0].color.g, item.navigator.F3.icons[0].color.b, item.navigator.F3.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor = new Color32(0, 0, 0, 0);
                                if (item.navigator.F3 is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.F3).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                f3Icon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                        }
                        else
                        {
                            f3Icon = null;
                        }
                        // F4 is built from navigator.F4, the last of the nine buttons.
                        if (item.navigator.F4 != null)
                        {
                            if (item.navigator.F4.icons.Count > 1)
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.F4.icons[0].srcId);
                                Texture2D secondTexture = scene.m_resources.GetTexture2D(item.navigator.F4.icons[1].srcId);
                                Vector3 iconSize = new Vector3(item.navigator.F4.icons[0].textureTransform.size[0], item.navigator.F4.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = new Vector3(item.navigator.F4.icons[1].textureTransform.size[0], item.navigator.F4.icons[1].textureTransform.size[1]);
                                Vector3 iconOffset = new Vector3(item.navigator.F4.icons[0].textureTransform.offset[0], item.navigator.F4.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = new Vector3(item.navigator.F4.icons[1].textureTransform.offset[0], item.navigator.F4.icons[1].textureTransform.offset[1]);
                                Color32 iconColor;
                                if (item.navigator.F4.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.F4.icons[0].color.r, item.navigator.F4.icons[0].color.g, item.navigator.F4.icons[0].color.b, item.navigator.F4.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor;
                                if (item.navigator.F4.icons[1].enableColors)
                                {
                                    secondColor = new Color32(item.navigator.F4.icons[1].color.r, item.navigator.F4.icons[1].color.g, item.navigator.F4.icons[1].color.b, item.navigator.F4.icons[0].color.a);
                                }
                                else
                                {
                                    secondColor = Color.white;
                                }

                                if (item.navigator.F4 is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.F4).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }
                                f4Icon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                            else
                            {
                                Texture2D iconTexture = scene.m_resources.GetTexture2D(item.navigator.F4.icons[0].srcId);
                                Texture2D secondTexture = null;
                                Vector3 iconSize = new Vector3(item.navigator.F4.icons[0].textureTransform.size[0], item.navigator.F4.icons[0].textureTransform.size[1]);
                                Vector3 secondSize = Vector3.zero;
                                Vector3 iconOffset = new Vector3(item.navigator.F4.icons[0].textureTransform.offset[0], item.navigator.F4.icons[0].textureTransform.offset[1]);
                                Vector3 secondOffset = Vector3.zero;
                                Color32 iconColor;
                                if (item.navigator.F4.icons[0].enableColors)
                                {
                                    iconColor = new Color32(item.navigator.F4.icons[0].color.r, item.navigator.F4.icons[0].color.g, item.navigator.F4.icons[0].color.b, item.navigator.F4.icons[0].color.a);
                                }
                                else
                                {
                                    iconColor = Color.white;
                                }
                                Color32 secondColor = new Color32(0, 0, 0, 0);
                                if (item.navigator.F4 is Switch)
                                {
                                    isSwitch = true;
                                    if (((Switch)item.navigator.F4).value == 0)
                                    {
                                        switchOn = false;
                                    }
                                    else
                                    {
                                        switchOn = true;
                                    }
                                }
                                else
                                {
                                    isSwitch = false;
                                }

                                // Last button model; all nine are now either initialised or null.
                                f4Icon.Init(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn, repeatTime);
                            }
                        }
                        else
                        {
                            // A missing F4 leaves a null slot.
                            f4Icon = null;
                        }
                        // Argument order is Up, Down, Left, Right, Ok, F1, F2, F3, F4, then the
                        // pad's own icon, and it has to match NavigationPadModel.Init's parameter
                        // order.
                        navigationPad.Init(upIcon, downIcon, leftIcon, rightIcon, okIcon, f1Icon, f2Icon, f3Icon, f4Icon, navigatorIcon);
                    }
                    else
                    {
                        // Without a navigator, the device model gets no navigation pad.
                        navigationPad = null;
                    }
                    // Stays null when the device has no keypad.
                    KeyPadModel keyPadModel = null;
                    // Once keyPad is set, its Keys list has to be non-null, since it is enumerated
                    // directly below.
                    if (item.keyPad != null)
                    {
                        // The keypad's own icon comes from its first icon entry, with the same
                        // white fallback as the navigator icon.
                        IconModel keyPadIcon = new IconModel();
                        keyPadIcon.Icon = scene.m_resources.GetTexture2D(item.keyPad.icons[0].srcId);
                        keyPadIcon.IconTextureSize = new Vector3(item.keyPad.icons[0].textureTransform.size[0], item.keyPad.icons[0].textureTransform.size[1]);
                        keyPadIcon.IconTextureOffset = new Vector3(item.keyPad.icons[0].textureTransform.offset[0], item.keyPad.icons[0].textureTransform.offset[1]);
                        if (item.keyPad.icons[0].enableColors)
                        {
                            keyPadIcon.IconTextureColor = new Color32(item.keyPad.icons[0].color.r, item.keyPad.icons[0].color.g, item.keyPad.icons[0].color.b, item.keyPad.icons[0].color.a);
                        }
                        else
                        {
                            keyPadIcon.IconTextureColor = Color.white;
                        }

                        // The model is created with its icon and then filled key by key, so the
                        // key order in the model follows Keys.
                        keyPadModel = new KeyPadModel(keyPadIcon);
                        // Enumerated with the same try/finally pattern as in the first stage.
                        List<Base>.Enumerator keyItemEnumerator = item.keyPad.Keys.GetEnumerator();
                        try
                        {
                            while (keyItemEnumerator.MoveNext())
                            {
                                Base keyItem = keyItemEnumerator.Current;
                                // The flags are reset for every key, so a Switch key never passes
                                // its state on to the key after it.
                                bool isSwitch = false;
                                bool switchOn = false;
                                // For a non-null key, the number of icons decides between the two
                                // AddKey variants.
                                if (keyItem != null)
                                {
                                    // Same two-branch icon rule as for the navigator buttons: more
                                    // than one icon gives a second picture.
                                    if (keyItem.icons.Count > 1)
                                    {
                                        Texture2D iconTexture = scene.m_resources.GetTexture2D(keyItem.icons[0].srcId);
                                        Texture2D secondTexture = scene.m_resources.GetTexture2D(keyItem.icons[1].srcId);
                                        Vector3 iconSize = new Vector3(keyItem.icons[0].textureTransform.size[0], keyItem.icons[0].textureTransform.size[1]);
                                        Vector3 secondSize = new Vector3(keyItem.icons[1].textureTransform.size[0], keyItem.icons[1].textureTransform.size[1]);
                                        Vector3 iconOffset = new Vector3(keyItem.icons[0].textureTransform.offset[0], keyItem.icons[0].textureTransform.offset[1]);
                                        Vector3 secondOffset = new Vector3(keyItem.icons[1].textureTransform.offset[0], keyItem.icons[1].textureTransform.offset[1]);
                                        Color32 iconColor;
                                        if (keyItem.icons[0].enableColors)
                                        {
                                            iconColor = new Color32(keyItem.icons[0].color.r, keyItem.icons[0].color.g, keyItem.icons[0].color.b, keyItem.icons[0].color.a);
                                        }
                                        else
                                        {
                                            iconColor = Color.white;
                                        }
                                        Color32 secondColor;
                                        if (keyItem.icons[1].enableColors)
                                        {
                                            secondColor = new Color32(keyItem.icons[1].color.r, keyItem.icons[1].color.g, keyItem.icons[1].color.b, keyItem.icons[0].color.a);
                                        }
                                        else
                                        {
                                            secondColor = Color.white;
                                        }

                                        // The switch state passed to AddKey is the key's value at
                                        // the moment the popup opens; later changes reach the view
                                        // through the first-stage callbacks.
                                        if (keyItem is Switch)
                                        {
                                            isSwitch = true;
                                            if (((Switch)keyItem).value == 0)
                                            {
                                                switchOn = false;
                                            }
                                            else
                                            {
                                                switchOn = true;
                                            }
                                        }
                                        else
                                        {
                                            isSwitch = false;
                                        }
                                        // AddKey takes the same picture and switch arguments as
                                        // IconModel.Init, but no repeat time.
                                        keyPadModel.AddKey(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn);
                                    }
                                    else
                                    {
                                        // Single-icon key: main picture only.
                                        Texture2D iconTexture = scene.m_resources.GetTexture2D(keyItem.icons[0].srcId);
                                        Texture2D secondTexture = null;

                                        Vector3 iconSize = new Vector3(keyItem.icons[0].textureTransform.size[0], keyItem.icons[0].textureTransform.size[1]);
                                        Vector3 secondSize = Vector3.zero;
                                        Vector3 iconOffset = new Vector3(keyItem.icons[0].textureTransform.offset[0], keyItem.icons[0].textureTransform.offset[1]);
                                        Vector3 secondOffset = Vector3.zero;
                                        Color32 iconColor;
                                        if (keyItem.icons[0].enableColors)
                                        {
                                            iconColor = new Color32(keyItem.icons[0].color.r, keyItem.icons[0].color.g, keyItem.icons[0].color.b, keyItem.icons[0].color.a);
                                        }
                                        else
                                        {
                                            iconColor = Color.white;
                                        }
                                        Color32 secondColor = new Color32(0, 0, 0, 0);
                                        if (keyItem is Switch)
                                        {
                                            isSwitch = true;
                                            if (((Switch)keyItem).value == 0)
                                            {
                                                switchOn = false;
                                            }
                                            else
                                            {
                                                switchOn = true;
                                            }
                                        }
                                        else
                                        {
                                            isSwitch = false;
                                        }
                                        // Single-icon key with an empty second slot.
                                        keyPadModel.AddKey(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn);
                                    }
                                }
                                else
                                {
                                    // A null key still adds an empty key with no textures, zero
                                    // sizes and transparent colours. This keeps model positions
                                    // equal to Keys positions: with Keys [k0, null, k2] the model
                                    // has three keys, and a press on the third one reports number
                                    // 2, which the handlers use to read Keys[2].
                                    keyPadModel.AddKey(null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), string.Empty, false, false);
                                }
                            }
                        }
                        finally
                        {
                            ((IDisposable)keyItemEnumerator).Dispose();
                        }
                    }
                    // An extra keypad under more becomes a second KeyPadModel, built exactly like
                    // the main one.
                    if (item.more is KeyPad)
                    {
                        // The same instance that the type test above matched.
                        KeyPad morePad = item.more as KeyPad;
                        IconModel morePadIcon = new IconModel();
                        // The extra keypad needs at least one icon of its own for its header.
                        morePadIcon.Icon = scene.m_resources.GetTexture2D(morePad.icons[0].srcId);
                        morePadIcon.IconTextureSize = new Vector3(morePad.icons[0].textureTransform.size[0], morePad.icons[0].textureTransform.size[1]);
                        morePadIcon.IconTextureOffset = new Vector3(morePad.icons[0].textureTransform.offset[0], morePad.icons[0].textureTransform.offset[1]);
                        if (morePad.icons[0].enableColors)
                        {
                            morePadIcon.IconTextureColor = new Color32(morePad.icons[0].color.r, morePad.icons[0].color.g, morePad.icons[0].color.b, morePad.icons[0].color.a);
                        }
                        else
                        {
                            morePadIcon.IconTextureColor = Color.white;
                        }

                        // The extra keypad's model starts from its own icon and is then filled key
                        // by key.
                        KeyPadModel morePadModel = new KeyPadModel(morePadIcon);
                        // Every key position of the extra keypad is added, including null ones.
                        List<Base>.Enumerator moreKeyItemEnumerator = morePad.Keys.GetEnumerator();
                        try
                        {
                            while (moreKeyItemEnumerator.MoveNext())
                            {
                                Base moreKeyItem = moreKeyItemEnumerator.Current;
                                // Reset for each key, as in the main keypad.
                                bool isSwitch = false;
                                bool switchOn = false;
                                // Non-null keys get real pictures; null keys fall through to the
                                // placeholder below.
                                if (moreKeyItem != null)
                                {
                                    if (moreKeyItem.icons.Count > 1)
                                    {
                                        Texture2D iconTexture = scene.m_resources.GetTexture2D(moreKeyItem.icons[0].srcId);
                                        Texture2D secondTexture = scene.m_resources.GetTexture2D(moreKeyItem.icons[1].srcId);
                                        Vector3 iconSize = new Vector3(moreKeyItem.icons[0].textureTransform.size[0], moreKeyItem.icons[0].textureTransform.size[1]);
                                        Vector3 secondSize = new Vector3(moreKeyItem.icons[1].textureTransform.size[0], moreKeyItem.icons[1].textureTransform.size[1]);
                                        Vector3 iconOffset = new Vector3(moreKeyItem.icons[0].textureTransform.offset[0], moreKeyItem.icons[0].textureTransform.offset[1]);
                                        Vector3 secondOffset = new Vector3(moreKeyItem.icons[1].textureTransform.offset[0], moreKeyItem.icons[1].textureTransform.offset[1]);
                                        Color32 iconColor;
                                        if (moreKeyItem.icons[0].enableColors)
                                        {
                                            iconColor = new Color32(moreKeyItem.icons[0].color.r, moreKeyItem.icons[0].color.g, moreKeyItem.icons[0].color.b, moreKeyItem.icons[0].color.a);
                                        }
                                        else
                                        {
                                            iconColor = Color.white;
                                        }
                                        Color32 secondColor;
                                        if (moreKeyItem.icons[1].enableColors)
                                        {
                                            secondColor = new Color32(moreKeyItem.icons[1].color.r, moreKeyItem.icons[1].color.g, moreKeyItem.icons[1].color.b, moreKeyItem.icons[0].color.a);
                                        }
                                        else
                                        {
                                            secondColor = Color.white;
                                        }

                                        if (moreKeyItem is Switch)
                                        {
                                            isSwitch = true;
                                            if (((Switch)moreKeyItem).value == 0)
                                            {
                                                switchOn = false;
                                            }
                                            else
                                            {
                                                switchOn = true;
                                            }
                                        }
                                        else
                                        {
                                            isSwitch = false;
                                        }
                                        // Two-picture key on the extra keypad.
                                        morePadModel.AddKey(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn);
                                    }
                                    else
                                    {
                                        Texture2D iconTexture = scene.m_resources.GetTexture2D(moreKeyItem.icons[0].srcId);
                                        Texture2D secondTexture = null;

                                        Vector3 iconSize = new Vector3(moreKeyItem.icons[0].textureTransform.size[0], moreKeyItem.icons[0].textureTransform.size[1]);
                                        Vector3 secondSize = Vector3.zero;
                                        Vector3 iconOffset = new Vector3(moreKeyItem.icons[0].textureTransform.offset[0], moreKeyItem.icons[0].textureTransform.offset[1]);
                                        Vector3 secondOffset = Vector3.zero;
                                        Color32 iconColor;
                                        if (moreKeyItem.icons[0].enableColors)
                                        {
                                            iconColor = new Color32(moreKeyItem.icons[0].color.r, moreKeyItem.icons[0].color.g, moreKeyItem.icons[0].color.b, moreKeyItem.icons[0].color.a);
                                        }
                                        else
                                        {
                                            iconColor = Color.white;
                                        }
                                        Color32 secondColor = new Color32(0, 0, 0, 0);
                                        if (moreKeyItem is Switch)
                                        {
                                            isSwitch = true;
                                            if (((Switch)moreKeyItem).value == 0)
                                            {
                                                switchOn = false;
                                            }
                                            else
                                            {
                                                switchOn = true;
                                            }
                                        }
                                        else
                                        {
                                            isSwitch = false;
                                        }
                                        // Single-icon key on the extra keypad.
                                        morePadModel.AddKey(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, string.Empty, isSwitch, switchOn);
                                    }
                                }
                                else
                                {
                                    // Empty placeholder for a null key. It keeps positions aligned
                                    // with morePad.Keys for the KeyPadRight handlers below.
                                    morePadModel.AddKey(null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), string.Empty, false, false);
                                }
                            }
                        }
                        finally
                        {
                            ((IDisposable)moreKeyItemEnumerator).Dispose();
                        }
                        // The extra keypad becomes the device's extra model.
                        moreModel = morePadModel;
                    }
                    // A ListView under more becomes a ListViewModel. This test runs after the
                    // KeyPad test, so if both ever matched, this assignment would be the one kept.
                    if (item.more is ListView)
                    {
                        // The same instance that the type test matched.
                        ListView listView = item.more as ListView;
                        IconModel listIcon = new IconModel();
                        listIcon.Icon = scene.m_resources.GetTexture2D(listView.icons[0].srcId);
                        listIcon.IconTextureSize = new Vector3(listView.icons[0].textureTransform.size[0], listView.icons[0].textureTransform.size[1]);
                        listIcon.IconTextureOffset = new Vector3(listView.icons[0].textureTransform.offset[0], listView.icons[0].textureTransform.offset[1]);
                        if (listView.icons[0].enableColors)
                        {
                            listIcon.IconTextureColor = new Color32(listView.icons[0].color.r, listView.icons[0].color.g, listView.icons[0].color.b, listView.icons[0].color.a);
                        }
                        else
                        {
                            listIcon.IconTextureColor = Color.white;
                        }

                        // Unlike the keypads, the list's icon also carries the name of the more
                        // node as its text.
                        listIcon.text = item.more.name;
                        // The list model starts from that titled icon and gets one row per
                        // component.
                        ListViewModel listModel = new ListViewModel(listIcon);
                        // Components are enumerated in order; each one becomes a row with
                        // pictures, text and switch state.
                        List<Base>.Enumerator componentEnumerator = listView.components.GetEnumerator();
                        try
                        {
                            while (componentEnumerator.MoveNext())
                            {
                                Base component = componentEnumerator.Current;
                                // text starts out empty for every component.
                                string text = string.Empty;
                                bool isSwitch = false;
                                bool switchOn = false;
                                if (component != null)
                                {
                                    // Components follow the same one-or-two-icon rule as keys.
                                    if (component.icons.Count > 1)
                                    {
                                        Texture2D iconTexture = scene.m_resources.GetTexture2D(component.icons[0].srcId);
                                        Texture2D secondTexture = scene.m_resources.GetTexture2D(component.icons[1].srcId);
                                        Vector3 iconSize = new Vector3(component.icons[0].textureTransform.size[0], component.icons[0].textureTransform.size[1]);
                                        Vector3 secondSize = new Vector3(component.icons[1].textureTransform.size[0], component.icons[1].textureTransform.size[1]);
                                        Vector3 iconOffset = new Vector3(component.icons[0].textureTransform.offset[0], component.icons[0].textureTransform.offset[1]);
                                        Vector3 secondOffset = new Vector3(component.icons[1].textureTransform.offset[0], component.icons[1].textureTransform.offset[1]);
                                        Color32 iconColor;
                                        if (component.icons[0].enableColors)
                                        {
                                            iconColor = new Color32(component.icons[0].color.r, component.icons[0].color.g, component.icons[0].color.b, component.icons[0].color.a);
                                        }
                                        else
                                        {
                                            iconColor = Color.white;
                                        }
                                        Color32 secondColor;
                                        if (component.icons[1].enableColors)
                                        {
                                            secondColor = new Color32(component.icons[1].color.r, component.icons[1].color.g, component.icons[1].color.b, component.icons[0].color.a);
                                        }
                                        else
                                        {
                                            secondColor = Color.white;
                                        }

                                        // The component's name becomes the row text.
                                        text = component.name;
                                        if (component is Switch)
                                        {
                                            isSwitch = true;
                                            if (((Switch)component).value == 0)
                                            {
                                                switchOn = false;
                                            }
                                            else
                                            {
                                                switchOn = true;
                                            }
                                        }
                                        else
                                        {
                                            isSwitch = false;
                                        }
                                        // AddComponent takes the same arguments as AddKey, with
                                        // the row text in place of the empty label.
                                        listModel.AddComponent(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, text, isSwitch, switchOn);
                                    }
                                    else
                                    {
                                        Texture2D iconTexture = scene.m_resources.GetTexture2D(component.icons[0].srcId);
                                        Texture2D secondTexture = null;

                                        Vector3 iconSize = new Vector3(component.icons[0].textureTransform.size[0], component.icons[0].textureTransform.size[1]);
                                        Vector3 secondSize = Vector3.zero;
                                        Vector3 iconOffset = new Vector3(component.icons[0].textureTransform.offset[0], component.icons[0].textureTransform.offset[1]);
                                        Vector3 secondOffset = Vector3.zero;
                                        Color32 iconColor;
                                        if (component.icons[0].enableColors)
                                        {
                                            iconColor = new Color32(component.icons[0].color.r, component.icons[0].color.g, component.icons[0].color.b, component.icons[0].color.a);
                                        }
                                        else
                                        {
                                            iconColor = Color.white;
                                        }
                                        Color32 secondColor = new Color32(0, 0, 0, 0);
                                        if (component is Switch)
                                        {
                                            isSwitch = true;
                                            if (((Switch)component).value == 0)
                                            {
                                                switchOn = false;
                                            }
                                            else
                                            {
                                                switchOn = true;
                                            }
                                        }
                                        else
                                        {
                                            isSwitch = false;
                                        }
                                        // Single-icon row.
                                        listModel.AddComponent(iconTexture, iconSize, iconOffset, iconColor, secondTexture, secondSize, secondOffset, secondColor, text, isSwitch, switchOn);
                                    }
                                }
                                else
                                {
                                    // A null component still adds an empty row, keeping row
                                    // positions equal to positions in the components list.
                                    listModel.AddComponent(null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), null, Vector3.zero, Vector3.zero, new Color32(0, 0, 0, 0), string.Empty, false, false);
                                }
                            }
                        }
                        finally
                        {
                            ((IDisposable)componentEnumerator).Dispose();
                        }
                        // The list becomes the device's extra model.
                        moreModel = listModel;
                    }
                    // Each device also gets its own icon from its first icon entry, so every
                    // listed device needs at least one icon.
                    IconModel deviceIcon = new IconModel();
                    // Defaults to white and is replaced only when the icon enables colours.
                    Color32 deviceColor = Color.white;
                    if (item.icons[0].enableColors)
                    {
                        deviceColor = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                    }
                    // The device icon has no second picture, no label and no switch state. The
                    // final -1 sits where the buttons pass the navigator's repeat time.
                    deviceIcon.Init(
                        scene.m_resources.GetTexture2D(item.icons[0].srcId),
                        new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]),
                        new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]),
                        deviceColor,
                        null,
                        Vector3.zero,
                        Vector3.zero,
                        new Color32(0, 0, 0, 0),
                        string.Empty,
                        false,
                        false,
                        -1
                    );
                    // Assembles the device model from its parts; navigationPad, keyPadModel and
                    // moreModel may each be null.
                    MultimediaDeviceModel deviceModel = new MultimediaDeviceModel(navigationPad, keyPadModel, item.title, deviceIcon, moreModel);
                    // Appended in list order, one model per non-null device.
                    remoteModel.AddMultimediaDevice(deviceModel);
                }
            }
            // Third stage, run only when at least one device produced a model. Every device that
            // received callbacks in the first stage also produced a model here, so whenever
            // callbacks were attached, the close handler that clears them is registered below.
            if (remoteModel.multimediaDevices.Count > 0)
            {
                // The popup frame and the remote view are created separately; the view is put into
                // the popup's list afterwards.
                scene.popup = msTest.create_popUp();
                // The popup header shows scene.selectedIcon, using the same texture, colour and
                // transform fields as the device icons.
                scene.popup.iconTexture = scene.m_resources.GetTexture2D(scene.selectedIcon.srcId);
                if (scene.selectedIcon.enableColors)
                {
                    scene.popup.iconColor = new Color32(scene.selectedIcon.color.r, scene.selectedIcon.color.g, scene.selectedIcon.color.b, scene.selectedIcon.color.a);
                }
                else
                {
                    scene.popup.iconColor = Color.white;
                }
                // Header offset and size use Vector2 here, where the device icons use Vector3.
                scene.popup.iconTextureOffset = new Vector2(scene.selectedIcon.textureTransform.offset[0], scene.selectedIcon.textureTransform.offset[1]);
                scene.popup.iconTextureSize = new Vector2(scene.selectedIcon.textureTransform.size[0], scene.selectedIcon.textureTransform.size[1]);
                // The remote's name becomes the popup title.
                scene.popup.title = remote.name;
                // Creating the view assigns the field the node callbacks use, so from this point
                // Eve changes to switches reach this view.
                remotePopUp = msTest.create_remoteControl(remoteModel);
                // The width follows the popup, and the height is reduced by the row height
                // returned by msUtility.CalculateHeightRow(0). Example: a popup size of (4, 3) and
                // a row height of 0.5 give a view size of (4, 2.5, 0).
                remotePopUp.item.size = new Vector3(scene.popup.item.size.x, scene.popup.item.size.y - msUtility.CalculateHeightRow(0));
                // The view is moved down by the same row height and 0.001 along z, so it does not
                // sit at the popup's depth. With the popup at (0, 1, 0) and a row height of 0.5,
                // it ends up at (0, 0.5, -0.001).
                remotePopUp.item.transform.localPosition = new Vector3(scene.popup.item.transform.localPosition.x, scene.popup.item.transform.localPosition.y - msUtility.CalculateHeightRow(0), scene.popup.item.transform.localPosition.z - .001f);
                // The view becomes an item of the popup's list, with null as the second argument.
                scene.popup.list.AddItem(remotePopUp, null);
                // Press handler: sets a Pulse button to 1, and the release handler further down
                // sets it back to 0. Switch and Scenario buttons are not touched here; the click
                // handler deals with them. sourceID is the device's position in
                // remote.multimediaDevice.
                remotePopUp.onNavigatorDownEvent += new syvelinGui3dEveRemoteControlNavigatorProEvent((senders, sourceID, command) =>
                {
                    // Commands map back to buttons: up, down, left, rigth and click go to Up,
                    // Down, Left, Right and Ok, and function0 to function3 go to F1 to F4.
                    switch (command)
                    {
                        case msNavigatorCommand.up:
                            // Each case checks the navigator first, so a device without a
                            // navigator ignores all navigator commands.
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Up != null)
                                {
                                    // The as cast yields null for any node that is not a Pulse, so
                                    // other kinds are ignored.
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.Up as Pulse;
                                    if (pulse != null)
                                    {
                                        // 1 is the pressed state; it is held until the release
                                        // handler writes 0.
                                        pulse.SetValue(1);
                                    }
                                }
                            }
                            break;
                        // down presses the Down button's pulse.
                        case msNavigatorCommand.down:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Down != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.Down as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(1);
                                    }
                                }
                            }

                            break;
                        case msNavigatorCommand.left:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Left != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.Left as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(1);
                                    }
                                }
                            }

                            break;
                        // rigth presses the Right button's pulse.
                        case msNavigatorCommand.rigth:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Right != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.Right as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(1);
                                    }
                                }
                            }

                            break;
                        // click presses the Ok button's pulse.
                        case msNavigatorCommand.click:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Ok != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.Ok as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(1);
                                    }
                                }
                            }

                            break;
                        // function0 presses F1's pulse, following the zero-based command
                        // numbering.
                        case msNavigatorCommand.function0:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F1 != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.F1 as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(1);
                                    }
                                }
                            }

                            break;
                        case msNavigatorCommand.function1:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F2 != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.F2 as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(1);
                                    }
                                }
                            }

                            break;
                        case msNavigatorCommand.function2:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F3 != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.F3 as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(1);
                                    }
                                }
                            }

                            break;
                        case msNavigatorCommand.function3:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F4 != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.F4 as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(1);
                                    }
                                }
                            }

                            break;
                    }

                });
                // Click handler: toggles a Switch, triggers a Scenario with 1, and leaves a Pulse
                // alone, because the press and release handlers already drove it.
                remotePopUp.onNavigatorEvent += new syvelinGui3dEveRemoteControlNavigatorProEvent((senders, sourceID, command) =>
                {
                    // Same command-to-button mapping as in the press handler.
                    switch (command)
                    {
                        case msNavigatorCommand.up:
                            // A device without a navigator ignores the click.
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Up != null)
                                {
                                    // A Switch cast succeeds only for switch nodes; everything
                                    // else falls to the else branch.
                                    Switch @switch = remote.multimediaDevice[sourceID].navigator.Up as Switch;
                                    if (@switch != null)
                                    {
                                        // Example: a switch at 0 is set to 1; at 1, or at any
                                        // other non-zero value, it is set to 0.
                                        if (@switch.value == 0)
                                        {
                                            @switch.SetValue(1);
                                        }
                                        else
                                        {
                                            @switch.SetValue(0);
                                        }
                                    }
                                    else
                                    {
                                        // Non-switch node: a Pulse is left alone, and anything
                                        // else is tried as a Scenario.
                                        Base node = remote.multimediaDevice[sourceID].navigator.Up;
                                        if (node is Pulse)
                                        {
                                            // return leaves only this lambda, ending the handling
                                            // of this click.
                                            return;
                                        }
                                        // A Scenario is only ever set to 1 from the popup; nothing
                                        // in this handler sets it back.
                                        Scenario scenario = remote.multimediaDevice[sourceID].navigator.Up as Scenario;
                                        if (scenario != null)
                                        {
                                            // 1 triggers the scenario.
                                            scenario.SetValue(1);
                                        }
                                    }
                                }
                            }
                            break;
                        case msNavigatorCommand.down:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Down != null)
                                {
                                    Switch @switch = remote.multimediaDevice[sourceID].navigator.Down as Switch;
                                    if (@switch != null)
                                    {
                                        if (@switch.value == 0)
                                        {
                                            @switch.SetValue(1);
                                        }
                                        else
                                        {
                                            @switch.SetValue(0);
                                        }
                                    }
                                    else
                                    {
                                        Base node = remote.multimediaDevice[sourceID].navigator.Down;
                                        if (node is Pulse)
                                        {
                                            return;
                                        }
                                        Scenario scenario = remote.multimediaDevice[sourceID].navigator.Down as Scenario;
                                        if (scenario != null)
                                        {
                                            scenario.SetValue(1);
                                        }
                                    }

                                }
                            }

                            break;
                        // left toggles or triggers the Left button.
                        case msNavigatorCommand.left:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Left != null)
                                {
                                    Switch @switch = remote.multimediaDevice[sourceID].navigator.Left as Switch;
                                    if (@switch != null)
                                    {
                                        if (@switch.value == 0)
                                        {
                                            @switch.SetValue(1);
                                        }
                                        else
                                        {
                                            @switch.SetValue(0);
                                        }
                                    }
                                    else
                                    {
                                        // For Left, a non-Switch node goes straight to the
                                        // Scenario cast, and anything that is not a Scenario is
                                        // ignored.
                                        Scenario scenario = remote.multimediaDevice[sourceID].navigator.Left as Scenario;
                                        if (scenario != null)
                                        {
                                            scenario.SetValue(1);
                                        }
                                    }

                                }
                            }

                            break;
                        // rigth toggles or triggers the Right button.
                        case msNavigatorCommand.rigth:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Right != null)
                                {
                                    Switch @switch = remote.multimediaDevice[sourceID].navigator.Right as Switch;
                                    if (@switch != null)
                                    {
                                        if (@switch.value == 0)
                                        {
                                            @switch.SetValue(1);
                                        }
                                        else
                                        {
                                            @switch.SetValue(0);
                                        }
                                    }
                                    else
                                    {
                                        Base node = remote.multimediaDevice[sourceID].navigator.Right;
                                        if (node is Pulse)
                                        {
                                            return;
                                        }
                                        Scenario scenario = remote.multimediaDevice[sourceID].navigator.Right as Scenario;
                                        if (scenario != null)
                                        {
                                            scenario.SetValue(1);
                                        }
                                    }
                                }
                            }

                            break;
                        // click toggles or triggers the Ok button.
                        case msNavigatorCommand.click:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Ok != null)
                                {
                                    Switch @switch = remote.multimediaDevice[sourceID].navigator.Ok as Switch;
                                    if (@switch != null)
                                    {
                                        if (@switch.value == 0)
                                        {
                                            @switch.SetValue(1);
                                        }
                                        else
                                        {
                                            @switch.SetValue(0);
                                        }
                                    }
                                    else
                                    {
                                        Base node = remote.multimediaDevice[sourceID].navigator.Ok;
                                        if (node is Pulse)
                                        {
                                            return;
                                        }
                                        Scenario scenario = remote.multimediaDevice[sourceID].navigator.Ok as Scenario;
                                        if (scenario != null)
                                        {
                                            scenario.SetValue(1);
                                        }
                                    }

                                }
                            }

                            break;
                        // function0 toggles or triggers F1.
                        case msNavigatorCommand.function0:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F1 != null)
                                {
                                    Switch @switch = remote.multimediaDevice[sourceID].navigator.F1 as Switch;
                                    if (@switch != null)
                                    {
                                        if (@switch.value == 0)
                                        {
                                            @switch.SetValue(1);
                                        }
                                        else
                                        {
                                            @switch.SetValue(0);
                                        }
                                    }
                                    else
                                    {
                                        Base node = remote.multimediaDevice[sourceID].navigator.F1;
                                        if (node is Pulse)
                                        {
                                            return;
                                        }
                                        Scenario scenario = remote.multimediaDevice[sourceID].navigator.F1 as Scenario;
                                        if (scenario != null)
                                        {
                                            scenario.SetValue(1);
                                        }
                                    }

                                }
                            }

                            break;
                        case msNavigatorCommand.function1:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F2 != null)
                                {
                                    Switch @switch = remote.multimediaDevice[sourceID].navigator.F2 as Switch;
                                    if (@switch != null)
                                    {
                                        if (@switch.value == 0)
                                        {
                                            @switch.SetValue(1);
                                        }
                                        else
                                        {
                                            @switch.SetValue(0);
                                        }
                                    }
                                    else
                                    {
                                        Base node = remote.multimediaDevice[sourceID].navigator.F2;
                                        if (node is Pulse)
                                        {
                                            return;
                                        }
                                        Scenario scenario = remote.multimediaDevice[sourceID].navigator.F2 as Scenario;
                                        if (scenario != null)
                                        {
                                            scenario.SetValue(1);
                                        }
                                    }

                                }
                            }

                            break;
                        case msNavigatorCommand.function2:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F3 != null)
                                {
                                    Switch @switch = remote.multimediaDevice[sourceID].navigator.F3 as Switch;
                                    if (@switch != null)
                                    {
                                        if (@switch.value == 0)
                                        {
                                            @switch.SetValue(1);
                                        }
                                        else
                                        {
                                            @switch.SetValue(0);
                                        }
                                    }
                                    else
                                    {
                                        Base node = remote.multimediaDevice[sourceID].navigator.F3;
                                        if (node is Pulse)
                                        {
                                            return;
                                        }
                                        Scenario scenario = remote.multimediaDevice[sourceID].navigator.F3 as Scenario;
                                        if (scenario != null)
                                        {
                                            scenario.SetValue(1);
                                        }
                                    }

                                }
                            }

                            break;
                        // function3 toggles or triggers F4, the last case.
                        case msNavigatorCommand.function3:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F4 != null)
                                {
                                    Switch @switch = remote.multimediaDevice[sourceID].navigator.F4 as Switch;
                                    if (@switch != null)
                                    {
                                        if (@switch.value == 0)
                                        {
                                            @switch.SetValue(1);
                                        }
                                        else
                                        {
                                            @switch.SetValue(0);
                                        }
                                    }
                                    else
                                    {
                                        Base node = remote.multimediaDevice[sourceID].navigator.F4;
                                        if (node is Pulse)
                                        {
                                            return;
                                        }
                                        Scenario scenario = remote.multimediaDevice[sourceID].navigator.F4 as Scenario;
                                        if (scenario != null)
                                        {
                                            scenario.SetValue(1);
                                        }
                                    }

                                }
                            }

                            break;
                    }
                });
                // Release handler: returns Pulse buttons to 0, ending the press that the press
                // handler started.
                remotePopUp.onNavigatorUpEvent += new syvelinGui3dEveRemoteControlNavigatorProEvent((senders, sourceID, command) =>
                {
                    switch (command)
                    {
                        // Same command-to-button mapping as in the press and click handlers.
                        case msNavigatorCommand.up:
                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Up != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.Up as Pulse;
                                    if (pulse != null)
                                    {
                                        // 0 is the released state.
                                        pulse.SetValue(0);
                                    }
                                }
                            }
                            break;
                        case msNavigatorCommand.down:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Down != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.Down as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(0);
                                    }
                                }
                            }
                            break;
                        case msNavigatorCommand.left:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Left != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.Left as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(0);
                                    }
                                }
                            }
                            break;
                        // rigth releases the Right button's pulse.
                        case msNavigatorCommand.rigth:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Right != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.Right as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(0);
                                    }
                                }
                            }
                            break;
                        case msNavigatorCommand.click:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.Ok != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.Ok as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(0);
                                    }
                                }
                            }
                            break;
                        // function0 releases F1's pulse.
                        case msNavigatorCommand.function0:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F1 != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.F1 as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(0);
                                    }
                                }
                            }
                            break;
                        case msNavigatorCommand.function1:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F2 != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.F2 as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(0);
                                    }
                                }
                            }
                            break;
                        case msNavigatorCommand.function2:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F3 != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.F3 as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(0);
                                    }
                                }
                            }
                            break;
                        // function3 releases F4's pulse.
                        case msNavigatorCommand.function3:

                            if (remote.multimediaDevice[sourceID].navigator != null)
                            {
                                if (remote.multimediaDevice[sourceID].navigator.F4 != null)
                                {
                                    Pulse pulse = remote.multimediaDevice[sourceID].navigator.F4 as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(0);
                                    }
                                }
                            }
                            break;
                    }

                });
                // Keypad click handler. keyPad says which keypad was clicked, sourceID gives the
                // device position and number the key position, which equals the key's index in
                // Keys because null keys were given placeholders.
                remotePopUp.onNumberCallback += new syvelinGui3dEveRemoteControlNumericPadProEvent((senders, sourceID, number, keyPad) =>
                {
                    // KeyPadLeft is the device's main keypad.
                    if (keyPad == KeyPadType.KeyPadLeft)
                    {
                        // A device without a main keypad ignores the click.
                        if (remote.multimediaDevice[sourceID].keyPad != null)
                        {
                            // Bounds check: with three keys, number 2 passes and number 3 is
                            // ignored.
                            if (remote.multimediaDevice[sourceID].keyPad.Keys.Count > number)
                            {
                                // A placeholder position, where the key is null, is ignored.
                                if (remote.multimediaDevice[sourceID].keyPad.Keys[number] != null)
                                {
                                    // Switch keys toggle between 0 and 1, the same way the
                                    // navigator switches do.
                                    Switch @switch = remote.multimediaDevice[sourceID].keyPad.Keys[number] as Switch;
                                    if (@switch != null)
                                    {
                                        if (@switch.value == 0)
                                        {
                                            @switch.SetValue(1);
                                        }
                                        else
                                        {
                                            @switch.SetValue(0);
                                        }
                                    }
                                    else
                                    {
                                        Base node = remote.multimediaDevice[sourceID].keyPad.Keys[number];
                                        // Pulse keys are left alone here; the press and release
                                        // handlers set them.
                                        if (node is Pulse)
                                        {

                                        }
                                        else
                                        {
                                            // Any other key that is a Scenario is triggered with
                                            // 1.
                                            Scenario scenario = remote.multimediaDevice[sourceID].keyPad.Keys[number] as Scenario;
                                            if (scenario != null)
                                            {
                                                scenario.SetValue(1);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // KeyPadRight refers to the extra keypad stored in more.
                        if (keyPad == KeyPadType.KeyPadRight)
                        {
                            // A device without an extra control ignores the click.
                            if (remote.multimediaDevice[sourceID].more != null)
                            {
                                // If more is a ListView or anything else, the cast fails and the
                                // click is ignored.
                                KeyPad keyPad2 = remote.multimediaDevice[sourceID].more as KeyPad;
                                if (keyPad2 != null)
                                {

                                    // A null Keys list is skipped instead of indexed.
                                    if (keyPad2.Keys != null)
                                    {
                                        // The same bounds check as for the main keypad.
                                        if (keyPad2.Keys.Count > number)
                                        {
                                            if (keyPad2.Keys[number] != null)
                                            {
                                                // Extra-keypad switches toggle the same way as
                                                // main-keypad ones.
                                                Switch @switch = keyPad2.Keys[number] as Switch;
                                                if (@switch != null)
                                                {
                                                    if (@switch.value == 0)
                                                    {
                                                        @switch.SetValue(1);
                                                    }
                                                    else
                                                    {
                                                        @switch.SetValue(0);
                                                    }
                                                }
                                                else
                                                {
                                                    // Pulse keys are left alone; any other key is tried
                                                    // as a Scenario.
                                                    Base node = keyPad2.Keys[number];
                                                    if (node is Pulse)
                                                    {
                                                    }
                                                    else
                                                    {
                                                        Scenario scenario = keyPad2.Keys[number] as Scenario;
                                                        if (scenario != null)
                                                        {
                                                            scenario.SetValue(1);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                });

                // Keypad press handler: sets Pulse keys to 1. Its else branch treats every keypad
                // value other than KeyPadLeft as the extra keypad.
                remotePopUp.onNumberDownCallback += new syvelinGui3dEveRemoteControlNumericPadProEvent((senders, sourceID, number, keyPad) =>
                {
                    // Main keypad of the device at sourceID.
                    if (keyPad == KeyPadType.KeyPadLeft)
                    {
                        if (remote.multimediaDevice[sourceID].keyPad != null)
                        {
                            // Presses beyond the end of Keys are ignored.
                            if (remote.multimediaDevice[sourceID].keyPad.Keys.Count > number)
                            {
                                if (remote.multimediaDevice[sourceID].keyPad.Keys[number] != null)
                                {
                                    // Only Pulse keys react to a press.
                                    Pulse pulse = remote.multimediaDevice[sourceID].keyPad.Keys[number] as Pulse;
                                    if (pulse != null)
                                    {
                                        pulse.SetValue(1);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // No separate KeyPadRight test here; if more is not a KeyPad, the cast
                        // fails and the press is ignored.
                        KeyPad keyPad2 = remote.multimediaDevice[sourceID].more as KeyPad;
                        if (keyPad2 != null)
                        {
                            if (keyPad2.Keys != null)
                            {
                                // Presses beyond the end of the extra keypad are ignored.
                                if (keyPad2.Keys.Count > number)
                                {
                                    if (keyPad2.Keys[number] != null)
                                    {
                                        Pulse pulse = keyPad2.Keys[number] as Pulse;
                                        if (pulse != null)
                                        {
                                            pulse.SetValue(1);
                                        }
                                    }
                                }
                            }
                        }
                    }

                });
                // Keypad release handler: sets Pulse keys back to 0, matching the press handler.
                remotePopUp.onNumberUpCallback += new syvelinGui3dEveRemoteControlNumericPadProEvent((senders, sourceID, number, keyPad) =>
                {
                    // Main keypad release.
                    if (keyPad == KeyPadType.KeyPadLeft)
                    {
                        if (remote.multimediaDevice[sourceID].keyPad != null)
                        {
                            // Looks up the released key by its position in the device's main
                            // keypad.
                            if (remote.multimediaDevice[sourceID].keyPad.Keys[number] != null)
                            {
                                Pulse pulse = remote.multimediaDevice[sourceID].keyPad.Keys[number] as Pulse;
                                if (pulse != null)
                                {
                                    pulse.SetValue(0);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Every value other than KeyPadLeft is treated as the extra keypad, as in
                        // the press handler.
                        KeyPad keyPad2 = remote.multimediaDevice[sourceID].more as KeyPad;
                        // The checks run left to right and stop at the first false one, so Keys is
                        // only indexed once it is known to exist and to be long enough.
                        if (keyPad2 != null && keyPad2.Keys != null && keyPad2.Keys.Count > number && keyPad2.Keys[number] != null)
                        {
                            Pulse pulse = keyPad2.Keys[number] as Pulse;
                            if (pulse != null)
                            {
                                // 0 ends the press on the extra keypad's pulse.
                                pulse.SetValue(0);
                            }
                        }
                    }

                });

                // The popup is shown, and its close handler is assigned right after.
                syvelin.Unity.Gui.System.ShowLayerPopUp(scene.popup);
                // Assigned with =, so it replaces any close handler already on the popup. It
                // undoes the first stage by setting onValueChangeCallback to null on the controls.
                // Assigning null removes every subscriber on that node, including any not added by
                // this class.
                scene.popup.onClosePopUp = delegate (syvelinIGui3dEvePopUpProController s)
                {
                    // Walks the same device list the first stage subscribed on.
                    foreach (MultimediaDevice closingDevice in remote.multimediaDevice)
                    {
                        // Navigator buttons are cleared one by one; missing buttons are skipped.
                        if (closingDevice.navigator != null)
                        {
                            if (closingDevice.navigator.Up != null)
                            {
                                // Clearing the delegate stops Model changes from being dispatched
                                // and Eve changes from reaching the view.
                                closingDevice.navigator.Up.onValueChangeCallback = null;
                            }
                            if (closingDevice.navigator.Down != null)
                            {
                                closingDevice.navigator.Down.onValueChangeCallback = null;
                            }
                            if (closingDevice.navigator.Left != null)
                            {
                                closingDevice.navigator.Left.onValueChangeCallback = null;
                            }
                            if (closingDevice.navigator.Right != null)
                            {
                                closingDevice.navigator.Right.onValueChangeCallback = null;
                            }
                            if (closingDevice.navigator.Ok != null)
                            {
                                closingDevice.navigator.Ok.onValueChangeCallback = null;
                            }

                            // Function keys F1 to F4 are cleared the same way.
                            if (closingDevice.navigator.F1 != null)
                            {
                                closingDevice.navigator.F1.onValueChangeCallback = null;
                            }
                            if (closingDevice.navigator.F2 != null)
                            {

                                closingDevice.navigator.F2.onValueChangeCallback = null;
                            }
                            if (closingDevice.navigator.F3 != null)
                            {
                                closingDevice.navigator.F3.onValueChangeCallback = null;
                            }
                            if (closingDevice.navigator.F4 != null)
                            {
                                closingDevice.navigator.F4.onValueChangeCallback = null;
                            }
                        }
                        // Every non-null key of the main keypad is cleared.
                        if (closingDevice.keyPad != null)
                        {
                            // Null key slots carry no callback and are skipped.
                            foreach (Base closingKey in closingDevice.keyPad.Keys)
                            {
                                if (closingKey != null)
                                {
                                    // Setting null drops all handlers on this key at once.
                                    closingKey.onValueChangeCallback = null;
                                }
                            }
                        }
                        // The extra control is cleared whether it is a KeyPad or a ListView.
                        if (closingDevice.more != null)
                        {
                            // For an extra keypad, each of its non-null keys is cleared.
                            KeyPad closingKeyPad = closingDevice.more as KeyPad;
                            if (closingKeyPad != null)
                            {
                                foreach (Base closingMoreKey in closingKeyPad.Keys)
                                {
                                    if (closingMoreKey != null) { closingMoreKey.onValueChangeCallback = null; }
                                }
                            }
                            else
                            {
                                // For a ListView, the components' callbacks are cleared as well.
                                ListView closingListView = closingDevice.more as ListView;
                                if (closingListView != null)
                                {
                                    // Each non-null component loses its value-change callback.
                                    foreach (Base closingComponent in closingListView.components)
                                    {
                                        if (closingComponent != null) { closingComponent.onValueChangeCallback = null; }
                                    }
                                }
                            }
                        }
                    }
                    // Reset only after all callbacks are cleared, so none of the first-stage
                    // handlers is left pointing at a null view.
                    remotePopUp = null;
                };

            }
        }
    }
}
