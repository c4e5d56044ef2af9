/*
 * Sizes and places a legacy GUIText or GUITexture once at start from fractions of the screen
 * width, so the layout follows the device width.
 */
using UnityEngine;

public class GUIScript : MonoBehaviour {


	public float xSize;
	public float ySize;
	public float xPos;
	public float yPos;

	GUIText text;
	GUITexture texture;

	bool isText;
	bool isTexture;
	// Use this for initialization
	void Start () 
	{
		
		if(gameObject.guiText != null)
		{
			text = gameObject.guiText;
			isText = true;
		}else if(gameObject.guiTexture != null)
		{
			texture = gameObject.guiTexture;
			isTexture = true;
		}
		
		if(isTexture)
		{
			// All four values scale by Screen.width, height and y included; for example, on a
			// 1280-pixel-wide screen an xSize of 0.1 gives a 128-pixel-wide inset.
			texture.pixelInset = new Rect(Screen.width*xPos,Screen.width*yPos,Screen.width*xSize,Screen.width*ySize);
		}else if(isText)
		{
			text.fontSize = (int)(Screen.width*xSize);
			text.pixelOffset = new Vector2(xPos,yPos);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
}
