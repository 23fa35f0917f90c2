using UnityEngine;

public class HUDFPS :  MonoBehaviour
{
    public float updateInterval = 0.5f;
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private string fpsText;
    private Color currentColor = Color.yellow;
	
    void Start()
    {		
        if(!GetComponent<GUIText>())
        {
            Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;       
    }
    		
	void Update()
	{
		timeleft -= Time.unscaledDeltaTime;
		// Adds the instantaneous frame rate scaled by timeScale, so a paused game (timeScale 0)
		// pulls the average towards 0.
		accum += Time.timeScale / Time.unscaledDeltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			fpsText = string.Format("{0:F2} FPS",fps);
			
			// Quick way to sort fps color
			if(fps < 10) {
				currentColor = Color.red;
			}
			else if(fps < 30) {
				currentColor = Color.yellow;
			}
			else {
				currentColor = Color.green;
			}
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
    
    void OnGUI() {
    	GUI.color = currentColor;
    	// fpsText is null until the first interval ends, so the label is blank for the first half
    	// second by default.
    	GUI.Label(new Rect(150, 0, 100, 50), fpsText);
    }
}
