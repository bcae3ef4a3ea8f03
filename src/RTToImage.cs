/*
 * Creates a render texture 1.5 times the size of a UI rect, sets a camera to render into it, and
 * shows it in a RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class RTToImage : MonoBehaviour {

    public Camera rtCamera;
    RenderTexture renderTarget;
    public RectTransform targetAreaSize;
    public RawImage targetRawImage;
    private int areaW;
    private int areaH;

    void Awake()
    {
        SetupRT();
    }

    public void SetupRT()
    {
        if (renderTarget != null)
        {
            GameObject.Destroy(renderTarget);
        }

        float sc = 1.5f;

        // For example, a 200 by 100 rect gives a 300 by 150 texture.
        areaW = (int)(sc * targetAreaSize.rect.width);
        areaH = (int)(sc * targetAreaSize.rect.height);

        renderTarget = new RenderTexture(areaW, areaH, 24);
        renderTarget.wrapMode = TextureWrapMode.Repeat;
        renderTarget.filterMode = FilterMode.Bilinear;

        // A quality setting of zero means anti-aliasing is off, which is not a valid sample count
        // for a render texture, so the texture's default is kept.
        if (QualitySettings.antiAliasing != 0)
        {
            renderTarget.antiAliasing = QualitySettings.antiAliasing;
        }

        rtCamera.targetTexture = renderTarget;
        rtCamera.pixelRect = new Rect(0, 0, areaW, areaH);
        targetRawImage.texture = renderTarget;
    }
}
