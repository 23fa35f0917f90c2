/*
 * Draws a crosshair texture centred on screen in each GUI pass, sized from screen width;
 * changeCrosshair picks texture and size from two parallel arrays.
 */
using UnityEngine;

// --- SIMPLE CROSSHAIR ---

public class vp_FPSCrosshair : MonoBehaviour {

    public Texture m_ImageCrosshair = null;
    float currentRatio;

    public Texture[] crosshairTextures;
    public float[] crosshairWidthRatio;

    void OnGUI()
    {
        if (m_ImageCrosshair != null)
        {
            GUI.color = Color.white;
            // Height also uses screen width, keeping it square: width 1000 and ratio 0.05 give 50
            // pixels.
            GUI.DrawTexture(new Rect(Screen.width * 0.5f - (Screen.width * currentRatio)*0.5f,
                              Screen.height * 0.5f - (Screen.width * currentRatio)*0.5f,
                              Screen.width * currentRatio,
                              Screen.width * currentRatio), m_ImageCrosshair);
            GUI.color = Color.white;
        }
    }

    void changeCrosshair(int textureId)
    {
        // Ids are 1-based; zero or below changes nothing.
        if (textureId > 0)
        {
            currentRatio = crosshairWidthRatio[textureId - 1];
            m_ImageCrosshair = crosshairTextures[textureId - 1];
        }
    }
}
