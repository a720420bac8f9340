using UnityEngine;

/// <summary>
/// Tells when a pointer has left the pixel tolerance around the position it started from.
/// </summary>
public class syvelinPixelTolerance
{
	private Vector2		_origin			= Vector2.zero;
	private int			_toleranceExit	= 0;
	private float		_exitTime		= 0.0f;

	/// <summary>0 while inside the tolerance; once left, bit 1 for x and bit 2 for y.</summary>
	public int toleranceExit
	{
		get { return _toleranceExit; }
	}

	/// <summary>Seconds since the tolerance was left (0 in the frame it was left).</summary>
	public float toleranceExitTime
	{
		get { return (_toleranceExit == 0) ? 0.0f : Time.time - _exitTime; }
	}

	public void Init(Vector2 position)
	{
		_origin			= position;
		_toleranceExit	= 0;
	}

	/// <summary>
	/// Latches: once the tolerance is left, later calls change nothing until Init, so _exitTime
	/// marks the first exit frame.
	/// </summary>
	public void Update(Vector2 position)
	{
		if (_toleranceExit != 0)
			return;

		Vector2 delta		= position - _origin;
		Vector2 tolerance	= syvelinGui3dSystem.pixelTollerance;

		// Reaching the tolerance exactly counts as leaving it.
		if (Mathf.Abs(delta.x) >= tolerance.x)
			_toleranceExit |= 1;
		if (Mathf.Abs(delta.y) >= tolerance.y)
			_toleranceExit |= 2;

		if (_toleranceExit != 0)
			_exitTime = Time.time;
	}
}
