/*
 * Measures the average brightness seen by a camera. Start points the camera at a small render
 * texture, and each Update copies that texture to the CPU. It then turns every pixel into relative
 * luminance with the Rec. 709 weights and stores the mean in brightness.
 */
using UnityEngine;

public class computelightintensity : MonoBehaviour
{
    public double brightness;

    RenderTexture lightsensor;
    public Camera camsensor;
    void Start()
    { // build render texture
        lightsensor = new RenderTexture(16,16,49, RenderTextureFormat.ARGB32);
        camsensor.targetTexture = lightsensor;
        camsensor.forceIntoRenderTexture = true;
    }

    void Update()
    { // read from render texture
        RenderTexture tmp = RenderTexture.GetTemporary(lightsensor.width, lightsensor.height, 0);
        Graphics.Blit(lightsensor, tmp);

        // ReadPixels reads from the active render texture, so tmp is made active for the read and
        // the previous one is put back afterwards.
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = tmp;
        Texture2D myTexture2D = new Texture2D(lightsensor.width, lightsensor.height);
        myTexture2D.ReadPixels(new Rect(0, 0, lightsensor.width, lightsensor.height), 0, 0);
        myTexture2D.Apply();

        Color32[] img = myTexture2D.GetPixels32();
        RenderTexture.active = previous;
        RenderTexture.ReleaseTemporary(tmp);
        Destroy(myTexture2D);

        brightness = 0.0;
        for (int i = 0; i < img.Length; ++i)
        {
            double r = img[i].r; r = r / 255; // in 0..1
            double g = img[i].g; g = g / 255; // in 0..1
            double b = img[i].b; b = b / 255; // in 0..1
            // Each pixel adds a value in 0..1, so for the 16x16 texture the sum is at most 256
            // before the division below.
            brightness += 0.2126 * r + 0.7152 * g + 0.0722 * b;
        }

        brightness = brightness / img.Length; // resulting brightness in 0..1
    }
}
