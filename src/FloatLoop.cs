using UnityEngine;

[AddComponentMenu("Platformer Engine/Items/Eye Candy/Float Loop")]
public class FloatLoop : MonoBehaviour {
    public float floatFactor = 0.1f;
    public float oscillationOffset = 0.1f;
    private Renderer itemRenderer;
    private float baseY;
    private float lastTime;
    private float lastStop;
    private bool isVisible;

    private void Start(){
        this.baseY = this.transform.position.y;
        // Only the first child renderer decides visibility, so the object needs at least one.
        this.itemRenderer = this.GetComponentsInChildren<Renderer>()[0];
    }

    private void Update(){
        if (!this.isVisible && this.lastStop == 0f)
            this.lastStop = Time.time;
        else if (this.isVisible){
            // blend runs 0..1 at floatFactor cycles per second; lastTime shifts the phase so motion
            // resumes where it paused while hidden.
            float blend = Mathf.Sin((float) ((double) Time.time - (double) this.lastTime) * this.floatFactor * 2f * 3.141593f) * 0.5f + 0.5f;
            // Blends between baseY minus and plus the offset, e.g. blend 1 puts the item at baseY -
            // 0.1.
            this.transform.position = new Vector3(this.transform.position.x, this.baseY - this.oscillationOffset, this.transform.position.z) * blend + new Vector3(this.transform.position.x, this.baseY + this.oscillationOffset, this.transform.position.z) * (1f - blend);
        }
        if (!this.isVisible && this.itemRenderer.isVisible){
            // Adds the hidden span to lastTime, so off-screen time does not advance the bob.
            this.lastTime += Time.time - this.lastStop;
            this.lastStop = 0.0f;
        }
        this.isVisible = this.itemRenderer.isVisible;
    }
}
