/*
 * Shows an emoticon sprite in a bubble above a character's head and picks which one from that
 * character's state each frame. Two channels feed it: a one-shot bubble set through SetOnce, which
 * takes priority while id_once is set, and a recurring bubble that Update selects through
 * SetConstantOnStep and that ConstantStep times. Show and Hide only fire the animator's "in" and
 * "out" triggers and set animating; until CompleteIn or CompleteHide runs, both step methods and
 * SetConstantOnStep do nothing. CompleteHide also runs the callback passed to Hide, which is how a
 * hide is chained into the next Show. LateUpdate places the bubble above the head bone and turns
 * it to face the active camera.
 */
using UnityEngine;
using YoutuberAction = YoutuberController.YoutuberAction;

public class UIBubble : MonoBehaviour
{
	public SpriteRenderer bubbleRenderer;
	public SpriteRenderer spriteEmoticono;
	public Sprite[] sprites;
	public Animator animatorBase;
	Animator animatorChild;

	public PlayerCustomizer pc;
	public PlayerStateManager manager;

	/// <summary>
	/// Time the recurring bubble waits before showing; currentTimeIntervalConstant below is the
	/// live countdown for it.
	/// </summary>
	float timeIntervalConstant;
	float currentTimeIntervalConstant;

	float currentLifetimeConstant;
	float currentLifetimeOnce;
	/// <summary>
	/// -1 in either id means that channel has no bubble; other values are indices into sprites.
	/// </summary>
	int id_constant = -1;
	int id_once = -1;

	/// <summary>
	/// Set by each Hide call and run by CompleteHide once the out animation reports completion.
	/// </summary>
	OnComplete callback;

	/// <summary>
	/// Lifetime that ConstantStep restores each time it re-shows the recurring bubble.
	/// </summary>
	float lifetimeConstant = -1f;

	/// <summary>
	/// Each value is an index into sprites, so that array needs at least 23 entries for the highest
	/// index to be valid.
	/// </summary>
	public const int SPRITE_ENERGY_ZERO = 10;
	public const int SPRITE_ENERGY_LOW = 9;
	public const int SPRITE_SLEEPING = 11;
	public const int SPRITE_YAWN = 12;
	public const int SPRITE_COURSE = 1;
	public const int SPRITE_VIDEO_PREPROD_POSTPROD = 13;
	public const int SPRITE_HAPPY = 2;
	public const int SPRITE_HUNGRY = 14;
	public const int SPRITE_SAD = 8;
	public const int SPRITE_BOOSTED = 0;
	public const int SPRITE_FURIOUS = 15;
	public const int SPRITE_WHISTLE = 16;
	public const int SPRITE_SHAME = 17;
	public const int SPRITE_VIDEO_WORKING = 18;
	public const int SPRITE_VIDEO_FINISH = 19;
	public const int SPRITE_HEART = 20;
	public const int SPRITE_FLIRT = 21;
	public const int SPRITE_HEART_BREAK = 22;

	bool animating = false;

	BipedBones biped;

	public void SetRenderers(bool value)
	{
		if (bubbleRenderer.enabled != value) {
			bubbleRenderer.enabled = value;
		}

		if (spriteEmoticono.enabled != value) {
			spriteEmoticono.enabled = value;
		}
	}

	private void Start()
	{
		// Assumes the first child of animatorBase holds an Animator; Update pauses both animators
		// together.
		animatorChild = animatorBase.transform.GetChild(0).GetComponent<Animator>();
	}

	/// <summary>
	/// Counts down the one-shot lifetime. When it runs out, id_once is cleared only inside the hide
	/// callback, so Update keeps calling this method, which returns early while animating, until
	/// the out animation completes. Only after that does control return to ConstantStep.
	/// </summary>
	void OnceStep()
	{
		if (animating) {
			return;
		}

		currentLifetimeOnce -= Time.deltaTime;
		if (currentLifetimeOnce < 0) {
			currentLifetimeOnce = -1;

			Hide(delegate() {
				id_once = -1;
			});
		}
	}

	/// <summary>
	/// Handles four cases in order: no recurring id, this id already showing, another sprite
	/// showing, or nothing showing.
	/// </summary>
	void ConstantStep()
	{
		if (animating) {
			return;
		}

		// No recurring bubble wanted, so anything still visible is taken down.
		if (id_constant == -1) {
			if (IsVisible()) {
				Hide();
			}
			return;
		}

		// The wanted sprite is already up, so only its lifetime runs down; on expiry id_constant
		// is cleared and the interval countdown is reloaded.
		if (IsVisible(id_constant)) {
			currentLifetimeConstant -= Time.deltaTime;
			if (currentLifetimeConstant < 0) {
				currentTimeIntervalConstant = timeIntervalConstant;
				currentLifetimeConstant = -1;

				id_constant = -1;
				Hide();
			}

		} else if (IsVisible()) {

			// Another sprite is up, so it is hidden first. The lambda reads id_constant when
			// CompleteHide runs, not when Hide is called, so it shows whatever id is current at
			// that time.
			Hide(delegate() {
				currentLifetimeConstant = lifetimeConstant;
				Show(id_constant);
			});

		} else if (!animating) {
			// Nothing is showing. A fresh id from SetConstantOnStep starts this countdown at 0, so
			// the first Show happens on the next ConstantStep.
			currentTimeIntervalConstant -= Time.deltaTime;
			if (currentTimeIntervalConstant < 0) {
				currentLifetimeConstant = lifetimeConstant;
				Show(id_constant);
			}
		}
	}

	/// <summary>
	/// Ignored when the id is already set. Update therefore calls it every frame without resetting
	/// timers, and only the first Random.Range lifetime takes effect. It is also ignored while an
	/// animation is running.
	/// </summary>
	public void SetConstantOnStep(int id, float lifetime, float interval = 0)
	{
		if (id_constant == id || animating) {
			return;
		}

		timeIntervalConstant = interval;
		currentLifetimeConstant = lifetime;
		lifetimeConstant = lifetime;
		currentTimeIntervalConstant = 0;
		id_constant = id;
	}

	/// <summary>
	/// Replaces any one-shot immediately. If a bubble is visible, it is hidden first and the new
	/// sprite is shown from the hide callback, which reads id_once at that time.
	/// </summary>
	public void SetOnce(int id, float lifetime)
	{
		id_once = id;

		if (IsVisible()) {
			currentLifetimeOnce = lifetime;

			Hide(delegate() {
				Show(id_once);
			});
		} else {
			currentLifetimeOnce = lifetime;
			Show(id_once);
		}
	}

	/// <summary>
	/// Bubble literals named by the talk state; each is an index of sprites.
	/// </summary>
	public enum ELiteral
	{
		Err = SPRITE_FURIOUS,
		love = SPRITE_HEART
	}

	public void SetOnce(ELiteral literal, float lifetime)
	{
		// The enum values are sprite indices, so the cast passes straight through to the int
		// overload.
		SetOnce((int)literal, lifetime);
	}

	/// <summary>
	/// Both triggers are reset before "in" is set, so a trigger left from an earlier call cannot
	/// fire an extra transition.
	/// </summary>
	void Show(int id)
	{
		if (id == -1) {
			return;
		}

		animatorBase.ResetTrigger("out");
		animatorBase.ResetTrigger("in");

		animating = true;

		spriteEmoticono.sprite = sprites[id];
		animatorBase.SetTrigger("in");
	}

	void Hide(OnComplete _callback = null)
	{
		animatorBase.ResetTrigger("out");
		animatorBase.ResetTrigger("in");

		animating = true;

		callback = _callback;

		animatorBase.SetTrigger("out");
	}

	/// <summary>
	/// The "bubble_in" and "bubble_visible" states on layer 0 count as visible. When an id is
	/// given, the shown sprite must also be sprites[id].
	/// </summary>
	bool IsVisible(int id = -1)
	{
		if (id == -1) {
			return animatorBase.GetCurrentAnimatorStateInfo(0).IsName("bubble_visible") || animatorBase.GetCurrentAnimatorStateInfo(0).IsName("bubble_in");
		} else {
			return (animatorBase.GetCurrentAnimatorStateInfo(0).IsName("bubble_visible") || animatorBase.GetCurrentAnimatorStateInfo(0).IsName("bubble_in")) && spriteEmoticono.sprite == sprites[id];
		}
	}

	void Update()
	{
		// Nothing runs while the game is loading or before the character has a youtuber assigned.
		if (Game.instance == null || Game.instance.loading || manager.youtuber == null) {
			return;
		}

		// A pause freezes both animators and stops all timers, because the step methods are
		// skipped.
		if (Game.instance.GetEngine().game_paused) {
			animatorBase.speed = 0;
			animatorChild.speed = 0;
			return;
		} else {
			animatorBase.speed = 1;
			animatorChild.speed = 1;
		}

		if (id_once != -1) {
			OnceStep();
		} else {
			ConstantStep();
		}

		bool has_video_finished = false;
		bool has_video_working = false;
		bool in_course = false;

		bool has_video_ready = manager.youtuber.hasRecetaReady;

		VideoMaker video = Engine.Get().GetCurrentWorkingVideo(manager.youtuber.GetID());

		if (manager.isCollaborator) {
			in_course = Engine.Get().courses.GetIsCoursePending(manager.youtuber.GetID());
		}

		// An automatic video that is not marked publish-asap and whose status blocks a new video
		// counts as in progress only while the character's order queue is active.
		has_video_working = video != null && video.data.Publish_asap == 0 && !VideoMaker.CanCreateNewVideo(video.status) && video.data.Automatic == 1;
		if (has_video_working) {
			if (manager.currentOrderQueue == null || !manager.currentOrderQueue.isActive) {
				has_video_working = false;
			}
		}

		// A finished video is an automatic, non-asap video of this youtuber in Pending status.
		has_video_finished = video != null && video.data.Id_youtuber == manager.youtuber.GetID() && video.status == VideoMaker.EState.Pending && video.data.Publish_asap == 0 && video.data.Automatic == 1;

		// The first matching branch wins. For example, inside the house with energy 10 and hunger
		// 10, a character who is neither friend nor collaborator gets SPRITE_ENERGY_LOW, and the
		// hunger branch is never reached.
		if (manager.currentStateEnum == EPlayerStates.PS_BedUse) {
			SetConstantOnStep(SPRITE_SLEEPING, 3, 0);
		} else if (manager.currentStateEnum == EPlayerStates.PS_Talk) {
		} else if (manager.currentStateEnum == EPlayerStates.PS_Flirt) {
			// The flirt and shame bubbles only appear for the first entry of Game.instance.player.
			if (manager == Game.instance.player[0]) {
				SetConstantOnStep(SPRITE_FLIRT, UnityEngine.Random.Range(2f, 4f), 3);
			}
		} else if (manager.currentStateEnum == EPlayerStates.PS_AskDate || manager.currentStateEnum == EPlayerStates.PS_AskRelation
		           || manager.currentStateEnum == EPlayerStates.PS_AskEngage || manager.currentStateEnum == EPlayerStates.PS_Gift) {
			if (manager == Game.instance.player[0]) {
				SetConstantOnStep(SPRITE_SHAME, UnityEngine.Random.Range(2f, 4f), 3);
			}
		} else if (Loader.IsInHouse() && manager.isCollaborator && manager.currentAction == global::EPlayerActions.PA_StandAngry) {
			SetConstantOnStep(SPRITE_BOOSTED, 3, 0);
		} else if (Loader.IsInHouse() && has_video_finished) {
			SetConstantOnStep(SPRITE_VIDEO_FINISH, 3, 0);
		} else if (Loader.IsInHouse() && in_course) {
			SetConstantOnStep(SPRITE_VIDEO_FINISH, 3, 0);
		} else if (Loader.IsInHouse() && has_video_working) {
			SetConstantOnStep(SPRITE_VIDEO_WORKING, 3, 0);
		} else if (manager.youtuber.action == YoutuberAction.Coursing && !manager.isFriend) {
			SetConstantOnStep(SPRITE_COURSE, 3, 0);
		} else if (Loader.IsInHouse() && manager.youtuber.energy < 1 && manager.isFriend == false && !manager.isCollaborator) {
			SetConstantOnStep(SPRITE_ENERGY_ZERO, 3, 5);
		} else if (Loader.IsInHouse() && manager.youtuber.energy < 20 && manager.isFriend == false && !manager.isCollaborator) {
			SetConstantOnStep(SPRITE_ENERGY_LOW, 3, 5);
		} else if (Loader.IsInHouse() && manager.youtuber.hunger < 20 && manager.isFriend == false) {
			SetConstantOnStep(SPRITE_HUNGRY, 3, 5);
		} else if ((manager.youtuber.motivation < 20 || manager.youtuber.social_life < 20) && manager.isFriend == false) {
			SetConstantOnStep(SPRITE_SAD, 3, 10);
		} else if (Loader.IsInHouse() && manager.youtuber.action == YoutuberAction.CreateRecetaAuto) {
			SetConstantOnStep(SPRITE_VIDEO_WORKING, 3, 0);
		} else if (Loader.IsInHouse() && has_video_ready) {
			SetConstantOnStep(SPRITE_VIDEO_FINISH, 3, 0);
		} else {
			// No condition matched, so the recurring bubble is cleared and ConstantStep hides it
			// on the next frame.
			id_constant = -1;
		}

		if (IsVisible()) {
			// A visible bubble with neither channel set, and no animation in progress, is taken
			// down here.
			if (id_constant == -1 && id_once == -1 && !animating) {
				Hide();
			}

			// A visible bubble whose sprite was cleared is taken down as well.
			if (!animating && spriteEmoticono.sprite == null) {
				Hide();
			}
		}
	}

	private void LateUpdate()
	{
		if (Game.instance == null || Game.instance.loading || pc == null) {
			return;
		}

		// A character on a floor above the active floor has its renderers switched off; this
		// method never switches them back on.
		if (Loader.IsInHouse() && manager.currentFloor > Game.instance.currentActiveFloor) {
			SetRenderers(false);
		}

		// The implicit bool check on a Unity object is false once headBone has been destroyed, so
		// positioning stops then.
		if (biped != null && !biped.headBone) {
			return;
		}

		// BipedBones is looked up lazily from the customizer's root. The frame that finds it
		// returns without positioning.
		if (biped == null) {
			if (pc != null && pc.smc != null && pc.smc.root != null) {
				biped = pc.smc.root.GetComponent<BipedBones>();
			}
			return;
		}

		if (Game.instance.cameras == null || Game.instance.cameras.GetActiveCamera() == null) {
			return;
		}

		Vector3 target_pos = biped.headBone.position;

		// Example: the bubble sits 0.48 units above the head bone and 0.16 units toward the
		// camera, so it is drawn in front of the head.
		target_pos += Vector3.up * 0.48F;
		target_pos += -Game.instance.cameras.GetActiveCamera().transform.forward * 0.16F;

		transform.position = target_pos;
		transform.LookAt(Game.instance.cameras.GetActiveCamera().transform, Game.instance.cameras.GetActiveCamera().transform.up);
	}

	/// <summary>
	/// The sprite is cleared before the callback runs, so a Show from the callback sets the new
	/// sprite on an empty bubble.
	/// </summary>
	public void CompleteHide()
	{
		animating = false;
		spriteEmoticono.sprite = null;

		if (callback != null) {
			callback();
		}
	}

	/// <summary>
	/// Clears the lock that Show set, so the step methods and SetConstantOnStep run again.
	/// </summary>
	public void CompleteIn()
	{
		animating = false;
	}

	public delegate void OnComplete();
}
