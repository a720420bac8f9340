/*
 * Declares a node with input and output ports. Each port is an anchor point created from a name
 * and a color, fetched by index, and removed by passing the anchor, with removal returning an
 * anchor controller.
 */
using UnityEngine;

/// <summary>
/// Controller interface for the syvelinGui3dNodeController class.
/// </summary>
public interface syvelinIGui3dNodeController : syvelinIGui3dBaseController
{
    // methods
    syvelinIGui3dAnchorPointController AddInputPort(string name, Color color);
    syvelinIGui3dAnchorPointController RemoveInputPort(syvelinIGui3dAnchorPointController anchor);
    syvelinIGui3dAnchorPointController GetInputPort(int index);
    syvelinIGui3dAnchorPointController AddOutputPort(string name, Color color);
    syvelinIGui3dAnchorPointController RemoveOutputPort(syvelinIGui3dAnchorPointController anchor);
    syvelinIGui3dAnchorPointController GetOutputPort(int index);
} // class syvelinIGui3dNodeController
