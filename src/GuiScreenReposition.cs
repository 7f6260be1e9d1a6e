/*
 * Places a GUI object relative to the GUI ray camera's view, at one of nine anchor points plus an
 * offset, and computes off-screen spots for hiding it. Awake caches the camera's half-view size,
 * measures the child sprites for an inset, and then positions the object. GetPosition and
 * GetHidePosition read that cached state, and the closest-side and closest-corner helpers choose a
 * hide direction from where the object sits relative to the camera center.
 */
using UnityEngine;

public class GuiScreenReposition : MonoBehaviour
{
	public enum eRelativePoint
	{
		CENTER = 0,
		TOP_LEFT,
		TOP_MIDDLE,
		TOP_RIGHT,
		MIDDLE_RIGHT,
		BOTTOM_RIGHT,
		BOTTOM_MIDDLE,
		BOTTOM_LEFT,
		MIDDLE_LEFT
	}
	
	/// <summary>
	/// Taken from UIManager in Awake; every position is measured from its transform, so the other
	/// methods need Awake to have run first.
	/// </summary>
	private Camera guiRenderCamera;
	
	/// <summary>
	/// Half the camera's visible height and width in world units, cached once in Awake; later
	/// changes to the camera's size or aspect are not picked up.
	/// </summary>
	private float halfScrHeight;
	private float halfScrWidth;
	
	/// <summary>
	/// Half the largest child sprite width and height, used to inset anchored positions and push
	/// hide positions further out; they stay 0 when ignoreOffset is set or there are no sprites.
	/// </summary>
	private float textureOffsetX = 0;
	private float textureOffsetY = 0;
	
	public eRelativePoint relativePoint;
	
	public bool ignoreOffset = false;
	public bool isRelativeToScreen = true;
	public bool setPositionAtStart = true;
	
	public Vector3 screenRelativePosition = Vector3.zero;
	
	void Awake()
	{
		// Rescale runs first so any orthographic size it sets is already in place when the half
		// sizes below are cached.
		GuiCameraRescale.Instance.Rescale();
		
		guiRenderCamera = UIManager.instance.rayCamera;
		
		// An orthographic size of 5 with aspect 1.5 gives halfScrHeight 5 and halfScrWidth 7.5.
		halfScrHeight = guiRenderCamera.orthographicSize;
		halfScrWidth = halfScrHeight * guiRenderCamera.aspect;
		
		Reposition();
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	public void Reposition()
	{
		// Position calculation does not account for current texture width and height
		// Get them from the sprite root children
		if( !ignoreOffset )
		{
			SetOffsets();
		}
		
		// Position has to be set when reposition at start is enabled
		if( setPositionAtStart )
		{
			transform.position = GetPosition();
		}
	}
	
	private void SetOffsets()
	{
		// The true argument includes inactive children, so hidden sprites still count toward the
		// offsets.
		SpriteRoot[] spriteRoots = GetComponentsInChildren<SpriteRoot>( true );
		
		foreach( SpriteRoot child in spriteRoots )
		{
			// Keeps the largest width and height among the children, not a sum; with widths 2 and
			// 4 the halving below gives 2.
			textureOffsetX = Mathf.Max( textureOffsetX, child.width );
			textureOffsetY = Mathf.Max( textureOffsetY, child.height );
		}
		
		// Normally these offsets are twice the width and height, divide to get the half size
		textureOffsetX /= 2;
		textureOffsetY /= 2;
	}
	
	public Vector3 GetPosition()
	{
		float x = 0f, y = 0f, z = 0f;
		
		if( !isRelativeToScreen )
		{
			return transform.position;
		}
		
		// Each anchor starts at the camera's center plus screenRelativePosition, moves half a
		// screen toward its edge, and then moves back inward by the half sprite size, so the
		// sprite's edge meets the screen edge. z comes from the object's own transform, not the
		// camera.
		switch( relativePoint )
		{
			case eRelativePoint.CENTER:
				x = guiRenderCamera.transform.position.x + screenRelativePosition.x;
				y = guiRenderCamera.transform.position.y + screenRelativePosition.y;
				z = transform.position.z + screenRelativePosition.z;
				break;
			case eRelativePoint.TOP_LEFT:
				// With camera x 0, halfScrWidth 7.5 and textureOffsetX 1, TOP_LEFT gives x = 0 + 1
				// - 7.5 = -6.5.
				x = guiRenderCamera.transform.position.x + screenRelativePosition.x + textureOffsetX - halfScrWidth;
				y = guiRenderCamera.transform.position.y + screenRelativePosition.y - textureOffsetY + halfScrHeight;
				z = transform.position.z + screenRelativePosition.z;
				break;
			case eRelativePoint.TOP_MIDDLE:
				x = guiRenderCamera.transform.position.x + screenRelativePosition.x;
				y = guiRenderCamera.transform.position.y + screenRelativePosition.y - textureOffsetY + halfScrHeight;
				z = transform.position.z + screenRelativePosition.z;
				break;
			case eRelativePoint.TOP_RIGHT:
				x = guiRenderCamera.transform.position.x + screenRelativePosition.x - textureOffsetX + halfScrWidth;
				y = guiRenderCamera.transform.position.y + screenRelativePosition.y - textureOffsetY + halfScrHeight;
				z = transform.position.z + screenRelativePosition.z;
				break;
			case eRelativePoint.MIDDLE_RIGHT:
				x = guiRenderCamera.transform.position.x + screenRelativePosition.x - textureOffsetX + halfScrWidth;
				y = guiRenderCamera.transform.position.y + screenRelativePosition.y;
				z = transform.position.z + screenRelativePosition.z;
				break;
			case eRelativePoint.BOTTOM_RIGHT:
				x = guiRenderCamera.transform.position.x + screenRelativePosition.x - textureOffsetX + halfScrWidth;
				y = guiRenderCamera.transform.position.y + screenRelativePosition.y + textureOffsetY - halfScrHeight;
				z = transform.position.z + screenRelativePosition.z;
				break;
			case eRelativePoint.BOTTOM_MIDDLE:
				x = guiRenderCamera.transform.position.x + screenRelativePosition.x;
				y = guiRenderCamera.transform.position.y + screenRelativePosition.y + textureOffsetY - halfScrHeight;
				z = transform.position.z + screenRelativePosition.z;
				break;
			case eRelativePoint.BOTTOM_LEFT:
				x = guiRenderCamera.transform.position.x + screenRelativePosition.x + textureOffsetX - halfScrWidth;
				y = guiRenderCamera.transform.position.y + screenRelativePosition.y + textureOffsetY - halfScrHeight;
				z = transform.position.z + screenRelativePosition.z;
				break;
			case eRelativePoint.MIDDLE_LEFT:
				x = guiRenderCamera.transform.position.x + screenRelativePosition.x + textureOffsetX - halfScrWidth;
				y = guiRenderCamera.transform.position.y + screenRelativePosition.y;
				z = transform.position.z + screenRelativePosition.z;
				break;
		}
		
		return new Vector3( x, y, z );
	}
	
	/// <summary>
	/// Gets the position of the object when it is hidden.
	/// </summary>
	/// <returns>
	/// Hide position.
	/// </returns>
	public Vector3 GetHidePosition( GuiHideController.eHideDirection hideDirection )
	{
		float x = 0f, y = 0f, z = 0f;
		
		GuiHideController.eHideDirection tempDirection = hideDirection;
		
 		// Get show position from the transformation, if not set otherwise
		Vector3 showPosition = transform.position;
		
		// When setPositionAtStart is true, Reposition has already moved the transform to
		// GetPosition, so the transform is the shown spot; otherwise that spot is computed here.
		if( !setPositionAtStart )
		{
			showPosition = GetPosition();
		}
		
		// Calculate hide direction automatically, if set
		if( tempDirection == GuiHideController.eHideDirection.CLOSEST_RECTSIDE )
		{
			tempDirection = GetClosestRectSide( showPosition );
		} else if( tempDirection == GuiHideController.eHideDirection.CLOSEST_CORNER )
		{
			tempDirection = GetClosestCorner( showPosition );
		}
		
		if( !isRelativeToScreen )
		{
			// Objects that are not screen relative ignore the direction and move away from the
			// world origin by half a screen on both axes. Mathf.Sign returns 1 for 0, so an object
			// at x 0 goes right. With x 3 and halfScrWidth 7.5 the hide x is 10.5.
			float signX = Mathf.Sign( transform.position.x );
			float signY = Mathf.Sign( transform.position.y );
			
			// Hide to the sides
			x = ( halfScrWidth + Mathf.Abs( transform.position.x ) ) * signX;
			y = ( halfScrHeight + Mathf.Abs( transform.position.y ) ) * signY;
			z = transform.position.z;
		}
		else {
			// halfSrc includes the 1 unit margin
			switch( tempDirection )
			{
				// Each case goes past the screen edge by half the sprite size plus the margin, so
				// the sprite leaves the view entirely; side directions keep the shown spot's other
				// coordinate.
				case GuiHideController.eHideDirection.TOP_LEFT:
					x = guiRenderCamera.transform.position.x - textureOffsetX - halfScrWidth - 1;
					y = guiRenderCamera.transform.position.y + textureOffsetY + halfScrHeight + 1;
					z = showPosition.z;
					break;
				case GuiHideController.eHideDirection.TOP:
					x = showPosition.x;
					y = guiRenderCamera.transform.position.y + textureOffsetY + halfScrHeight + 1;
					z = showPosition.z;
					break;
				case GuiHideController.eHideDirection.TOP_RIGHT:
					x = guiRenderCamera.transform.position.x + textureOffsetX + halfScrWidth + 1;
					y = guiRenderCamera.transform.position.y + textureOffsetY + halfScrHeight + 1;
					z = showPosition.z;
					break;
				case GuiHideController.eHideDirection.RIGHT:
					x = guiRenderCamera.transform.position.x + textureOffsetX + halfScrWidth + 1;
					y = showPosition.y;
					z = showPosition.z;
					break;
				case GuiHideController.eHideDirection.BOTTOM_RIGHT:
					x = guiRenderCamera.transform.position.x + textureOffsetX + halfScrWidth + 1;
					y = guiRenderCamera.transform.position.y - textureOffsetY - halfScrHeight - 1;
					z = showPosition.z;
					break;
				case GuiHideController.eHideDirection.BOTTOM:
					x = showPosition.x;
					y = guiRenderCamera.transform.position.y - textureOffsetY - halfScrHeight - 1;
					z = showPosition.z;
					break;
				case GuiHideController.eHideDirection.BOTTOM_LEFT:
					x = guiRenderCamera.transform.position.x - textureOffsetX - halfScrWidth - 1;
					y = guiRenderCamera.transform.position.y - textureOffsetY - halfScrHeight - 1;
					z = showPosition.z;
					break;
				case GuiHideController.eHideDirection.LEFT:
					x = guiRenderCamera.transform.position.x - textureOffsetX - halfScrWidth - 1;
					y = showPosition.y;
					z = showPosition.z;
					break;
			}
		}
		
		return new Vector3( x, y, z );
	}
	
	/// <summary>
	/// Gets the closest rect side by estimating the position.
	/// </summary>
	/// <returns>
	/// The closest rect side.
	/// </returns>
	/// <param name='position'>
	/// Position to compare.
	/// </param>
	public GuiHideController.eHideDirection GetClosestRectSide( Vector3 position )
	{
		float offsetX = position.x - guiRenderCamera.transform.position.x;
		float offsetY = position.y - guiRenderCamera.transform.position.y;
		
		float signX = Mathf.Sign( offsetX );
		float signY = Mathf.Sign( offsetY );
		
		float absX = Mathf.Abs( offsetX );
		float absY = Mathf.Abs( offsetY );
		
		// A tie between the two offsets goes to left or right, and Mathf.Sign(0) is 1, so an
		// offset of exactly 0 picks RIGHT or TOP. An offset of (3, -5) gives BOTTOM.
		if( absX >= absY ) // Closest side is left/right
		{
			if( signX > 0 )
				return GuiHideController.eHideDirection.RIGHT;
			else
				return GuiHideController.eHideDirection.LEFT;
		}
		else // Closest side is top/bottom
		{
			if( signY > 0 )
				return GuiHideController.eHideDirection.TOP;
			else
				return GuiHideController.eHideDirection.BOTTOM;
		}
	}
	
	/// <summary>
	/// Gets the closest corner.
	/// </summary>
	/// <returns>
	/// The closest corner.
	/// </returns>
	/// <param name='position'>
	/// Position to compare.
	/// </param>
	public GuiHideController.eHideDirection GetClosestCorner( Vector3 position )
	{
		float offsetX = position.x - guiRenderCamera.transform.position.x;
		float offsetY = position.y - guiRenderCamera.transform.position.y;
		
		// The strict tests send an offset of exactly 0 to the left or bottom corner; an offset of
		// (2, -1) gives BOTTOM_RIGHT.
		if( offsetX > 0 )
		{
			if( offsetY > 0 )
				return GuiHideController.eHideDirection.TOP_RIGHT;
			else
				return GuiHideController.eHideDirection.BOTTOM_RIGHT;
		}
		else
		{
			if( offsetY > 0 )
				return GuiHideController.eHideDirection.TOP_LEFT;
			else
				return GuiHideController.eHideDirection.BOTTOM_LEFT;
		}
	}
}
