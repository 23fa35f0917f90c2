/*
 * Overlays a full-screen blood texture whose alpha ping-pongs between 0 and 0.5, starting when the
 * component starts. Without loops, the overlay stops for good after pingPongDuration seconds; with
 * loops set it never stops.
 */
using UnityEngine;

public class BloodOnScreenFX : MonoBehaviour {
    public Texture2D bloodOnScreenTexture;
    public bool loops;
    public float pingPongDuration = 0.5f;
    private float bloodOnScreenTimer = -1f;
    private float diffTimer = -1f;

    private void Start(){
        this.bloodOnScreenTimer = Time.time;
        this.diffTimer = Time.time;
    }

    private void Update(){
        if (!this.loops){
            if (Time.time - this.bloodOnScreenTimer >= this.pingPongDuration)
                this.bloodOnScreenTimer = -1f;
        }
    }

    private void OnGUI(){
        // -1 marks the overlay as finished.
        if (this.bloodOnScreenTimer != -1.0){
            // The ping-pong length is fixed at 0.5, so pingPongDuration only sets how long the
            // overlay lasts, not its pulse speed.
            float alpha = Mathf.PingPong(Time.time - this.diffTimer, 0.5f);
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), this.bloodOnScreenTexture);
        }
    }
}
