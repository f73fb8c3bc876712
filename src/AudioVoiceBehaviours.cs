using UnityEngine;

public class AudioVoiceBehaviours : StateMachineBehaviour
{
	/// <summary>
	/// Name of the clip whose voice this behaviour started; empty means none is playing.
	/// </summary>
	string playingClip = string.Empty;

	public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateMove(animator, stateInfo, layerIndex);

		string nextAnimName = string.Empty;

		PlayerSoundManager playerSoundManager = animator.gameObject.GetComponent<PlayerSoundManager>();
		if (playerSoundManager == null)
			return;

		if (animator.gameObject.GetComponent<PlayerSoundManager>() != null)
		{
			if (animator.GetCurrentAnimatorClipInfo(layerIndex).Length > 0)
			{
				nextAnimName = animator.GetCurrentAnimatorClipInfo(layerIndex)[0].clip.name;

				// Mid-transition the destination clip is used, so the voice follows the animation
				// being entered.
				if (animator.IsInTransition(layerIndex))
				{
					AnimatorClipInfo[] info = animator.GetNextAnimatorClipInfo(layerIndex);
					if (info.Length > 0)
						nextAnimName = info[0].clip.name;
				}

				// This runs repeatedly while the state is active, so matching the current voice
				// keeps it from restarting.
				if (nextAnimName == playingClip) //if the animName is playing a voice, then dont call him to do not restart the same voice
					return;

				if (!string.IsNullOrEmpty(playingClip)) //if there woud be another animation event to play
				{
					AudioLoader l = AudioLoader.instance;
					bool playOneShot = false;

					string clipToPlay = l.findByAnimationName(nextAnimName, ref playOneShot);

					// A playing voice is only stopped when the new animation has a clip of its
					// own; otherwise it keeps playing.
					if (clipToPlay == null) //if there woudnt be any clip to play do not stop the current and dont play any others
						return;

					playerSoundManager.StopVoice(string.Empty); //stop everything playing

					playingClip = string.Empty;
				}

				playingClip = nextAnimName;

				playerSoundManager.playVoiceByAnimation(playingClip);
			}
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateExit(animator, stateInfo, layerIndex);

		PlayerSoundManager playerSoundManager = animator.gameObject.GetComponent<PlayerSoundManager>();
		if (playerSoundManager == null)
			return;

		if (!string.IsNullOrEmpty(playingClip))
		{
			// On exit, only the clip this behaviour started is stopped.
			playerSoundManager.StopVoice(playingClip);

			playingClip = string.Empty;
		}
	}
}
