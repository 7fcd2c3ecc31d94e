using UnityEngine;

[System.Serializable]
public class SpriteTexture : MonoBehaviour {
	public int uvAnimationTileX = 27;  
	 public int uvAnimationTileY = 1;  
	 public float framesPerSecond = 10.0f;  
	 public Texture sprite;  
	  public virtual void Update () {  
	   // Frame index grows with elapsed time; at 10 fps and 27 tiles, time 3.0 gives frame 30,
	   // wrapping to 3.
	   int  index = (int)(Time.time * framesPerSecond);  
	    // repeat when exhausting all frames  
	    index = index % (uvAnimationTileX * uvAnimationTileY);  
	    // Size of every tile  
	    Vector2  size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);  
	    // split into horizontal and vertical index  
	    int uIndex = index % uvAnimationTileX;  
	    // With one row vIndex is always 0, so the offset v is 1 - 1 = 0.
	    int vIndex = index / uvAnimationTileX;  
	    // build offset  
	    // v coordinate is the bottom of the image in opengl so we need to invert.  
	    Vector2 offset = new Vector2(uIndex *size.x, 1.0f - size.y - vIndex * size.y);   
	    renderer.material.SetTextureOffset("_MainTex",offset);  
	    renderer.material.SetTextureScale("_MainTex",size);  
	 } 
	 public virtual void Main() {}
}
