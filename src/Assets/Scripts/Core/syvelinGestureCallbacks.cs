/*
 * Classifies a single-pointer stroke as an up, down, left or right swipe relative to the camera.
 * Calls must come as ParseBegin, any number of ParseMove, then ParseEnd. ParseBegin seeds the
 * sample lists with the starting world point; once the pointer has left the pixel tolerance, each
 * ParseMove appends a world point, step direction and orientation; ParseEnd evaluates the stroke
 * and clears the lists. Only the net displacement from first to last sample decides the gesture,
 * which is reported through the callback unless Invalidate was called after ParseBegin.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin;
using syvelin.Unity;

public class syvelinGestureCallbacks
{
	//-----------------------------------------------------------------------//
	//							DELEGATES
	//-----------------------------------------------------------------------//

	public delegate void syvelinGestureOnGestureCallback(syvelinGestureCallbacks sender, EGesture eGesture);
	
	//-----------------------------------------------------------------------//
	//							ENUMS
	//-----------------------------------------------------------------------//

	//---------------
	// EGesture
	//---------------
	
	public enum EGesture
	{
		Unknown,
		Up,
		Down,
		Right,
		Left,
	}


    //-----------------------------------------------------------------------//
    //                          ATTRIBUTES
    //-----------------------------------------------------------------------//


    private syvelinGestureOnGestureCallback         m_onGestureCallback         = null;

    private Camera                              m_oCamera                   = null;

    /// <summary>
    /// Net world-space displacement of the last evaluated stroke, from first sample to last.
    /// </summary>
    private Vector3                             m_v3Direction               = Vector3.zero;

    /// <summary>
    /// Degrees of turn between consecutive step orientations that counts as a corner for
    /// m_aIndices.
    /// </summary>
    private float                               m_fAngleTolerance           = 45.0f;

    private float                               m_gestureDuration           = 0.0f;

    private bool                                m_bInvalidate               = false;

    private syvelinPixelTolerance                   m_pixelTolerance            = new syvelinPixelTolerance();

    private List<Vector3>                       m_aPositions                = new List<Vector3>();

    private List<Vector3>                       m_aDirections               = new List<Vector3>();

    private List<Quaternion>                    m_aRotation                 = new List<Quaternion>();

    /// <summary>
    /// Sample indices, recorded in ParseMove, near which the stroke turned by at least
    /// angleTolerance.
    /// </summary>
    private List<int>                           m_aIndices                  = new List<int>();
		
    //-----------------------------------------------------------------------//
    //                          PROPERTIES
    //-----------------------------------------------------------------------//


    public syvelinGestureOnGestureCallback onGestureCallback
    {
        get { return m_onGestureCallback; }
        set { m_onGestureCallback = value; }
    }


    public Vector3 direction
    {
        get { return m_v3Direction; }
    }


    public float angleTolerance
    {
        get { return m_fAngleTolerance; }
        set { m_fAngleTolerance = value; }
    }


    public float duration
    {
        get { return m_gestureDuration; }
    }
    
    
    //-----------------------------------------------------------------------//
    //                          METHODS
    //-----------------------------------------------------------------------//


    public void Invalidate()
    {
        m_bInvalidate = true;
    }


    public void ParseBegin(syvelinSelectionManager.SelectionData oData)
    {
        m_bInvalidate = false;

        m_gestureDuration = 0.0f;

        m_oCamera = oData.camera;

        m_v3Direction = Vector3.zero;

        // The pointer is projected onto the camera's near clip plane, so every sample lies at the
        // same distance from the camera.
        Vector3 v3Position = m_oCamera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane));

        m_aPositions.Add(v3Position);
        m_aDirections.Add(Vector3.zero);
        m_aRotation.Add(Quaternion.identity);
        m_pixelTolerance.Init(syvelinHIDManager.position);
    }


    public void ParseMove(syvelinSelectionManager.SelectionData oData)
    {
        m_pixelTolerance.Update(syvelinHIDManager.position);

        // While the pointer stays inside the tolerance nothing is sampled and the duration stays
        // at zero, so jitter before a stroke is not timed.
        if (m_pixelTolerance.toleranceExit == 0)
        {
            m_gestureDuration = 0.0f;
            return;
        }


        m_gestureDuration += Time.deltaTime;


        Vector3 v3Position = m_oCamera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane));


        Vector3 v3Previous = m_aPositions[m_aPositions.Count - 1];
        Vector3 v3Dir = v3Position - v3Previous;
        // Orientation looking along the camera's forward with its up along this step, so the angle
        // between consecutive orientations measures how much the stroke bends.
        Quaternion qA = Quaternion.LookRotation(m_oCamera.transform.forward, v3Dir);

        if (m_aRotation.Count > 0)
        {
            Quaternion qPrevious = m_aRotation[m_aRotation.Count - 1];
            float fAngle = Quaternion.Angle(qPrevious, qA);
            // The count check skips the first move, whose only predecessor is the identity seed
            // from ParseBegin.
            if (fAngle >= m_fAngleTolerance && m_aRotation.Count >= 2)
            {
                m_aIndices.Add(m_aRotation.Count - 2);
            }
        }

        m_aPositions.Add(v3Position);
        m_aDirections.Add(v3Dir);
        m_aRotation.Add(qA);
    }


    public void ParseEnd(syvelinSelectionManager.SelectionData oData)
    {
        // The pointer never left the tolerance, as with a tap: drop the samples and fire no
        // gesture.
        if (m_pixelTolerance.toleranceExit == 0)
        {
            m_aPositions.Clear();
            m_aDirections.Clear();
            m_aRotation.Clear();
            m_aIndices.Clear();
            return;
        }

        if (m_aPositions.Count < 2)
            return;

        // Shift out the zero and identity seeds and repeat the last entry, so each list keeps the
        // position count and entry i holds the step leaving sample i.
        m_aDirections.RemoveAt(0);
        m_aDirections.Add(m_aDirections[m_aDirections.Count - 1]);


        m_aRotation.RemoveAt(0);
        m_aRotation.Add(m_aRotation[m_aRotation.Count - 1]);


        compute_gesture();


        m_aPositions.Clear();
        m_aDirections.Clear();
        m_aRotation.Clear();
        m_aIndices.Clear();
    }
	

    private void compute_gesture()
    {
        EGesture eGesture = EGesture.Unknown;

        m_v3Direction = m_aPositions[m_aPositions.Count - 1] - m_aPositions[0];
        // Converted to camera space, so right and up match the screen whatever the camera's
        // orientation.
        Vector3 v3Dir = m_oCamera.transform.InverseTransformDirection(m_v3Direction).normalized;


        // Two diagonal axes of equal length, so their scale cancels in Atan2; adding PI maps the
        // result into 0..2PI with each 90 degree sector centred on one screen axis. Traces: right
        // gives 45 degrees (Right), down 135 (Down), left 225 (Left), up 315 (Up).
        Vector3 v3A = new Vector3(-0.7853982f, 0.7853982f, 0.0f);
        Vector3 v3B = new Vector3(-0.7853982f, -0.7853982f, 0.0f);
        float fDotA = Vector3.Dot(v3A, v3Dir);
        float fDotB = Vector3.Dot(v3B, v3Dir);
        float fAngle = Mathf.PI + Mathf.Atan2(fDotA, fDotB);

        // A stroke exactly along the up-right diagonal gives 360 degrees and stays Unknown; a zero
        // net movement gives Atan2(0, 0) = 0, so 180 degrees, Left.
        if (fAngle >= 0 && fAngle < 90.0f * Mathf.Deg2Rad)
        {
            eGesture = EGesture.Right;
        }
        else if (fAngle >= 90.0f * Mathf.Deg2Rad && fAngle < 180.0f * Mathf.Deg2Rad)
        {
            eGesture = EGesture.Down;
        }
        else if (fAngle >= 180.0f * Mathf.Deg2Rad && fAngle < 270.0f * Mathf.Deg2Rad)
        {
            eGesture = EGesture.Left;
        }
        else if (fAngle >= 270.0f * Mathf.Deg2Rad && fAngle < 360.0f * Mathf.Deg2Rad)
        {
            eGesture = EGesture.Up;
        }

        // Invalidate between ParseBegin and ParseEnd suppresses only the callback; direction is
        // still updated.
        if (m_onGestureCallback != null && m_bInvalidate == false)
        {
            m_onGestureCallback(this, eGesture);
        }
    }
}
