/*
 * Pro text field contract: text and placeholder colours and strings, a background colour, an
 * editable flag and a keyboard callback.
 */
using UnityEngine;

public interface syvelinIGui3dTextProController : syvelinIGui3dBaseController {

    Color           backgroundColor       {get;set;}
    Color           textColor       {get;set;}
    string          textValue       {get;set;}
    Color           placeholderColor{get;set;}
    string          placeholderValue{get;set;}
    bool            editable        {get;set;}

    syvelinKeyboardManagerEvent     onKeyboardCallback{get;set;}
}
