/*
 * Scrolls a material's texture offset by uvAnimationRate per second; the offset keeps growing
 * while the renderer is hidden, so scrolling resumes further along.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour {
 
    public int materialIndex = 0;	
    public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
    public string textureName = "_MainTex";
 
    private Vector2 uvOffset = Vector2.zero;
 
    void LateUpdate() 
    {
        uvOffset += ( uvAnimationRate * Time.deltaTime );
        if( renderer.enabled )
        {
            renderer.materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
        }
    }
}
