/*
 * Tab control contract: a settable mode and current tab id, a read-only previous id and tab count,
 * and tabs added by name, each returning its button. Callbacks cover the change itself and the
 * start, progress and end of an interaction.
 */
using UnityEngine;

public interface syvelinIGui3dTabProController : syvelinIGui3dBaseController{
    syvelinGui3dTabProController.EMode      mode    {get;set;}

    int         currentID       {get;set;}
    int         previousID      {get;}
    int         tabsCount       {get;}

    Vector3   visibleSize       {get;}
    syvelinGui3dTabProEvent         onChangedCallback{get;set;}
    syvelinGui3dTabProChangeEvent   onInteractStartCallback{get;set;}
    syvelinGui3dTabProChangeEvent   onInteractCallback{get;set;}
    syvelinGui3dTabProChangeEvent   onInteractEndCallback{get;set;}

    syvelinIGui3dButtonProController    AddTab(string name);
    void                            ClearAllTabs();
    string                          GetTabName(int id);
}
