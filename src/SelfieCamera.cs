/*
 * Runs a selfie mode. ActivateSelfie switches rendering to this camera, hides the UI camera and
 * HUD, stops the player's root animator and places the camera in front of the player. Camera-move
 * input then orbits the camera around pivotPoint within yaw and pitch limits, and the head bone
 * turns toward it. TakePhoto renders one frame into the photo sprite, restores the normal view and
 * hands the sprite to the mobile screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelfieCamera : MonoBehaviour
{
    /// <summary>
    /// Degrees per second per unit of input. A delta of 0.01 at 0.016 s per frame turns 0.01 * 1000
    /// * 0.016 = 0.16 degrees.
    /// </summary>
    private const float rotateSensitivity = 1000;
    /// <summary>
    /// Yaw limit in degrees from the player's forward direction. max_angle_Y limits the camera's
    /// elevation above or below the pivot's horizontal plane.
    /// </summary>
    const float max_angle_X = 20;
    const float max_angle_Y = 8;

    Camera cam;
    Transform head;
    public Sprite photo;
    Vector3 pivotPoint;
    Texture2D myTexture2D;

    void OnEnable()
    {
        InputEventManager.OnCameraMove += OnCameraMove;
    }

    void OnDisable()
    {
        InputEventManager.OnCameraMove -= OnCameraMove;
    }

    void OnCameraMove(float x, float y) {
        CameraRotate(x, y);
    }

    void Start()
    {
        cam = GetComponent<Camera>();
        head = null;
    }

    void Update()
    {
        if (Game.instance.loading)
            return;

        // The head bone is looked up once a player exists. Until then, rotation and activation
        // skip the head.
        if (head == null && Game.instance != null && Game.instance.player.Length > 0) {
            head = Game.instance.player[0].customizer.smc.root.GetComponent<BipedBones>().headBone;
        }
    }

    void CameraRotate(float delta, float deltaInc) {
        transform.RotateAround(pivotPoint, Vector3.up, delta * rotateSensitivity * Time.deltaTime);
        transform.RotateAround(pivotPoint, transform.right, deltaInc * rotateSensitivity * Time.deltaTime);

        // This is measured after both rotations. If a step leaves the offset more than 20 degrees
        // off the player's forward, or more than 8 degrees off the floor plane, that step is
        // undone by rotating back by the same amount.
        Vector3 projectOnFloor = Vector3.ProjectOnPlane((transform.position - pivotPoint), Vector3.up);
        if (Vector3.Angle(projectOnFloor, Game.instance.player[0].transform.forward) > max_angle_X) {
            transform.RotateAround(pivotPoint, Vector3.up, -delta * rotateSensitivity * Time.deltaTime);
        }
        if (Vector3.Angle(projectOnFloor, (transform.position - pivotPoint)) > max_angle_Y) {
            transform.RotateAround(pivotPoint, transform.right, -deltaInc * rotateSensitivity * Time.deltaTime);
        }

        if (head != null)
        {
            head.LookAt(transform, transform.up);
            // Fixed local offset applied after LookAt, the same as in ActivateSelfie; change both
            // together.
            head.Rotate(new Vector3(0, -90, 270), Space.Self);
        }
    }

    public void ActivateSelfie()
    {
        photo = null;
        Game.instance.cameras.SetCamera(gameObject.GetComponent<Camera>());
        UIController.instance.uiCamera.enabled = false;
        UIController.instance.uiGame.EnableHUD(false);

        Vector3 tmp = Game.instance.player[0].gameObject.transform.position;

        pivotPoint = tmp;
        // The pivot sits 1.25 units above the player's position and the camera 0.325 units along
        // the player's forward. The camera therefore starts facing the player with zero yaw and
        // pitch offset.
        pivotPoint.y += 1.25f;
        transform.position = pivotPoint + Game.instance.player[0].gameObject.transform.forward * 0.325f;
        transform.LookAt(pivotPoint);
        Game.instance.player[0].root_animator_player.enabled = false;

        if (head != null)
        {
            // Once the camera is placed, orbiting centres on the head bone instead of the
            // fixed-height point.
            pivotPoint = head.position;
            head.LookAt(transform, transform.up);
            head.Rotate(new Vector3(0,-90,270), Space.Self);
        }
    }

    public void DeactivateSelfie()
    {
        UIController.instance.uiCamera.enabled = true;
        UIController.instance.uiGame.EnableHUD(true);
        Game.instance.cameras.SetMainCamera();
        Game.instance.player[0].root_animator_player.enabled = true;
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.CierraSelfie);
    }

    IEnumerator cTakeSelfie()
    {
        myTexture2D = new Texture2D(320, 200, TextureFormat.RGB24, true);
        myTexture2D.filterMode = FilterMode.Trilinear;
        RenderTexture rt = new RenderTexture(320, 200, 24);
        yield return new WaitForEndOfFrame();
        Debug.Log("WAITED");

        // Renders this camera once into the 320x200 target and then reads it back. Clearing
        // targetTexture and RenderTexture.active afterwards sends rendering and reads back to the
        // screen.
        cam.targetTexture = rt;
        cam.Render();
        yield return null;

        RenderTexture.active = rt;
        myTexture2D.ReadPixels(new Rect(0, 0, 320, 200), 0, 0);
        myTexture2D.Apply();
        Debug.Log("2d Applied");
        cam.targetTexture = null;
        RenderTexture.active = null;
        DestroyImmediate(rt);

        if (myTexture2D != null) {
            photo = Sprite.Create(myTexture2D, new Rect(0, 0, myTexture2D.width, myTexture2D.height), new Vector2(0.5F, 0.5F));
            Debug.Log("MY TEXTURE 2D NOT NULL");

        }
        else {
            Debug.Log("MY TEXTURE 2D IS NULL");
        }

        DeactivateSelfie();
        UIMobileDevice mobilescreen = (UIMobileDevice)UIController.instance.GetScreen(UIController.EPopup.Mobile);
        mobilescreen.PrepareNewMessage(LocaleManager.getLiteral("_comment_selfie"), photo, true);

        yield return null;
    }

    public void TakePhoto()
    {
        StartCoroutine(cTakeSelfie());
    }

    public bool IsActive() {
        return gameObject.activeSelf;
    }
}
