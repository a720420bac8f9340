/*
 * Keyboard manager contract: keyboard options, a callback, and calls to open and close the
 * keyboard. OpenKeyboard targets a text controller, and both optional flags default to false.
 */
using UnityEngine;

public interface syvelinIKeyboardManagerController {

    bool    secure          {get;set;}
    bool    alert           {get;set;}
    bool    multiLine       {get;set;}
    bool    autocorrection  {get;set;}
    TouchScreenKeyboardType   eType  {get;set;}

    syvelinKeyboardManagerEvent onKeyboardCallback{get;set;}

    void OpenKeyboard(syvelinIGui3dTextProController textController, bool bForceReopen=false);
    void CloseKeyboard(bool bLostFocus=false);
}
