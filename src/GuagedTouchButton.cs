using UnityEngine;

#if UNITY_IPHONE
public class GuagedTouchButton : TouchButton
{	
	public Texture2D guagingImg = null;
	public Rect guageRect;
	public Color coverColor;

	public float guage = 1;
	
	
	private Texture2D coverTexture;
	private Color tmpCoverColor;
	private float twoPi;
	private int coverCenterX;
	private int coverCenterY;
	private int coverWidth;
	private int coverHeight;
	private float angle;
	
	public float refreshCoolTime = 0.15f;
	private float coolTime;
	
	public override void Start ()
	{		
		base.Start ();
			
		guageRect = buttonRect;
		guageRect.y = Screen.height - buttonRect.y - buttonRect.height; // OnGUI Y is invertted..
		
		coolTime = refreshCoolTime;
		
		coverWidth = guagingImg.width;
		coverHeight = guagingImg.height;
		
		coverCenterX = coverWidth/2;
		coverCenterY = coverHeight/2;
				
		coverTexture = new Texture2D(guagingImg.width, guagingImg.height);
		
		coverTexture.filterMode = FilterMode.Bilinear;
		coverTexture.wrapMode = TextureWrapMode.Clamp;
		
		FillClockWise(1);
		
		twoPi = 2*Mathf.PI;
		tmpCoverColor = coverColor;		
	}
	

	// Update is called once per frame
	public override void Update ()
	{		
		if( show == true ){
			buttonImg.gameObject.SetActive( true );
			pressedImg.gameObject.SetActive( true );
			
			buttonImg.enabled = true;
			pressedImg.enabled = true;
		}else{ 
			buttonImg.gameObject.SetActive( false );
			pressedImg.gameObject.SetActive( false );
			
			buttonImg.enabled = false;
			pressedImg.enabled = false;
			return;
		}
		
		
		guage = Mathf.Clamp( guage, 0, 1 );
		
		if( guage >= 1 ){
			base.Update();
			return;
		}
		
		pressed = false;
		buttonImg.enabled = false;
		pressedImg.enabled = false;
		
		buttonImg.gameObject.SetActive( false );
		pressedImg.gameObject.SetActive( true );		
		pressedImg.guiTexture.enabled = true;
		
		if( coolTime >= refreshCoolTime ){
			coolTime = 0;
			FillClockWise(guage);
		}else{
			coolTime += Time.deltaTime;
		}
		
		return;
	}
	
	void OnDestroy()
	{
		Destroy(coverTexture);
	}
	
	private void OnGUI()
	{
			
		if( show == true ){
			if( pressed == false && guage < 1 ){
		 		GUI.DrawTexture(guageRect, coverTexture);
			}
		}
	
	}
	
	private void FillClockWise(float guage)
	{
		Vector2 input = new Vector2(0, 1);
		
		for(int i = 0; i < coverHeight; ++i)
		{
			for(int j = 0; j < coverWidth; ++j)
			{
				input.x = j - coverCenterX;
				input.y = i - coverCenterY;
				input.Normalize();
				
				angle = -Mathf.Atan2(input.y, input.x) + 0.5f*Mathf.PI;
				if(angle < 0)
					angle += twoPi;
				
				if(angle < guage*twoPi)
					coverTexture.SetPixel(j, i, Color.clear);
				else
				{
					float coverAlpha = guagingImg.GetPixel(j,i).a;
					tmpCoverColor = coverColor;
			
					if(coverAlpha <= 0)
						tmpCoverColor.a = 0f;
					
					coverTexture.SetPixel(j, i, tmpCoverColor);
				}
			}
		}
		
		coverTexture.Apply();
	}

	
}
#endif
