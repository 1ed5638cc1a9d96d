using UnityEngine;

public class AnimatedSprite : MonoBehaviour {
	public string spriteBaseName = "Loading_";
	public int totalSprites = 1;
	public float delaySeconds = 0.33f;
	public UIAtlas atlas;
	//to store all the sprites to be animated
	private UIAtlas.Sprite[] animSprites;
	
	//reference to the NGUI sprite
	private UISprite spriteRef;
	
	/// <summary>
	/// Looks up sprites named with a 1-based, three-digit suffix, for example Loading_001 to
	/// Loading_012 when totalSprites is 12.
	/// </summary>
	void Awake(){
		spriteRef = GetComponent<UISprite>();
		animSprites = new UIAtlas.Sprite[totalSprites];

		for(int i = 0; i < totalSprites; i++){
			string newSpriteName = spriteBaseName + (i + 1).ToString("000");
			animSprites[i] = atlas.GetSprite(newSpriteName);
		}

	}
	
	void Update(){
		// Figure out which sprite should currently
		// be displayed, then change it
		int spriteIndex = Mathf.FloorToInt(Time.time / delaySeconds) % totalSprites;
		spriteRef.sprite = animSprites[spriteIndex];
	}
}
