/*
 * Button event delegate passing the sender controller and a scene-graph node.
 */
using UnityEngine;

public delegate void msButtonProEvent(syvelinIGui3dBaseController sender, syvelin.Eden.SceneGraph.Base node);
