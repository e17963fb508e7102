/*
 * Answers whether a colour appears around a point on the screen, in two ways. RecognizePosColor
 * samples a square of pixels from the Vuforia background texture and converts each to hue,
 * saturation and lightness. It reports a match when at least half of them lie within a weighted
 * distance of the target, and stays false until five frames after Awake. GetScreenColor instead
 * renders the main camera into a half-resolution RenderTexture and passes each pixel of a 10 by 10
 * block to a callback. The instance is created on first access and disables itself when there is
 * no Vuforia behaviour.
 */
using System.Collections;
using UnityEngine;
using Vuforia;

/// <summary>
/// 该组件用于识别屏幕点颜色
/// 需要高清画面才可识别渐变色颜色偏差变大
/// </summary>
public class CameraPointColorRecognize : MonoBehaviour
{

    private Texture2D camTexture;

    private static CameraPointColorRecognize _instance;

    public static CameraPointColorRecognize Instance
    {
        get
        {
            if (_instance == null)
            {
                // Creates a new GameObject holding the component on first access; AddComponent
                // runs Awake at once, so Awake's setup happens before the instance is returned.
                _instance = new GameObject("CameraPointColorRecognize").AddComponent<CameraPointColorRecognize>();
            }
            return _instance;
        }
    }

    void OnDestroy()
    {
        if (rt != null)
            rt.Release();
        rt = null;
    }

    /// <summary>
    /// 采样点
    /// </summary>
    private int areaEdge = 10;
    /// <summary>
    /// hue偏向值
    /// </summary>
    private float hueBias = 0.5f;
    /// <summary>
    /// 饱和度偏向值
    /// </summary>
    private float saturationBias = 0.5f;
    /// <summary>
    /// 亮度偏向值
    /// </summary>
    private float luminanceBias = 1;
    /// <summary>
    /// 范围
    /// </summary>
    private float scope = 0.2f;

    private bool canRecognize;

    void Awake()
    {
        if (VuforiaBehaviour.Instance == null)
        {
            enabled = false;
            return;
        }
        GameObject background = GameObject.Find("ARCamera/Camera/BackgroundPlane");
        camTexture = background.GetComponent<Renderer>().material.mainTexture as Texture2D;
        StartCoroutine(SetCanRecognize());
        // Sized to half the screen, matching the w and h used in WaitGetScreenColor; it is
        // released in OnDestroy.
        rt = new RenderTexture(Screen.width / 2, Screen.height / 2, 24);
    }

    IEnumerator SetCanRecognize()
    {
        // canRecognize becomes true only after five end-of-frame waits; until then
        // RecognizePosColor returns false.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        canRecognize = true;
    }

    public void GetScreenColor(Vector2 screenPos, System.Action<Color, bool> callback)
    {
        StartCoroutine(WaitGetScreenColor(screenPos.x, screenPos.y, callback));
    }

    RenderTexture rt = null;
    IEnumerator WaitGetScreenColor(float x, float y, System.Action<Color, bool> callback)
    {
        yield return new WaitForEndOfFrame();
        // x and y are fractions of the screen from 0 to 1, scaled to half resolution: on a 1920 by
        // 1080 screen, x 0.5 maps to column 480.
        int w = (int)(Screen.width * 0.5f);
        int h = (int)(Screen.height * 0.5f);
        Camera.main.targetTexture = rt;
        Camera.main.Render();
        RenderTexture.active = rt;
        int edge = 10;
        // offset is 5, so the 10 by 10 block read from rt starts 5 pixels left of and below the
        // point.
        int offset = Mathf.CeilToInt(edge * 0.5f);
        Texture2D tex = new Texture2D(edge, edge, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(x * w - offset, y * h - offset, edge, edge), 0, 0, false);
        tex.Apply(false);
        for (int i = 0; i < edge; ++i)
        {
            for (int j = 0; j < edge; ++j)
            {
                Color c = tex.GetPixel(i, j);
                DebugConsole.Log("color:" + (Color32)c);
                // The callback fires once per pixel, 100 times in all; its flag is true only for
                // the last pixel, where i and j are both 9.
                callback(c, i == edge - 1 && j == edge - 1);
            }
        }
        Destroy(tex);
        tex = null;
        Camera.main.targetTexture = null;
        // Clears targetTexture and the active RenderTexture so the main camera renders to the
        // screen again.
        RenderTexture.active = null;
    }
    public bool RecognizePosColor(Vector2 screenPos, Color targetColor, int colorOffset)
    {
        if (!canRecognize)
            return false;
        int width = camTexture.width;
        int height = camTexture.height;

        // screenPos is also a fraction from 0 to 1, but here it is scaled to the camera texture's
        // size rather than the screen's.
        int x = (int)(screenPos.x * width);
        int y = (int)(screenPos.y * height);
        // With areaEdge 10, gap is 4; a and b count down from 4 to -5, so m and n cover x-4..x+5
        // and y-4..y+5. Clamping repeats edge pixels instead of reading outside the texture.
        int gap = (areaEdge - 1) / 2;

        int a = gap;
        int b = gap;
        int m = 0, n = 0;

        Color32 pixel;
        float h, s, l;

        float h1, s1, l1;
        RGBToHSL(targetColor, out h1, out s1, out l1);

        float difference = 0f;

        float dif_h, dif_s, dif_l;

        int recogCount = 0;
        for (int i = 0; i < areaEdge; i++)
        {
            m = x - a;
            m = Mathf.Clamp(m, 0, width - 1);

            for (int j = 0; j < areaEdge; j++)
            {
                n = y - b;
                n = Mathf.Clamp(n, 0, height - 1);

                pixel = (Color32)camTexture.GetPixel(m, n);

                RGBToHSL(pixel, out h, out s, out l);
                dif_h = Mathf.Abs(h1 - h);
                // Hue wraps at 360, so 358 and 2 are 4 apart.
                dif_h = Mathf.Min(dif_h, 360 - dif_h);
                dif_s = Mathf.Abs(s1 - s);
                dif_l = Mathf.Abs(l1 - l);
                // Hue is in degrees and saturation and lightness run from 0 to 100, with the
                // weighted result divided by 100. With default weights and differences of 10 in
                // each, sqrt(0.5·100 + 0.5·100 + 1·100) = 14.1, and 14.1 / 100 = 0.141, which is
                // below scope 0.2, so the pixel counts.
                difference = Mathf.Sqrt(hueBias * dif_h * dif_h + saturationBias * dif_s * dif_s + luminanceBias * dif_l *dif_l) / 100;
                if (difference < scope)
                {
                    recogCount++;
                }
                b--;
            }
            a--;
            b = gap;
        }
        Debug.Log("count:" + recogCount);
        // Needs at least half the grid to match: 50 of 100 pixels with areaEdge 10, or 12 of 25
        // with areaEdge 5 because of integer division.
        return recogCount >= (areaEdge * areaEdge) / 2;
    }


    public void SetPixelArea(int edge)
    {
        // Changes both the grid size and the match threshold used by RecognizePosColor.
        areaEdge = edge;
    }

    /// <summary>
    /// scope范围越小表示需要识别的点越小
    /// </summary>
    /// <param name="scope"></param>
    /// <param name="hBias"></param>
    /// <param name="sBias"></param>
    /// <param name="lBias"></param>
    public void SetRecognize(float scope, float hBias, float sBias, float lBias)
    {
        // A negative argument leaves that setting unchanged, so callers can adjust one value at a
        // time.
        if (scope >= 0)
            this.scope = scope;
        if (hBias >= 0)
            hueBias = hBias;
        if (sBias >= 0)
            saturationBias = sBias;
        if (lBias >= 0)
            luminanceBias = lBias;
    }


    public bool CanRecognize
    {
        get { return canRecognize; }
    }


    /// <summary>
    /// Converts 0-to-1 RGB channels to hue in degrees and saturation and lightness scaled to 0 to
    /// 100; pure red (1,0,0) gives h 0, s 100, l 50.
    /// </summary>
    private void RGBToHSL(Color color, out float h, out float s, out float l)
    {
        float min = Mathf.Min(new float[] { color.r, color.g, color.b });
        float max = Mathf.Max(new float[] { color.r, color.g, color.b });
        h = 0;
        // Greys have equal channels and no hue, so h and s both stay 0.
        if (max == min)
        {
            h = 0;
        }
        else if (max == color.r)
        {
            // Adding 360 before the modulo keeps hue positive when blue exceeds green in a
            // red-dominant colour.
            h = (60 * ((color.g - color.b) / (max - min)) + 360) % 360;
        }
        else if (max == color.g)
        {
            h = (60 * ((color.b - color.r) / (max - min))) + 120;
        }
        else if (max == color.b)
        {
            h = (60 * ((color.r - color.g) / (max - min))) + 240;
        }
        l = (max + min) / 2f;
        s = 0;
        if (max == min)
        {
            s = 0f;
        }
        else if (l <= .5)
        {
            s = ((max - min) / (max + min));
        }
        else
        {
            s = ((max - min) / (2 - max - min));
        }
        s = s * 100;
        l = l * 100;
    }
}
