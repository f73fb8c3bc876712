/*
 * Makes a character pose at a photo spot. Entry turns away ordinary characters from a spot already
 * posed at. OnUpdate turns the character to the spot and fires the pose trigger. For the main
 * player, after 4 seconds it ends the pose and shows a guard popup chosen by subscriber count. It
 * then triggers the guard's pass and grants experience scaled by that count. Leaving as the main
 * player checks the photocall life objective.
 */
using UnityEngine;

public class PlayerPoseForPhotoState : BasePlayerState
{
    public PlayerPoseForPhotoState(PlayerStateManager m)
        : base(m)
    {
    }

    private TPoseFor tObject;
    bool enter;
    float timePosing;

    static ParticleFX.OnAnimFinish fqf;

    public override void OnEnterState()
    {
        this.tObject = this.manager.currentOrderQueue.targetObject as TPoseFor;
        this.enter = false;
        // Friends and collaborators may pose even when userPosed is set; everyone else cancels and
        // goes idle.
        if(!manager.isFriend && !manager.isCollaborator && tObject.userPosed)
        {
            this.manager.CancelCurrentAction();
            this.manager.ChangeState(EPlayerStates.PS_Idle);
        }
        else
        {
            this.manager.chrMoveto.MakeStatic();
            this.timePosing = 0f;
        }
    }

    public override void OnExitState()
    {
            if (this.manager.IsMainPlayer)
            {
                Engine.Get().lifeObjectives.CheckObjective("obj_photocall");
            }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // With more than one character posing, the main player is told to wait by security and
        // backs off.
        if(this.manager.IsMainPlayer && tObject.GetCurrentPosingCount() > 1)
        {
            tObject.MakeSecurityTellWait();
            this.manager.CancelCurrentAction();
            this.manager.ChangeState(EPlayerStates.PS_Idle);
            return;
        }


        AnimatorStateInfo stateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

        // The pose starts only from an idle-tagged animator state, once rotation toward trStart
        // has finished.
        if (this.enter == false && stateInfo.IsTag("idle") && RotateUpdate(Quaternion.LookRotation(tObject.trStart.forward)))
        {
            this.enter = true;
            manager.AnimatorSetTrigger("pose_for");
        }

        if (enter && this.manager.IsMainPlayer)
        {
            // Only the main player times its pose; 4 seconds of Time.deltaTime end it.
            this.timePosing += Time.deltaTime;
            if (this.timePosing >= 4f)
            {
                this.manager.CancelCurrentAction();

				int numSubscribers = (int)ChannelDAO.total_subscribers;

				string loc;
				// Message tiers are under 10,000, under 100,000, under 1,000,000 and anything
				// higher; for example, 250,000 subscribers picks tier 2.
				if (numSubscribers < 10000)
				{
					loc = "_pose_message_guard_subs_0";
				}
				else if (numSubscribers < 100000)
				{
					loc = "_pose_message_guard_subs_1";
				}
				else if (numSubscribers < 1000000)
				{
					loc = "_pose_message_guard_subs_2";
				}
				else
				{
					loc = "_pose_message_guard_subs_3";
				}

				UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("_pose_tittle_guard"),
														LocaleManager.getLiteral(loc, "name", Game.instance.GetEngine().youtuber.name),
														AssetsLoader.Instance.GetImage("Store/Other/segurata_face").sprite);
                
                tObject.TriggerSecurityPass();

                // Experience is added in the callback given to StartExpFX, with the subscriber
                // count read again at that time. The reward is a share of the gap to the next
                // level: a 1000 XP gap with 50,000 subscribers gives 0.10 × 1000 = 100 XP.
                UISpawner.StartExpFX(Game.instance.player[0].gameObject.GetComponentInChildren<BipedBones>().transform.position + Vector3.up * 0.6f, delegate()
                {
                    float mxp = YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel() + 1) - YoutuberController.getExperienciePerLevel(Engine.Get().youtuber.GetLevel());

                    int numsubscribers = (int)ChannelDAO.total_subscribers;
                    if (numsubscribers < 10000)
                        mxp *= 0.05f;
                    else if (numsubscribers < 100000)
                        mxp *= 0.10f;
                    else if (numsubscribers < 1000000)
                        mxp *= 0.15f;
                    else
                        mxp *= 0.20f;

                    Engine.Get().youtuber.AddMainExp(mxp);
                }, YoutubersEnums.FXType.xp, null);
			}
		}
        if (this.manager.currentAction != EPlayerActions.PA_Pose)
            manager.ChangeState(EPlayerStates.PS_Idle);
    }
}
