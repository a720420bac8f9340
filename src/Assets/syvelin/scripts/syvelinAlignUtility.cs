/*
 * Computes world positions that put an object against an edge, a corner or the center of the
 * screen. Each method projects world points into screen space with a camera, overwrites the screen
 * x and/or y, then projects back. The screen z (distance from the camera) is left untouched, so
 * the result stays at the same depth. ObjectPositionToScreen moves the given point itself. The two
 * ObjectBoundsToScreen overloads shift the point so the projected bounds touch the chosen edge,
 * and FitObjectBoundsToScreen centers the bounds and reports the gap between the visible area and
 * the bounds size.
 */
using UnityEngine;

public class syvelinAlignUtility {
	// values of a text's transparency (0 opaque, 1 transparent)
	public static class ETransparencyMode {
		public const float Opaque = 0.0f, TransparentText = 1.0f;
	}

	/// <summary>
	/// Anchor for alignment: Left and Right change only the screen x, Top and Bottom only the
	/// screen y, and the corner and center modes change both.
	/// </summary>
	public enum EMode {
		Top,
		Left,
		Bottom,
		Right,
		Center,
		TopLeft,
		TopRight,
		TopCenter,
		BottomLeft,
		BottomRight,
		BottomCenter
	}

	/// <summary>
	/// Snaps only the given point and ignores any extent of the object; for example, with a screen
	/// width of 800, Center and the Center variants set the screen x to 400.
	/// </summary>
	public static Vector3 ObjectPositionToScreen( syvelinAlignUtility.EMode eMode, syvelinGui3dOrthogonalCamera oCam, Vector3 globalPosition) {	
		
		// The z of this screen point is the depth in front of the camera, and it is carried
		// unchanged into ScreenToWorldPoint below.
		Vector3 vRet = oCam.syvelinCamera.WorldToScreenPoint( globalPosition);
		
		// There is no default branch, so any other value returns the input after a screen round
		// trip.
		switch ( eMode) {
		case EMode.Center:
			vRet.x = syvelin.Unity.syvelinSystem.width * 0.5f;
			vRet.y = syvelin.Unity.syvelinSystem.height * 0.5f;
			break;
		case EMode.Right:
			vRet.x = syvelin.Unity.syvelinSystem.width;
			break;
		case EMode.Left:
			vRet.x = 0;
			break;
		case EMode.Top:
			vRet.y = syvelin.Unity.syvelinSystem.height ;
			break;
		case EMode.TopLeft:
			vRet.y = syvelin.Unity.syvelinSystem.height ;
			vRet.x = 0;
			break;
		case EMode.TopRight:
			vRet.y = syvelin.Unity.syvelinSystem.height ;
			vRet.x = syvelin.Unity.syvelinSystem.width;
			break;
		case EMode.TopCenter:
			vRet.y = syvelin.Unity.syvelinSystem.height ;
			vRet.x = syvelin.Unity.syvelinSystem.width * 0.5f;
			break;
		case EMode.Bottom:
			vRet.y = 0;
			break;
		case EMode.BottomLeft:
			vRet.y = 0;
			vRet.x = 0;
			break;
		case EMode.BottomRight:
			vRet.y = 0;
			vRet.x = syvelin.Unity.syvelinSystem.width;
			break;
		case EMode.BottomCenter:
			vRet.y = 0;
			vRet.x = syvelin.Unity.syvelinSystem.width * 0.5f;
			break;
		}
		
		return oCam.syvelinCamera.ScreenToWorldPoint( vRet);
	}
	
	
	/// <summary>
	/// Keeps the screen offset between the position and the bounds corner, so the bounds edge
	/// rather than the pivot lands on the screen edge. The formulas treat projected min as the
	/// lower-left and projected max as the upper-right screen corner.
	/// </summary>
	public static Vector3 ObjectBoundsToScreen( syvelinAlignUtility.EMode eMode, Camera oCam, Vector3 globalPosition, Bounds globalBounds) {
		Vector3 vRet = oCam.WorldToScreenPoint( globalPosition);
		
		switch ( eMode) {
		case EMode.Center:{
				Vector3 borderMin = oCam.WorldToScreenPoint( globalBounds.min);
				Vector3 borderMax = oCam.WorldToScreenPoint( globalBounds.max);
			
				// Example: with width 800, bounds x from 100 to 300 and position x 150, the new x
				// is 400 - 100 + 50 = 350. The bounds then span 300 to 500, centered on 400.
				vRet.x = syvelin.Unity.syvelinSystem.width * 0.5f - ((borderMax.x - borderMin.x) * 0.5f) + ((vRet.x - borderMin.x));
				vRet.y = syvelin.Unity.syvelinSystem.height * 0.5f - ((borderMax.y - borderMin.y) * 0.5f) + (vRet.y - borderMin.y);	
			}break;
		case EMode.Right:{
				Vector3 borderMax = oCam.WorldToScreenPoint( globalBounds.max);
				// Example: with width 800, max x 300 and position x 150, the new x is 650, so the
				// max corner moves to 800.
				vRet.x = syvelin.Unity.syvelinSystem.width - borderMax.x + vRet.x;
			}break;
		case EMode.Left: {
				Vector3 borderMin = oCam.WorldToScreenPoint( globalBounds.min);
				// Subtracting min x moves the min corner to 0; for example, position 150 with min
				// 100 gives 50.
				vRet.x = vRet.x - borderMin.x;
			}break;
		case EMode.Top: {
				Vector3 borderMax = oCam.WorldToScreenPoint( globalBounds.max);
				// Same as Right, but on y against the screen height.
				vRet.y = syvelin.Unity.syvelinSystem.height - borderMax.y + vRet.y;
			}break;
		case EMode.TopLeft: {
				Vector3 borderMin = oCam.WorldToScreenPoint( globalBounds.min);
				Vector3 borderMax = oCam.WorldToScreenPoint( globalBounds.max);
				// Uses max for the top edge and min for the left edge; borderMax is projected only
				// for the y line.
				vRet.y = syvelin.Unity.syvelinSystem.height - borderMax.y + vRet.y;
				vRet.x = vRet.x - borderMin.x;
			}break;
		case EMode.TopRight: {
				Vector3 borderMax = oCam.WorldToScreenPoint( globalBounds.max);
				vRet.y = syvelin.Unity.syvelinSystem.height - borderMax.y + vRet.y;
				vRet.x = syvelin.Unity.syvelinSystem.width - borderMax.x + vRet.x;
			}break;
		case EMode.TopCenter: {
				Vector3 borderMin = oCam.WorldToScreenPoint( globalBounds.min);
				Vector3 borderMax = oCam.WorldToScreenPoint( globalBounds.max);
				
				vRet.y = syvelin.Unity.syvelinSystem.height - borderMax.y + vRet.y;
				// Horizontal centering uses the same formula as Center, while the vertical part
				// uses the Top formula.
				vRet.x = syvelin.Unity.syvelinSystem.width * 0.5f - ((borderMax.x - borderMin.x) * 0.5f) + ((vRet.x - borderMin.x));

			}break;

		case EMode.Bottom: {
				Vector3 borderMin = oCam.WorldToScreenPoint( globalBounds.min);
				// Subtracting min y moves the bottom of the bounds to screen y 0.
				vRet.y = vRet.y - borderMin.y;
			}break;
		case EMode.BottomLeft: {
				Vector3 borderMin = oCam.WorldToScreenPoint( globalBounds.min);
				vRet.y = vRet.y - borderMin.y;
				vRet.x = vRet.x - borderMin.x;

			}break;
		case EMode.BottomRight: {
				Vector3 borderMin = oCam.WorldToScreenPoint( globalBounds.min);
				Vector3 borderMax = oCam.WorldToScreenPoint( globalBounds.max);
				vRet.y = vRet.y - borderMin.y;
				// Right-edge formula combined with the Bottom formula for y.
				vRet.x = syvelin.Unity.syvelinSystem.width- borderMax.x + vRet.x;
				

			}break;
		case EMode.BottomCenter: {
				Vector3 borderMin = oCam.WorldToScreenPoint( globalBounds.min);
				Vector3 borderMax = oCam.WorldToScreenPoint( globalBounds.max);
				vRet.y = vRet.y - borderMin.y;
				vRet.x = syvelin.Unity.syvelinSystem.width * 0.5f - ((borderMax.x - borderMin.x) * 0.5f) + ((vRet.x - borderMin.x));
			}break;
		}
		
		// Back to world space at the original depth, since z was never changed.
		return oCam.ScreenToWorldPoint( vRet);
	}
	
	/// <summary>
	/// Same logic as the Camera overload, but every projection goes through oCam.syvelinCamera; a
	/// change to one overload has to be repeated in the other.
	/// </summary>
	public static Vector3 ObjectBoundsToScreen( syvelinAlignUtility.EMode eMode, syvelinGui3dOrthogonalCamera oCam, Vector3 globalPosition, Bounds globalBounds) {
		Vector3 vRet = oCam.syvelinCamera.WorldToScreenPoint( globalPosition);
		
		switch ( eMode) {
		case EMode.Center:{
			Vector3 borderMin = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min);
			Vector3 borderMax = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max);
			
			vRet.x = syvelin.Unity.syvelinSystem.width * 0.5f - ((borderMax.x - borderMin.x) * 0.5f) + ((vRet.x - borderMin.x));
			vRet.y = syvelin.Unity.syvelinSystem.height * 0.5f - ((borderMax.y - borderMin.y) * 0.5f) + (vRet.y - borderMin.y);	
		}break;
		case EMode.Right:{
			Vector3 borderMax = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max);
			vRet.x = syvelin.Unity.syvelinSystem.width - borderMax.x + vRet.x;
		}break;
		case EMode.Left: {
			Vector3 borderMin = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min);
			vRet.x = vRet.x - borderMin.x;
		}break;
		case EMode.Top: {
			Vector3 borderMax = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max);
			vRet.y = syvelin.Unity.syvelinSystem.height - borderMax.y + vRet.y;
		}break;
		case EMode.TopLeft: {
			Vector3 borderMin = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min);
			Vector3 borderMax = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max);
			vRet.y = syvelin.Unity.syvelinSystem.height - borderMax.y + vRet.y;
			vRet.x = vRet.x - borderMin.x;
		}break;
		case EMode.TopRight: {
			Vector3 borderMax = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max);
			vRet.y = syvelin.Unity.syvelinSystem.height - borderMax.y + vRet.y;
			vRet.x = syvelin.Unity.syvelinSystem.width - borderMax.x + vRet.x;
		}break;
		case EMode.TopCenter: {
			Vector3 borderMin = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min);
			Vector3 borderMax = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max);
			
			vRet.y = syvelin.Unity.syvelinSystem.height - borderMax.y + vRet.y;
			vRet.x = syvelin.Unity.syvelinSystem.width * 0.5f - ((borderMax.x - borderMin.x) * 0.5f) + ((vRet.x - borderMin.x));
			
		}break;
			
		case EMode.Bottom: {
			Vector3 borderMin = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min);
			vRet.y = vRet.y - borderMin.y;
		}break;
		case EMode.BottomLeft: {
			Vector3 borderMin = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min);
			vRet.y = vRet.y - borderMin.y;
			vRet.x = vRet.x - borderMin.x;
			
		}break;
		case EMode.BottomRight: {
			Vector3 borderMin = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min);
			Vector3 borderMax = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max);
			vRet.y = vRet.y - borderMin.y;
			vRet.x = syvelin.Unity.syvelinSystem.width- borderMax.x + vRet.x;
			
			
		}break;
		case EMode.BottomCenter: {
			Vector3 borderMin = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min);
			Vector3 borderMax = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max);
			vRet.y = vRet.y - borderMin.y;
			vRet.x = syvelin.Unity.syvelinSystem.width * 0.5f - ((borderMax.x - borderMin.x) * 0.5f) + ((vRet.x - borderMin.x));
		}break;
		}
		
		return oCam.syvelinCamera.ScreenToWorldPoint( vRet);
	}
	
	/// <summary>
	/// Centers the bounds with the Center-mode formula and also returns how much larger the
	/// camera's visible world area is than the bounds.
	/// </summary>
	public static void FitObjectBoundsToScreen( syvelinGui3dOrthogonalCamera oCam, Vector3 globalPosition, Bounds globalBounds, out Vector3 outGlobalPosition, out Vector3 outAddScale) {
		// Both out parameters are assigned before any other work, as C# requires.
		outGlobalPosition = globalPosition;
		outAddScale = Vector3.zero;
		
		Vector3 vRet = oCam.syvelinCamera.WorldToScreenPoint( globalPosition);
			
		Vector3 borderMin = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.min);
		Vector3 borderMax = oCam.syvelinCamera.WorldToScreenPoint( globalBounds.max);
		
		vRet.x = syvelin.Unity.syvelinSystem.width * 0.5f - ((borderMax.x - borderMin.x) * 0.5f) + ((vRet.x - borderMin.x));
		vRet.y = syvelin.Unity.syvelinSystem.height * 0.5f - ((borderMax.y - borderMin.y) * 0.5f) + (vRet.y - borderMin.y);	
		

		// These logs run on every call.
		Debug.Log("Screen Min  " + borderMin);
		Debug.Log("Screen Max  " + borderMax);
		Debug.Log("Screen Size " + (borderMax - borderMin));
		

		
		// Only the centered position is written; outAddScale is filled in afterwards.
		outGlobalPosition = oCam.syvelinCamera.ScreenToWorldPoint( vRet);
	
		
		// Viewport corners (0,0) and (1,1) at viewport z 0 give the world positions of the visible
		// area's lower-left and upper-right, so their difference is the visible world extent.
		Vector3 ortho1 = oCam.syvelinCamera.ViewportToWorldPoint( new Vector3(0,0,0));
		Vector3 ortho2 = oCam.syvelinCamera.ViewportToWorldPoint( new Vector3(1,1,0));
		// The result is a difference, not a ratio. Example: a visible area of 10 by 6 with bounds
		// of 4 by 2 gives x 6 and y 4; a negative value means the bounds are larger than the view.
		outAddScale = (ortho2 - ortho1) - globalBounds.size;
	}
}
