using UnityEngine;

//Thi is using to rescale GUI button or joystick
public class InputResizer : MonoBehaviour {
	
	private GUITexture gui;
	public float xFactor;
	public float yFactor;
	public float heightfactor = 0.1f;
	public float widthFactor = 0.1f;
	
	 // Use this for initialization
     void Start ()
     {
		 gui=guiTexture;
		 // All four values scale by screen width, so a button keeps its proportions; with 0.1 on a
		 // 1280 pixel wide screen it is 128 by 128 pixels.
		 gui.pixelInset= new Rect (xFactor*Screen.width,yFactor*Screen.width,widthFactor*Screen.width,heightfactor*Screen.width);
     }
}
