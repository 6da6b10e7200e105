/*
 * Handles a masked screen transition. `TransitionIn` renders one frame from `renderCamera` into a
 * screen-sized `RenderTexture`, shows it on a full-screen quad with the mask texture, and raises
 * `TransitionFinished(In)`. `TransitionOut` raises the material's `_Cutoff` from 0 to 1 at
 * `fadeRate` per second, which takes 0.2 seconds at the default of 5. It then hides the quad,
 * raises `Out` and frees the texture. `Reset` stops any pending capture and returns everything to
 * idle.
 */
using UnityEngine;
using System.Collections;

public class TransitionGradientMask : MonoBehaviour
{
    public TransitionEventHandler TransitionFinished;

    public Camera renderCamera;
    public FullScreenQuad renderQuad;
    public Texture2D maskTexture;
    public float fadeRate = 5.0f;

    private bool updateCutoff = false;
    private float cutoff = 0.0f;

    private RenderTexture renderTexture;

    public void Reset()
    {
        StopAllCoroutines();
        updateCutoff = false;
        cutoff = 0.0f;
        NGUITools.SetActive(renderCamera.gameObject, false);
        NGUITools.SetActive(renderQuad.gameObject, false);
        DestroyRenderTexture();
    }

    void OnDestroy()
    {
        DestroyRenderTexture();
    }

    private void Update()
    {
        if (updateCutoff == true)
        {
            cutoff += fadeRate * Time.deltaTime;
            // The cutoff is pushed to the quad's material every frame so the mask keeps advancing.
            renderQuad.renderer.material.SetFloat("_Cutoff", cutoff);

            if (cutoff >= 1.0f)
            {
                updateCutoff = false;
                NGUITools.SetActive(renderQuad.gameObject, false);

                if (TransitionFinished != null)
                {
                    TransitionFinished(TransitionStage.Out);
                }

                DestroyRenderTexture();
            }
        }
    }

    public void TransitionIn()
    {
        StartCoroutine(RenderScreenToTexture());
    }

    public void TransitionOut()
    {
        updateCutoff = true;
    }

    private IEnumerator RenderScreenToTexture()
    {
        NGUITools.SetActive(renderCamera.gameObject, true);

        // The size is taken from the screen at capture time, with a 16-bit depth buffer.
        renderTexture = new RenderTexture(Screen.width, Screen.height, 16);
        renderCamera.targetTexture = renderTexture;

        // Waiting for the end of the frame lets the camera render into the texture before it is
        // detached.
        yield return new WaitForEndOfFrame();

        renderCamera.targetTexture = null;
        NGUITools.SetActive(renderCamera.gameObject, false);

        NGUITools.SetActive(renderQuad.gameObject, true);

        // The captured frame becomes the quad's main texture, and `_MaskTex` with `_Cutoff` drives
        // the reveal.
        renderQuad.renderer.material.mainTexture = renderTexture;
        renderQuad.renderer.material.SetTexture("_MaskTex", maskTexture);
        cutoff = 0.0f;
        renderQuad.renderer.material.SetFloat("_Cutoff", cutoff);

        if (TransitionFinished != null)
        {
            TransitionFinished(TransitionStage.In);
        }
    }

    private void DestroyRenderTexture()
    {
        // Only frees a texture when a capture has created one.
        if (renderTexture != null)
        {
            Destroy(renderTexture);
        }
    }
}
