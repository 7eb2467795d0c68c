/*
 * Renders a string as a row of sprites under one child container that each SetText call rebuilds.
 * Glyph sprites come from Model.instance and are laid out left to right by pixel width, then the
 * container is shifted for the alignment. Start applies defText once and blanks the label's own
 * sprite, whose color still tints the glyphs.
 */
using UnityEngine;

public class TextLabel : MonoBehaviour {
	
	public GameObject spritePrefab;
	
	[HideInInspector]
	public float summWidth;
	
	public TextFieldAlign align = TextFieldAlign.CENTER;
	public string defText=string.Empty;
	
	private  GameObject digitsConteiner;
	
	private SpriteRenderer spriteRenderer;
	
	public int spritesLayerOrder=1;
	

	// Use this for initialization
	void Start () {
		
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		if( defText != string.Empty )SetText( defText );
		
		if( spriteRenderer != null )spriteRenderer.sprite = null;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public enum TextFieldAlign
	{
		LEFT,
		CENTER,
		RIGHT		
	}
	
	public void SetText( string wordStr )
	{
		// Concatenating with an empty string turns a null argument into an empty string, so the
		// loop simply runs zero times.
		wordStr = string.Empty + wordStr;
		
		Destroy(digitsConteiner);
		digitsConteiner = new GameObject("Word");
		digitsConteiner.transform.parent = transform;
		digitsConteiner.transform.localScale =  new Vector3(1,1,1);
		digitsConteiner.transform.localPosition =  Vector3.zero; 
		
		summWidth = 0;
		
		foreach( char ch in wordStr )
		{
			float spriteWidth=0;
			
			if( ch == ' ' )
			{
				spriteWidth=0.15f;
				summWidth+=spriteWidth;
			}
			else
			{
				SpriteRenderer digit = (Instantiate(spritePrefab) as GameObject).GetComponent<SpriteRenderer>();
				digit.sprite = Model.instance.GetChar( ch.ToString() );
				
				digit.sortingOrder = spritesLayerOrder;
				
				if( spriteRenderer != null )digit.color = spriteRenderer.color;
				
				digit.transform.parent = digitsConteiner.transform;
				digit.transform.localScale = new Vector3(1,1,1);
				
				// Pixel width over 150 gives the advance in local units; for example, a 75-pixel
				// glyph moves the next one 0.5 to the right.
				spriteWidth = ( digit.sprite.rect.width / 150);

				digit.transform.localPosition = Vector3.right * summWidth;
				
				summWidth +=spriteWidth;
			}
			
			// The offset is set again after every character, so only the value from the final one
			// sticks; LEFT leaves the container at zero.
			if( align == TextFieldAlign.CENTER )
			{
				digitsConteiner.transform.localPosition = new Vector2( -summWidth/2, 0);
				continue;
			}
			
			if( align == TextFieldAlign.RIGHT )
			{
				// Right alignment puts the text's right edge at the label origin.
				digitsConteiner.transform.localPosition = new Vector2( -summWidth, 0);
				continue;
			}
		}
		
	}
	
}
