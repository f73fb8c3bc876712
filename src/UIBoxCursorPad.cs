/*
 * Drives a singleton on-screen cursor for gamepad play, storing its position as equal anchorMin
 * and anchorMax values in 0 to 1 screen space. Awake replaces any earlier instance, and OnEnable
 * and OnDisable attach it to the InputEventManager events. Gamepad moves shift the anchors with a
 * short speed ramp and report a camera scroll offset when pushed against an edge. ScreenPosition
 * converts the anchors to pixels under gamepad control and otherwise returns the mouse position.
 */
using UnityEngine;
using UnityEngine.UI;

using DAO;

public class UIBoxCursorPad : MonoBehaviour
{

    public static UIBoxCursorPad instance;
    /// <summary>
    /// Scales gamepad displacement per second.
    /// </summary>
    public static float vel = 50;

    RectTransform RT;
    public Image imageCursor;

    //Valores que indican cuando la cámara puede seguir adelante
    const float camPercentLimits = 0.0f;

    void Awake()
    {
        // The newest instance wins: any earlier one has its GameObject destroyed immediately.
        if (instance)
        {
            Object.DestroyImmediate(instance.gameObject);
            Debug.Log("<color=orange>CursorPAD " + instance.GetInstanceID() + " destruido</color>");
        }
        Debug.Log("<color=orange>CursorPAD " + GetInstanceID() + " creado</color>");

        RT = GetComponent<RectTransform>();
        instance = this;

        // Under mouse control the cursor image stays hidden.
        if (!InputEventManager.IsGamePadControlled)
            imageCursor.enabled = false;
    }

    void OnEnable()
    {
        InputEventManager.OnMouseMove += OnMouseMove;
        InputEventManager.OnGamepadMove += OnGamepadMove;
        InputEventManager.OnMouseIsStop += OnMouseIsStop;
    }

    void OnDisable()
    {
        InputEventManager.OnMouseMove -= OnMouseMove;
        InputEventManager.OnGamepadMove -= OnGamepadMove;
        InputEventManager.OnMouseIsStop -= OnMouseIsStop;
    }

    public void SetCursor(Sprite sprite)
    {
        imageCursor.overrideSprite = sprite;
    }

    /// <summary>
    /// Under gamepad control, both the image and the component follow the value, so a false value
    /// also unsubscribes from input through OnDisable. Under mouse control the component stays
    /// enabled and the image stays hidden. ShowCursorNoPad does the same thing.
    /// </summary>
    public void ShowCursor(bool value)
    {
        if (!!this)
        {
            if (InputEventManager.IsGamePadControlled)
                imageCursor.enabled = this.enabled = value;
            else
            {
                enabled = true;
                imageCursor.enabled = false;

            }
        }
    }
    public void ShowCursorNoPad(bool value)
    {
        if (!!this)
        {
            if (InputEventManager.IsGamePadControlled)
                imageCursor.enabled = this.enabled = value;
            else
            {
                enabled = true;
                imageCursor.enabled = false;

            }
        }
    }
    void OnMouseMove()
    {

    }

    //Variables para mayores velocidades si se machaca con mando
    float acumX, acumY;
    float acumSpeed;
    Vector2 s = new Vector2();
    /// <summary>
    /// acumSpeed adds up time while the stick is moved. During the first 0.25 seconds the input is
    /// scaled by acumSpeed times 4; for example, after 0.1 seconds the input is scaled by 0.4.
    /// OnMouseIsStop resets the ramp.
    /// </summary>
    void OnGamepadMove(float x, float y)
    {
        acumX = x;
        acumY = y;

        acumSpeed += Time.deltaTime;
        if (acumSpeed < 0.25f)
        {
            acumX *= acumSpeed * 4;
            acumY *= acumSpeed * 4;

        }

        // Dividing by the screen size turns the input into anchor units, which are then scaled by
        // frame time and vel.
        Vector2 desp = new Vector2(acumX / Screen.width, acumY / Screen.height) * Time.deltaTime * vel;

        // Both anchors are set to one clamped point, so the cursor cannot leave the screen.
        RT.anchorMin = RT.anchorMax = new Vector2(Mathf.Clamp(RT.anchorMin.x + desp.x, 0, 1), Mathf.Clamp(RT.anchorMax.y + desp.y, 0, 1));

        //Camara usa estos valores para desplazar en mando. Si esta en los límites no se puede mover
        float moveX = 0, moveY = 0;
        // With the limit at zero, the camera offset is non-zero only when the cursor is pinned at
        // an edge and the input pushes outward.
        if (RT.anchorMin.x <= camPercentLimits && acumX < 0) moveX = acumX;
        if (RT.anchorMin.y <= camPercentLimits && acumY < 0) moveY = acumY;
        if (RT.anchorMin.x >= 1.0f - camPercentLimits && acumX > 0) moveX = acumX;
        if (RT.anchorMin.y >= 1.0f - camPercentLimits && acumY > 0) moveY = acumY;
        InputEventManager.SetCameraMoveOffset(moveX, moveY);
    }
    void OnMouseIsStop()
    {
        acumSpeed = 0;
    }
    public void ResetPosition()
    {
        RT.anchorMin = RT.anchorMax = new Vector2(0.5f, 0.5f);
    }

    /// <summary>
    /// Anchor fractions times the screen size give pixels. For example, an x of 0.5 on a 1920-wide
    /// screen gives 960.
    /// </summary>
    public Vector3 ScreenPosition()
    {
        if (InputEventManager.IsGamePadControlled)
            return new Vector3(RT.anchorMin.x * Screen.width, RT.anchorMax.y * Screen.height);
        return Input.mousePosition;
    }
    /// <summary>
    /// Expects a normalized position; values outside 0 to 1 are clamped.
    /// </summary>
    public void SetScreenPosition(Vector2 position)
    {
        RT.anchorMin = RT.anchorMax = new Vector2(Mathf.Clamp(position.x, 0, 1), Mathf.Clamp(position.y, 0, 1));
    }
}
