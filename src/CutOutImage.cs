/*
 * Erases a sprite texture by stamping holes into a 256 by 256 alpha mask and tracks how much is
 * left. Update waits until the material has a main texture, then Initialize samples that texture
 * into the mask, counts its non-transparent pixels as the total, and gives the mask to the shader.
 * CutOutAt maps a world point onto the mask, clears each pixel where both stamp and mask are
 * opaque, and returns how many it cleared. GetRemainingPercentage gives remaining divided by
 * total.
 */
using UnityEngine;

public class CutOutImage : MonoBehaviour {

	Texture2D maskTex, mainTex;
	public Texture2D stampTex;
	Vector2 stampDimensions = Vector3.zero;
	int maskSize = 256;
	Vector3 screenPosition;
	Color zeroColor;
	int remaining, total, initialTotal;
	public Shader shader;

	bool initialized = false;

	float xRatio, yRatio;

	tk2dSprite sprite;


	// Use this for initialization
	void Start () {

		zeroColor = Color.black;
		zeroColor.a = 0;
		// Starts at every mask pixel; Initialize then subtracts the transparent ones.
		remaining = maskSize * maskSize;
		initialTotal = remaining;
		sprite = GetComponent<tk2dSprite>();
	}

	public void Initialize(){
		Debug.Log("Initilize CutOutImage");
		maskTex = new Texture2D(maskSize,maskSize,TextureFormat.ARGB32,false);
		
		// The ratios map mask pixels back to source pixels; for example, a 512-wide texture gives
		// xRatio 2, so mask x 10 reads source x 20.
		xRatio = (float)mainTex.width / maskTex.width;
		yRatio = (float)mainTex.height / maskTex.height;

		Color readColor;
		for(int y=0;y<maskTex.height;y++){
			for(int x=0;x<maskTex.width;x++){
				readColor = mainTex.GetPixel((int)(x*xRatio),(int)(y*yRatio));
				if(readColor.a == 0){
					remaining--;
				}
				maskTex.SetPixel(x,y, readColor);
			}
		}
		
		maskTex.wrapMode = TextureWrapMode.Clamp;
		maskTex.Apply();
				
		stampDimensions = new Vector2( stampTex.width, stampTex.height );		
		

		total = remaining;
		
		renderer.sharedMaterial.SetTexture("_MaskTex", maskTex);
		renderer.sharedMaterial.shader = shader;
		initialized = true;
	}

	public void Reset(){
		Color readColor;
		for(int y=0;y<maskTex.height;y++){
			for(int x=0;x<maskTex.width;x++){
				readColor = mainTex.GetPixel((int)(x*xRatio),(int)(y*yRatio));
				if(readColor.a == 0){
					remaining--;
				}
				maskTex.SetPixel(x,y, readColor);
			}
		}
		maskTex.Apply();
		renderer.sharedMaterial.SetTexture("_MaskTex", maskTex);
		// This overwrites the decrements made in the loop, so remaining returns to the initial
		// count of opaque pixels.
		remaining = total;
		Debug.Log("remaining "+GetRemainingPercentage());
	}
	
	// Update is called once per frame
	void Update () {
		mainTex = renderer.sharedMaterial.mainTexture as Texture2D;
		if(!initialized && !(mainTex == null)){
				
			Initialize();
		}
	}

	public int CutOutAt(Vector3 worldPos){
	
		Debug.DrawLine(worldPos, worldPos+new Vector3(1,1,1));
		Bounds bound = sprite.GetBounds();
		// With the extents added, a point at transform.position lands at a fraction of 0.5, the
		// middle of the mask; the scale below turns the offset into a fraction of the sprite size.
		worldPos += bound.extents;
		
		Vector3 localPos = worldPos - transform.position;
			

		Vector3 relativePos = Vector3.Scale(localPos,new Vector3(1/bound.size.x,1/bound.size.y,0));
		Vector3 coord = new Vector3();
		coord.x = relativePos.x * maskTex.width;
		coord.y = relativePos.y * maskTex.height;
		// Subtracting half the stamp size centres the stamp on the point; for example, fraction
		// 0.5 with a 32-pixel stamp gives coord 128 - 16 = 112.
		coord.x-=stampTex.width/2f;
		coord.y-=stampTex.height/2f;
		

		
		// These are limits in stamp space: the stamp size, cut short where the stamp would run
		// past the right or top edge of the mask.
		int width = Mathf.Min((int)stampDimensions.x,maskTex.width-(int)coord.x);
		int height = Mathf.Min((int)stampDimensions.y,maskTex.height-(int)coord.y);
		
		width = Mathf.Max(width,0);
		height = Mathf.Max(height,0);
		
		int maskWith = maskTex.width;
		int maskHeight = maskTex.height;
		int stampWith = (int)stampDimensions.x;
		// When the stamp hangs past the left or bottom edge, coord is negative, and the loops skip
		// that many stamp columns or rows.
		int firstStampX = -(int)coord.x;
		int firstStampY = -(int)coord.y;
		
		if(firstStampX<0){
			firstStampX = 0;
		}
		if(firstStampY<0){
			firstStampY = 0;
		}
		firstStampX = Mathf.Min((int)stampDimensions.x, firstStampX);
		firstStampY = Mathf.Min((int)stampDimensions.y, firstStampY);
		
		bool stampPixel;
		bool maskPixel;
		int startX = (int)coord.x;
		int startY = (int)coord.y;
		
		int tempRemaining = remaining;
		for(int y=firstStampY;y<height;y++){
			
			for(int x=firstStampX;x<width;x++){
				
				
				stampPixel = stampTex.GetPixel(x,y).a > 0;
				maskPixel = maskTex.GetPixel(startX+x,startY+y).a > 0;
					
				if(stampPixel && maskPixel){
						maskTex.SetPixel(startX+x,startY+y, zeroColor);
						remaining--;
				}
				
				
			}
			
		}
		

		maskTex.Apply();
		
		// Returns only the number of pixels this call cleared.
		return tempRemaining-remaining;
		
	}

	public float GetRemainingPercentage(){
		return (float)remaining/total;
	}

	void OnDestroy(){
		renderer.sharedMaterial.mainTexture = null;
	}
	
}
