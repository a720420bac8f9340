/*
 * Declares a menu of base controllers with a label, an item height as both a float and a pixel
 * count, optional horizontal layout, a title bar and a scroll bar. Callers can create or destroy a
 * viewport, add or clear items, size the menu from an item count or a height, and receive
 * selection changes.
 */
using UnityEngine;

/// <summary>
/// Controoler interface for the syvelinIGui3dMenuProController
/// </summary>
public interface syvelinIGui3dMenuProController : syvelinIGui3dBaseController
{
    // Properties
    string label { get; set; }
    float itemHeight { get; set; }
    int itemPixelHeight { get; set; }
    bool horizontal { get; set; }
    int itemsCount { get; }
    syvelinIGui3dTitleBarProController titleBar { get; }
    syvelinIGui3dScrollBarProController scrollBar { get; }

    // Methods
    void CreateViewPort();
    void DestroyViewPort();
    void AddItem(syvelinIGui3dBaseController oItem);
    void RemoveAllItems();
    void BestFitFromCount(int count);
    void BestFitFromHeight(float height);

    // callbacks
    syvelinGui3dListProEvenSelectionChanged onSelectionChangedCallback { set; get; }

} // syvelinIGui3dMenuProController
