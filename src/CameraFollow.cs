/*
 * Each frame eases this object's z and y toward the target's, on each axis only when the gap is
 * larger than that axis's margin. It then clamps the result to the min and max bounds and leaves x
 * as it is.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform target;

	public Vector2 maxXAndY;

	public Vector2 minXAndY;

	public float xMargin = 1f;

	public float yMargin = 1f;

	public float xSmooth = 8f;

	public float ySmooth = 8f;

	// Use this for initialization
	void Awake ( )
	{
	}

	bool CheckXMargin ( )
	{
		return Mathf.Abs ( transform.position.z - target.position.z ) > xMargin;
	}

	bool CheckYMargin ( )
	{
		return Mathf.Abs ( transform.position.y - target.position.y ) > yMargin;
	}

	// Update is called once per frame
	void Update ( )
	{
		TrackPlayer ( );
	}

	void TrackPlayer ( )
	{
		float targetX = transform.position.z;
		float targetY = transform.position.y;

		// With xSmooth 8 and a 0.02 s frame the lerp factor is 0.16, so a 10-unit gap closes by
		// 1.6 units that frame.
		if ( CheckXMargin ( ) )
			targetX = Mathf.Lerp ( transform.position.z, target.position.z, xSmooth * Time.deltaTime );

		if ( CheckYMargin ( ) )
			targetY = Mathf.Lerp ( transform.position.y, target.position.y, ySmooth * Time.deltaTime );
		
		targetX = Mathf.Clamp ( targetX, minXAndY.x, maxXAndY.x );
		targetY = Mathf.Clamp ( targetY, minXAndY.y, maxXAndY.y );

		transform.position = new Vector3 ( transform.position.x, targetY, targetX );
	}
}
