/*
 * Captures single still frames from a hidden child camera into a RawImage. Setup activates this
 * object, creates the child once by cloning this object and removing the clone's copies of this
 * component and its filter, then points the child at a 256x128 render texture and disables it.
 * CaptureCamIntoSprite renders that camera once, copies the pixels into a new Texture2D and
 * assigns it to the image, so Setup must run first. DestroyChildCam removes the clone, so the next
 * Setup builds a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraWebCamRealtimeRT : MonoBehaviour {

    RenderTexture renderTexture;
    public Camera childCam;
    RenderTexture rendertext;

    public void Setup()
    {
        gameObject.SetActive(true);

        CameraFilterPack_TV_80 dep = GetComponent<CameraFilterPack_TV_80>();
        if (!SystemInfo.supportsImageEffects)
        {
            if (dep)
                Destroy(dep);
        }
        else
        {
            if (!dep)
                dep = gameObject.AddComponent<CameraFilterPack_TV_80>();
            dep.Fade = 0.4f;
        }

        if (dep)
            Destroy(dep);


        if (childCam == null)
        {
            // The clone copies this whole object; removing its CameraWebCamRealtimeRT keeps it
            // from acting as a second capturer.
            GameObject go = Instantiate(gameObject);
            go.transform.SetParent(transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;

            CameraWebCamRealtimeRT camRT = go.GetComponent<CameraWebCamRealtimeRT>();
            if (camRT)
                Destroy(camRT);

            CameraFilterPack_TV_80 child_dep = go.GetComponent<CameraFilterPack_TV_80>();
            if (child_dep)
                Destroy(child_dep);

            childCam = go.GetComponent<Camera>();
        }

        if (rendertext == null)
            rendertext = new RenderTexture(256, 128, 16);
        childCam.targetTexture = rendertext;
        childCam.enabled = false;
    }

    public IEnumerator CaptureCamIntoSprite(RawImage targetImage)
    {
        if (childCam != null)
        {
            childCam.enabled = true;
            // ReadPixels reads from RenderTexture.active, so the texture must be active before
            // rendering and reading.
            RenderTexture.active = rendertext;
            childCam.Render();

            Texture2D t = new Texture2D(rendertext.width, rendertext.height, TextureFormat.RGB24, false);
            t.ReadPixels(new Rect(0, 0, rendertext.width, rendertext.height), 0, 0);
            t.Apply(false);
            t.filterMode = FilterMode.Trilinear;
            t.anisoLevel = 10;
            t.wrapMode = TextureWrapMode.Clamp;

            yield return null;
            RenderTexture.active = null;
            // The child camera is disabled again so it renders only on request.
            childCam.enabled = false;

            targetImage.texture = t;
        }
    }

    public RenderTexture GetRT()
    {
        return renderTexture;
    }

    public void Release()
    {
        renderTexture = null;
        gameObject.SetActive(false);
    }

    public void DestroyChildCam()
    {
        if (childCam != null)
        {
            Destroy(childCam.gameObject);
            childCam = null;
        }
    }
}
