/*
 * Makes the renderers under this object semi-transparent while the main camera views them against
 * the direction of the forward transform, and makes them opaque again afterwards. Each frame
 * LateUpdate tests the view direction and calls Hide, which marks the object as overlapping and
 * switches its materials to alpha blending once. Update then lerps colour alpha down toward
 * fadeAlfa, or back up toward 1 when no longer overlapping, and switches the materials back to
 * opaque once alpha reaches 0.9. The overlap flag lapses within two frames of the last Hide, so
 * Hide must keep being called for the object to stay faded.
 */
using System;
using UnityEngine;

/// <summary>
/// This script fades out interactable transparents objects (trees, rocks...) when the player walks behind.
/// Attach to the root of the prefab so that all childs get renderers.
/// </summary>
public class FadeObject : MonoBehaviour
{
    /// <summary>
    /// Renderers are disabled only if alpha falls below 0.01, which requires fadeAlfa below that,
    /// since a lerp from above never passes its target.
    /// </summary>
    public float fadeAlfa = 0.2f;

    [NonSerialized]
    private Renderer[] renderers;

    /// <summary>
    /// Assigned by other code; while it is null, LateUpdate returns before its direction test and
    /// leaves the flag as it is.
    /// </summary>
    [NonSerialized]
    public Transform forward;

    [NonSerialized]
    public bool isOverlapingPlayer;

    /// <summary>
    /// True while the materials are in alpha-blend mode; each material switch checks it, so each
    /// switch runs once per transition.
    /// </summary>
    private bool fade;
    private int framesOverlapping = 0;
    /// <summary>
    /// Cached at Start: if Game.instance is null then, LateUpdate never triggers a fade.
    /// </summary>
    private bool hasGame;

    void Start()
    {
        renderers = GetComponentsInChildren<Renderer>(true);
        hasGame = Game.instance != null;
    }

    public void Hide()
    {
        isOverlapingPlayer = true;
        this.framesOverlapping = 0;
        SetFadeMaterial();
    }

    void LateUpdate()
    {
        if (!hasGame || Game.instance.loading || !Game.instance.cameras)
        {
            return;
        }

        var cameraMain = Game.instance.cameras.mainCamera;

        if (!cameraMain)
        {
            isOverlapingPlayer = false;
            return;
        }

        if (!cameraMain.enabled
         || !cameraMain.gameObject.activeSelf
         || Game.instance.cameras.GetActiveCamera() != Game.instance.cameras.mainCamera)
        {
            // Fading applies only while the main camera is the active one; otherwise the flag is
            // dropped at once.
            isOverlapingPlayer = false;
            return;
        }

        if (!forward)
        {
            return;
        }

        var camForward = -cameraMain.transform.forward;
        // Flattened so that camera pitch does not affect the test; it is normalized in the dot
        // product below.
        camForward.y = 0;

        if (cameraMain)
        {
            var fadeDelta = 0.2;
            // A dot above 0.2 means an angle under about 78 degrees when forward is level.
            if (Vector3.Dot(camForward.normalized, forward.forward) > fadeDelta)
            {
                Hide();
            }
        }
    }

    void Update()
    {
        // lerp fade
        if (isOverlapingPlayer)
        {
            foreach (var childRenderer in renderers)
            {
                for (int i = 0; i < childRenderer.materials.Length; i++)
                {
                    if (childRenderer.materials[i].HasProperty("_Color"))
                    {
                        var col = childRenderer.materials[i].color;
                        // The smoothing depends on frame rate: at 60 fps t is 0.2, so alpha goes
                        // 1, 0.84, 0.712 and on toward fadeAlfa.
                        col.a = Mathf.Lerp(col.a, this.fadeAlfa, Time.deltaTime * 12);
                        childRenderer.materials[i].color = col;
                        if (col.a < 0.01f)
                        {
                            childRenderer.enabled = false;
                        }
                    }
                }
            }
        }
        else
        {
            // restore fade
            foreach (var childRenderer in renderers)
            {
                for (int i = 0; i < childRenderer.materials.Length; i++)
                {
                    if (childRenderer.materials[i].HasProperty("_Color"))
                    {
                        var col = childRenderer.materials[i].color;
                        col.a = Mathf.Lerp(col.a, 1, Time.deltaTime * 18);
                        childRenderer.materials[i].color = col;
                        if (col.a >= 0.9f)
                        {
                            // Returns at once unless fade is set, so only the first material that
                            // crosses 0.9 switches back; the switch also re-enables every
                            // renderer.
                            SetOpaqueMaterial();
                        }
                    }
                }
            }
        }

        // Hide in LateUpdate sets the counter to 0, and the next Update fades and raises it to 1.
        // Without another Hide, the following Update fades once more and then clears the flag.
        if (this.framesOverlapping >= 1)
        {
            isOverlapingPlayer = false;
        }

        this.framesOverlapping++;
    }

    void SetFadeMaterial()
    {
        if (fade)
        {
            return;
        }

        fade = true;

        foreach (var childRenderer in renderers)
        {
            // Switches only each renderer's first material, while Update lerps alpha on all of
            // them. Queue 3000 is Unity's transparent queue, and with depth writes off, objects
            // behind stay visible.
            childRenderer.material.SetFloat("_Mode", 1);
            childRenderer.material.SetInt("_SrcBlend", (int) UnityEngine.Rendering.BlendMode.SrcAlpha);
            childRenderer.material.SetInt("_DstBlend", (int) UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            childRenderer.material.SetInt("_ZWrite", 0);
            childRenderer.material.DisableKeyword("_ALPHATEST_ON");
            childRenderer.material.EnableKeyword("_ALPHABLEND_ON");
            childRenderer.material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
            childRenderer.material.renderQueue = 3000;
        }
    }

    public void SetOpaqueMaterial(bool force = false)
    {
        // force resets materials even if this component never faded them.
        if (!force && !fade)
        {
            return;
        }

        fade = false;

        if (renderers == null)
        {
            // Fetched here too, because this may be called before Start.
            renderers = GetComponentsInChildren<Renderer>(true);
        }

        if (renderers == null)
        {
            return;
        }

        foreach (var childRenderer in renderers)
        {
            childRenderer.enabled = true;

            childRenderer.material.SetFloat("_Mode", 0);
            childRenderer.material.SetInt("_SrcBlend", (int) UnityEngine.Rendering.BlendMode.One);
            childRenderer.material.SetInt("_DstBlend", (int) UnityEngine.Rendering.BlendMode.Zero);
            childRenderer.material.SetInt("_ZWrite", 1);
            childRenderer.material.DisableKeyword("_ALPHATEST_ON");
            childRenderer.material.DisableKeyword("_ALPHABLEND_ON");
            childRenderer.material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
            // -1 makes the material use its shader's own render queue again.
            childRenderer.material.renderQueue = -1;
        }
    }
}
