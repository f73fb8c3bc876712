/*
 * Drives an orbit camera around a movable target transform, placing the camera each LateUpdate at
 * target + Euler(y, x, 0) * (0, 0, -currentDistance) from the shared yaw x, pitch y and distance.
 * Touch input changes that state: a one-finger swipe pans the target on the ground plane, a
 * two-finger twist changes yaw or a vertical two-finger drag changes pitch, and a pinch changes
 * distance. MoveTowardsNewCenter computes a destination pose in a coroutine and sets autoMoving,
 * after which LateUpdate interpolates toward it instead of reading input; a request made while
 * inactive is stored and replayed in OnEnable. A single tap, delivered through
 * InputEventManager.OnAction, raycasts into the scene and queues a walk order for the first
 * player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraMove : MonoBehaviour
{
    public enum Zoom{ MAXIM, MINIM, MIG}

    public Transform target;
    public float moveSensitivity = 20.0f;
	public float scrollSensitivity = 2.0f;
    
	public float xSpeedRotationSensitivity = 120.0f;
    public float ySpeedRotationSensitivity = 120.0f;
    public float yMinLimitRotation = -20f;
    public float yMaxLimitRotation = 80f;
	
	public float xMinLimitRotation;
	public float xMaxLimitRotation= 360;

    /// <summary>
    /// Orbit radius, kept inside [distanceMin, distanceMax] by pinch zoom and recomputed from a
    /// zoom percent by cMoveTowardsNewCenter.
    /// </summary>
    public float currentDistance = 6.0f;
    public float distanceMin = 4.0f;
    public float distanceMax = 8.0f;

    public bool canScroll = true;

    /// <summary>
    /// center and moveRadius bound the target in Sphere mode; xMin, xMax, zMin and zMax bound it in
    /// Box mode (see Clamp).
    /// </summary>
    public Vector3 center = Vector3.zero;
	public float moveRadius = 10;
	public LimitMode limitMode;
	
    public float xMax, xMin, zMax, zMin;
    /// <summary>
    /// When isStartingValues is set, Start uses these as yaw and pitch instead of the transform's
    /// angles.
    /// </summary>
    public float startingX = -1, startingY = -1;
    public bool isStartingValues = false;
    public enum LimitMode{ Sphere, Box }

    GameObject WalkClickVFX;

    MousePick mousePick;
    MousePickerOutline mousePickerOutline;
	UIBoxCursorPad cursorPad;
	
    /// <summary>
    /// Yaw (x) and pitch (y) in degrees, accumulated by input and clamped before each rebuild of
    /// the rotation.
    /// </summary>
    private float x = 0.0f;
    private float y = 0.0f;
	
	float autoMoveSpeed = 1;
	
	Camera cam;

    bool canMoveCamera = true, canMovePlayer = true, canRotate = true;

    bool hasGame, hasUI;

    /// <summary>
    /// Variables to detect touch zoom.
    /// </summary>
    private Vector3 lasTouchPos;
    private float initialZoomScroll;
    /// <summary>
    /// Sum of swipe deltas since the last single touch began; OnAction treats a touch as a tap only
    /// while this is below 20.
    /// </summary>
    private float totaldistancemove;
    
    /// <summary>
    /// The finger positions when a two-finger gesture starts, and rotation_type: -1 for a new
    /// gesture, 1 once the twist has passed 10 degrees, which keeps that gesture in yaw mode.
    /// </summary>
    Touch initialTouch0, initialTouch1;
    bool secondTouchBegan = false;
    int rotation_type;

    /// <summary>
    /// Set in Awake, so it refers to the last CameraMove to wake.
    /// </summary>
    public static CameraMove instance;

    void Awake()
    {
        mousePick = GetComponent<MousePick>();
        mousePickerOutline = GetComponent<MousePickerOutline>();
		cursorPad = UIBoxCursorPad.instance;
		instance = this;
    }

    private void OnEnable()
    {
        // Replays a move requested while inactive, using the stored center, angle, orientation
        // flag and zoom with speed 0.7.
        if (pendingMove)
        {
            pendingMove = false;
            StartCoroutine(cMoveTowardsNewCenter(futureCenter,futureAngleY,sameOrientation,futureZoom,0.7f));
        }
		InputEventManager.OnAction += OnAction;
        CanMoveAndClick(true);
    }

    void OnDisable()
    {
        // Stops any cMoveTowardsNewCenter still waiting or running.
        StopAllCoroutines();
		InputEventManager.OnAction -= OnAction;
        CanMoveAndClick(false);
    }
    void OnAction()
    {
		// Only a single finger in its first frame counts, and only if it has not dragged 20 or
		// more pixels in total.
		bool touch = Input.touches.Length==1 &&  Input.touches[0].phase==TouchPhase.Began && totaldistancemove < 20;
		if (!touch) return;
        Game game = FindObjectOfType<Game>();
        if (game != null && game.DebugVisible) return;
        if (Game.instance.cameras != null)
        {
            Ray ray = Game.instance.cameras.mainCamera.ScreenPointToRay(cursorPad.ScreenPosition());
            PointerEventData pe = new PointerEventData(null);
            pe.position = new Vector2(cursorPad.ScreenPosition().x, cursorPad.ScreenPosition().y);
            List<RaycastResult> results = new List<RaycastResult>();
            // UI is tested first: any UI hit blocks the world click, and with a gamepad the
            // topmost UI hit is clicked instead.
            EventSystem.current.RaycastAll(pe, results);
            if (results.Count > 0)
            {
                if(InputEventManager.IsGamePadControlled)
                    Utils.ItemClick(results[0].gameObject);
            }
            else
            {
                RaycastHit hit;
				if (Physics.Raycast(ray, out hit, float.MaxValue))
				{
					TFloor floor = hit.collider.gameObject.GetComponent<TFloor>();
					UnityEngine.AI.NavMeshHit myNavHit;
					// The hit must be on an object with a TFloor component, player movement must
					// be allowed, and a NavMesh point must lie within 0.1 units of the hit (area
					// mask -1 means all areas).
					if (floor != null) if (canMovePlayer) if (UnityEngine.AI.NavMesh.SamplePosition(hit.point, out myNavHit, 0.1f, -1))
					{
						// The walk order uses the NavMesh-snapped position, not the raw hit point.
						Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_WalkTo, Game.instance.player[0], floor, myNavHit.position));
						FXPool.instance.SpawnMouseClickEffect(myNavHit.position);
					}
				}
            }
		}
    }

    void Start()
    {
        cam = GetComponent<Camera>();
        if(cam != null)
            cam.nearClipPlane = 0.03f;

        // Without an assigned target a fresh one is created at the world origin.
        autoMoving = false;
        if(!target)
        {
            GameObject go = new GameObject("CameraMoveTarget");
            target = go.transform;
            target.SetParent(null);
			target.position = Vector3.zero;
			target.rotation = Quaternion.identity;
			target.localScale = Vector3.zero;
        }
        // Euler y becomes the yaw x and Euler x becomes the pitch y, so the first orbit frame
        // matches the current view.
        Vector3 angle = transform.eulerAngles;
        x = angle.y;
        y = angle.x;

        if (isStartingValues)
        {
            x = startingX;
            y = startingY;
        }
        // Cached once here, so a Game or UIController created later is not noticed.
        hasGame = Game.instance != null;
        hasUI = UIController.instance != null;
    }

    /// <summary>
    /// If the target is out of the radius, take it into the radius
    /// </summary>
    Vector3 Clamp(Vector3 newTarget)
    {
        // Sphere example: center (0,0,0), radius 10, newTarget (20,0,5) is pulled back along the
        // same direction to length 10; Box mode leaves y untouched.
        if (limitMode == LimitMode.Sphere)
        {
            Vector3 dif = newTarget - center;
            if (dif.magnitude > moveRadius)
            {
                newTarget = center + dif.normalized * moveRadius;
            }
        }
        else if(limitMode == LimitMode.Box)
        {
            newTarget.x = Mathf.Clamp(newTarget.x, xMin, xMax);
            newTarget.z = Mathf.Clamp(newTarget.z, zMin, zMax);
        }
        return newTarget;
    }

    //Follows the player.
    void FollowPlayerStep()
    {
        // Aims at a point 2 units ahead of the player's bones along the camera's flattened
        // forward, then starts an auto move with y set to 0, yaw unchanged and zoom -1, which
        // leaves the distance as it is; without a Game the point is the origin.
        if(cam.enabled && gameObject.activeSelf)
        {
            Vector3 targetFollow = Vector3.zero;
            if(hasGame)
            {
                targetFollow = Game.instance.player[0].GetBipedbones().transform.position;
                Vector3 dir = transform.forward;
                dir.y = 0;
                targetFollow = targetFollow + dir * 2;
                targetFollow = Clamp(targetFollow);
            }
            MoveTowardsNewCenter(new Vector3(targetFollow.x, 0, targetFollow.z), 0, true, -1.0f, 3.0f);
        }
    }

    bool DetectSpaceInput()
    {
        if (Loader.ActualScene == Loader.Escenario.cine)
            return false;

        return false;
    }

    /// <summary>
    /// Unlike CanMoveCamera, also enables or disables the picking components.
    /// </summary>
    public void CanMoveAndClick(bool active)
    {
        canMovePlayer = active;
        canMoveCamera = active;
        canRotate = active;
        canScroll = active;

        if (mousePick)
        {
            mousePick.enabled = active;
            mousePickerOutline.enabled = active;
        }
    }
    public bool getmousePick()
    {
        // Returns true when the MousePick component exists, through UnityEngine.Object's bool
        // conversion.
        return mousePick;
    }

    public void CanMoveCamera(bool active)
    {
        canMovePlayer = active;
        canMoveCamera = active;
        canRotate = active;
        canScroll = active;
    }

    bool CanDetectInput()
    {
        if(EventSystem.current == null)
        {
            return false;
        }

        // False when there is no EventSystem or the pointer is over UI, so pans and zooms begun on
        // UI are ignored.
        return !EventSystem.current.IsPointerOverGameObject();
    }
    /// <summary>
    /// Gives the counterclockwise angle of pos1→pos2 from +x in [0, 360): Vector2.Angle is
    /// unsigned, and cross.z equals -from.y, so a downward direction is flipped; from (0,-1) gives
    /// 90 then 270.
    /// </summary>
    float Angle(Vector2 pos1, Vector2 pos2)
    {
        Vector2 from = pos2 - pos1;
        Vector2 to = new Vector2(1, 0);

        float result = Vector2.Angle(from, to);
        Vector3 cross = Vector3.Cross(from, to);

        if (cross.z > 0)
        {
            result = 360f - result;
        }

        return result;
    }
    void LateUpdate()
    {
        // Input and camera updates are skipped while loading or while a UI screen is open, except
        // when the active popup is a UIMobileDevice.
        if (hasGame && !Game.instance.loaded) return;
        if ((hasGame && Game.instance.loading) || hasUI && (UIController.instance.IsThereScreenVisible() && !(UIController.instance.activePopup is UIMobileDevice))) return;
        
        if (!target)
            return;

        if (!autoMoving)
        {
			
			if(Input.touches.Length == 1 && Input.touches[0].phase == TouchPhase.Began){
				lasTouchPos = Input.touches[0].position;
				totaldistancemove = 0;
			}
			
			// secondTouchBegan is cleared only when every finger lifts, so lifting one finger of a
			// pinch does not start a pan.
			bool isSwipe = !secondTouchBegan && (Input.touches.Length == 1 && Input.touches[0].phase == TouchPhase.Moved);
			bool isTwoTouch = Input.touches.Length == 2;
            
			if(isTwoTouch){
				secondTouchBegan = true;
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    rotation_type = -1;
                }
			}else if(Input.touches.Length == 0){
				secondTouchBegan = false;
			}
			
            if (isSwipe && canMoveCamera)
            {
				
				Vector3 pos = Vector3.zero;
                if (CanDetectInput())
                {
					// Horizontal screen motion maps to world x and vertical to z; multiplying by
					// -0.3 moves the target opposite the drag, e.g. 10 px right gives pos.x = -3.
					pos.x = Input.touches[0].position.x - lasTouchPos.x;
					pos.y = Input.touches[0].position.y - lasTouchPos.y;
					pos.z = pos.y;
					pos.y = 0;
					totaldistancemove += pos.magnitude;
					pos = -pos*0.3f;
                    UIController.instance.uiGame.ShowIconTutorialMobile();
                }
				// Updated even over UI, where pos stays zero, so no jump occurs when the finger
				// leaves the UI.
				lasTouchPos = Input.touches[0].position;
				
				pos *= (float)GameSettings.i_camera;
				
				// Flattening forward and right keeps the pan on the ground plane at any pitch.
				Vector3 dir = transform.forward;
				dir.y = 0;
				Vector3 right = transform.right;
				right.y = 0;
				
				dir = dir.normalized;
				right = right.normalized;
				
                Vector3 newCenter = target.position;
				newCenter += dir * pos.z * Time.deltaTime + right * pos.x * Time.deltaTime;
				target.position = newCenter;

                
                if (hasGame)
                    Game.instance.GetEngine().tutorial.CompleteObjective(TutorialState.EObjective.DesplazaCamara);

               target.position = Clamp(target.position);
            }
            else if (isTwoTouch && canRotate)
            {
                float _rotationX = 0;
                float _rotationY = 0;

                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // The first frame of a two-finger gesture only records the start positions.
                if (touchZero.phase == TouchPhase.Began || touchOne.phase == TouchPhase.Began)
                {
                    initialTouch0 = touchZero;
                    initialTouch1 = touchOne;
                }
                else if (touchZero.phase == TouchPhase.Moved || touchOne.phase == TouchPhase.Moved)
                {


                    // The previous positions are rebuilt by subtracting deltaPosition, so
                    // diffAngle is the signed twist of the line between the fingers in this frame.
                    float finalAngle = Angle(touchZero.position, touchOne.position);
                    float deltaAngle = Angle(touchZero.position - touchZero.deltaPosition, touchOne.position - touchOne.deltaPosition);
                    float diffAngle = Mathf.DeltaAngle(deltaAngle, finalAngle);

                    // Example: the line starts at 0 degrees and is now 12, so the gesture switches
                    // to yaw; under 10 degrees, finger 0's vertical motion drives pitch instead.
                    float diffAngleFromStart = Mathf.Abs(Mathf.DeltaAngle(Angle(initialTouch0.position, initialTouch1.position), finalAngle));

                    if (diffAngleFromStart >= 10.0f || rotation_type == 1)
                    {
                        _rotationX = diffAngle * 0.05f;
                        rotation_type = 1;
                    }
                    else
                    {
                        _rotationY = -touchZero.deltaPosition.y * 0.05f * 0.1f;
                    }

                }
                UIController.instance.uiGame.ShowIconTutorialMobile();

                // Scaled by frame time and sensitivity so the rate does not depend on frame rate.
                _rotationX = _rotationX * Time.deltaTime * xSpeedRotationSensitivity;
                _rotationY = _rotationY * Time.deltaTime * ySpeedRotationSensitivity;

                x += _rotationX;
                y += _rotationY;

				if(GameCursor.instance != null)
					GameCursor.instance.SetCursor(GameCursor.CursorType.ROTATE, false);
                if (_rotationX != 0 || _rotationY != 0)
                {
                    if(hasGame)
                        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.RotaCamara);
                 }

            }

			

            // In these scenes the target is set to the player's x and z (a Lerp with t = 1 returns
            // the player's value) plus 2 units along the flattened forward, then clamped.
            if(Loader.ActualScene == Loader.Escenario.Photocall_Cine || Loader.ActualScene == Loader.Escenario.Photocall_Present)
            {
                Vector3 newCenter = target.position;
                newCenter.x = Mathf.Lerp(newCenter.x, Game.instance.player[0].transform.position.x, 1);
                newCenter.z = Mathf.Lerp(newCenter.z, Game.instance.player[0].transform.position.z, 1);

                Vector3 dir = transform.forward;
                dir.y= 0;
                newCenter = newCenter + dir.normalized * 2;

                target.position = newCenter;
                target.position = Clamp(target.position);
            }

            if (canScroll && CanDetectInput())
            {
				float currentZoom = 0;
				// Pinch speed is the change in finger spread per second; e.g. 200 to 210 px over
				// 0.02 s is 500 px/s, giving currentZoom 0.075, so the camera moves 0.075 closer.
				if(Input.touches.Length == 2 && Time.timeScale > 0.001f) {
					if (Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began) {
						Vector2 firstTouchPos = new Vector2(Input.touches[0].position.x, Input.touches[0].position.y);
						Vector2 secondTouchPos = new Vector2(Input.touches[1].position.x, Input.touches[1].position.y);
						initialZoomScroll = Vector2.Distance(firstTouchPos, secondTouchPos);
					} else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved) {
						Vector2 firstTouchPos = new Vector2(Input.touches[0].position.x, Input.touches[0].position.y);
						Vector2 secondTouchPos = new Vector2(Input.touches[1].position.x, Input.touches[1].position.y);

						float final_dist = Vector2.Distance(firstTouchPos, secondTouchPos);

						float relativeSpeed = Time.deltaTime == 0 ? 0 : (final_dist - initialZoomScroll) / Time.deltaTime;
						// Updated every frame, so relativeSpeed measures this frame's change
						// rather than the change since the pinch began.
						initialZoomScroll = final_dist;

						if(hasGame && relativeSpeed > 0)
						{
							Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.HazZoom);
						}
						
						currentZoom = relativeSpeed * 0.00015f;
					}
				}
				UIController.instance.uiGame.ShowIconTutorialMobile();
                currentDistance = Mathf.Clamp(currentDistance - currentZoom, distanceMin, distanceMax);
            }
			
            if (DetectSpaceInput())
            {
				return;
            }

            // Yaw is wrapped into [0, 360) before clamping, so the default 0..360 limits allow a
            // full turn; pitch stays within -20..80 by default.
            x = NormalizeAngle(x);
            x = ClampAngle(x, xMinLimitRotation, xMaxLimitRotation);
            y = ClampAngle(y, yMinLimitRotation, yMaxLimitRotation);

            // Example: yaw 0, pitch 0, distance 6 and target at the origin put the camera at (0,
            // 0, -6) looking at the origin.
            Quaternion rotation = Quaternion.Euler(y, x, 0);
            Vector3 negDistance = new Vector3(0.0f, 0.0f, -currentDistance);
            Vector3 position = rotation * negDistance + target.position;

            transform.position = position;


            if (Loader.ActualScene == Loader.Escenario.Photocall_Cine || Loader.ActualScene == Loader.Escenario.Photocall_Present)
            {
                // When the player reaches xMax, the camera turns smoothly to look at a ground
                // point 2 units ahead of the player instead of using the orbit rotation.
                if (Game.instance.player[0].transform.position.x >= xMax)
                {
                    Vector3 direction = transform.forward;
                    direction.y = 0;

                    Vector3 lookPos = Game.instance.player[0].transform.position + direction * 2;
                    lookPos.x = Mathf.Clamp(lookPos.x, xMin, float.MaxValue);
                    lookPos.y = 0;

                    Vector3 dir = lookPos - transform.position;
                    Quaternion rot = Quaternion.LookRotation(dir.normalized);
                    transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * 5);
                }
                else
                    transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 20);
            }
            else
                transform.rotation = rotation;
        }
        else
        {
            // At the end the pose is snapped to the destination, the target moves to the new
            // center and yaw is re-read from the final rotation, so manual control resumes from
            // there.
            if (lerpAuto >= 1)
            {
                autoMoving = false;
                target.position = futureCenter;
                transform.position = newAutoMovePosition;
                transform.rotation = newAutoMoveRotation;
                lerpAuto = 0;
                x = NormalizeAngle(transform.eulerAngles.y);
                UIController.instance.uiGame.ShowIconTutorialMobile();
            }
            else
            {
                // Vector3.Slerp interpolates direction and length about the world origin, so the
                // path arcs rather than running straight.
                transform.rotation = Quaternion.Slerp(startingAutoMoveRotation, newAutoMoveRotation, lerpAuto);
                transform.position = Vector3.Slerp(startingAutoMovePosition, newAutoMovePosition, lerpAuto);
                // Progress advances autoMoveSpeed per second: speed 0.7 takes about 1.43 s and
                // speed 3 about 0.33 s.
                lerpAuto += Time.deltaTime * autoMoveSpeed;
            }
        }
    }
    /// <summary>
    /// Example: -30 becomes 330 and 725 becomes 5.
    /// </summary>
    float NormalizeAngle(float angle) {
        angle %= 360;
        if (angle < 0) angle += 360;
        return angle;
    }
    /// <summary>
    /// Shifts by 360 at most once, and only for values beyond ±360, before clamping.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }

    #region move_camera

    bool autoMoving = false;
    bool sameOrientation = false;

    /// <summary>
    /// Set when a move is requested while the object is inactive; the future* fields then hold that
    /// request until OnEnable.
    /// </summary>
    bool pendingMove = false;
    Vector3 futureCenter;
    float futureAngleY;
    float futureZoom;

    float lerpAuto = 0;

    Vector3 startingAutoMovePosition;
    Quaternion startingAutoMoveRotation;

    Vector3 newAutoMovePosition;
    Quaternion newAutoMoveRotation;

    /// <summary>
    /// Waits for loading to end, and until the main camera is active or this camera is enabled,
    /// before reading the current pose.
    /// </summary>
    IEnumerator cMoveTowardsNewCenter(Vector3 _futureCenter, float _angleY = 0, bool _sameOrientation = false, float _zoom_percent = 0, float _speed = 0.7f)
    {
        while (hasGame && Game.instance.loading)
            yield return null;

        while (hasGame && Game.instance.cameras.GetActiveCamera() != Game.instance.cameras.mainCamera && !cam.enabled)
            yield return null;

        _futureCenter.y = 0;
        sameOrientation = _sameOrientation;
        futureCenter = _futureCenter;
        futureAngleY = NormalizeAngle(_angleY);
        futureZoom = _zoom_percent;
		autoMoveSpeed = _speed;
        // A zoom percent of 0 gives distanceMax, 1 gives distanceMin and 0.5 with limits 4 and 8
        // gives 6; a negative value keeps the current distance.
        if (futureZoom >= -0.000001f)
            currentDistance = Mathf.Lerp(distanceMin, distanceMax, 1.0f - _zoom_percent);

        // The current pitch is kept; yaw is either the current yaw or the requested angle.
        newAutoMoveRotation = Quaternion.Euler(y, sameOrientation ? x : futureAngleY, 0);
        Vector3 negDistance = new Vector3(0.0f, 0.0f, -currentDistance);
        newAutoMovePosition = newAutoMoveRotation * negDistance + futureCenter;
        startingAutoMovePosition = transform.position;
        startingAutoMoveRotation = transform.rotation;

        lerpAuto = 0;
        // From here LateUpdate runs the interpolation branch and ignores touch input until
        // lerpAuto reaches 1.
        autoMoving = true;
    }

    public void MoveTowardsNewCenter(Vector3 _pos, float _angle, bool _sameRotation = false, float _zoom_percent = 0, float _speed = 0.7f)
    {
        pendingMove = false;
        // Tests activeSelf, so the object's own active flag chooses between starting now and
        // storing the request.
        if (gameObject.activeSelf)
            StartCoroutine(cMoveTowardsNewCenter(_pos, _angle, _sameRotation, _zoom_percent, _speed));
        else
        {
            futureCenter = _pos;
            futureAngleY = _angle;
            futureZoom = _zoom_percent;
            autoMoveSpeed = _speed;
            sameOrientation = _sameRotation;
            pendingMove = true;
        }
    }
    #endregion
}
