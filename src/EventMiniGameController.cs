/*
 * Tracks one small objective by subscribing to the static PlayerStateManager event that matches
 * its type. SetupMinigame takes the type and target from the caller, while GenerateRandom picks a
 * type with a fixed target; both reset progress and subscribe. Interaction events count each
 * character id once, the minigame-score event adds its score, and IsComplete compares the result
 * with the target. DestroyController unsubscribes only the handler for the current type, so it has
 * to run before the type changes or the controller is dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventMiniGameController
{
    public int id;
    /// <summary>
    /// The target: a count of distinct ids, or a score threshold for PlayeMinigame.
    /// </summary>
    private int numberComplete = 0;
    public MinigameType type;
    private int currentNum = 0;
    bool isActive = false;
    public PlayerTalkState.ETalkSubject subject = PlayerTalkState.ETalkSubject.None;
    /// <summary>
    /// Ids already counted, so an id seen again adds nothing.
    /// </summary>
    private List<int> interactedWith = new List<int>();

    public void SetupMinigame(MinigameType _type, int num)
    {
        // Cleared so ids counted for an earlier objective do not block progress on this one.
        interactedWith.Clear();
        numberComplete = num;
        type = _type;
        this.currentNum = 0;
        isActive = true;
        if (type == MinigameType.DanceWith)
        {
            PlayerStateManager.event_DancedWith += this.InteractedWith;
        }
        else if (type == MinigameType.TalkWith)
        {
            PlayerStateManager.event_TalkedWith += this.InteractedWith;
        }
        else if (type == MinigameType.RelationChanges)
        {
            PlayerStateManager.event_IncreasedRelation += this.InteractedWith;
        }
        else if (type == MinigameType.AquireFriendStateWith)
        {
            PlayerStateManager.event_IncreaseToFriend += this.InteractedWith;
        }
        else if (type == MinigameType.AskDateWith)
        {
            PlayerStateManager.event_AskedDate += this.InteractedWith;
        }
        else if (type == MinigameType.GetMobileNumWith)
        {
            PlayerStateManager.event_MetWithSomeone += this.InteractedWith;
        }
        else if (type == MinigameType.PlayeMinigame)
        {
            PlayerStateManager.event_MinigameCompleteWithScore += this.AddProgress;
            // Only this type also listens for minigame starts, which reset currentNum.
            PlayerStateManager.event_startedMinigame += PlayerStateManager_event_startedMinigame;
        }
    }

    void InteractedWith(int _id)
    {
        if (interactedWith == null)
            return;
        // For example, TalkWith with target 5 that receives ids 4, 4, 7 reaches currentNum 2.
        if (interactedWith.Contains(_id) == false)
        {
            interactedWith.Add(_id);
            AddProgressOne();
        }
    }

    void PlayerStateManager_event_startedMinigame()
    {
        this.currentNum = 0; //lets reset it so every minigame time is counted
    }

    public bool IsComplete()
    {
        if (type == MinigameType.PlayeMinigame)
        {
            // Uses the player's best score in the scene, not currentNum: with target 1000, a best
            // score of 1000 or more completes it.
            return Game.instance.player[0].maxMinigameScoreInScene >= numberComplete;
        }

        return this.currentNum >= numberComplete;
    }

    public void GenerateRandom()
    {
        this.currentNum = 0;
        interactedWith.Clear();
        // The int overload of Random.Range excludes its maximum, so this picks DanceWith through
        // GetMobileNumWith and never reaches the PlayeMinigame branch.
        this.type = (MinigameType)(Random.Range(0, 6));

        if (type == MinigameType.DanceWith)
        {
            PlayerStateManager.event_DancedWith += this.InteractedWith;
            this.numberComplete = 2;
        }
        else if (type == MinigameType.TalkWith)
        {
            PlayerStateManager.event_TalkedWith += this.InteractedWith;
            this.numberComplete = 5;
        }
        else if (type == MinigameType.RelationChanges)
        {
            PlayerStateManager.event_IncreasedRelation += this.InteractedWith;
            this.numberComplete = 2;
        }
        else if (type == MinigameType.AquireFriendStateWith)
        {
            PlayerStateManager.event_IncreaseToFriend += this.InteractedWith;
            this.numberComplete = 1;
        }
        else if (type == MinigameType.AskDateWith)
        {
            PlayerStateManager.event_AskedDate += this.InteractedWith;
            this.numberComplete = 1;
        }
        else if (type == MinigameType.GetMobileNumWith)
        {
            PlayerStateManager.event_MetWithSomeone += this.InteractedWith;
            this.numberComplete = 5;
        }
        else if (type == MinigameType.PlayeMinigame)
        {
            PlayerStateManager.event_MinigameCompleteWithScore += this.AddProgress;
            this.numberComplete = 1000;
        }
        isActive = true;
    }

    public bool IsActive()
    {
        return isActive;
    }

    public void AddProgress(int score)
    {
        // Unlike AddProgressOne, adds the score regardless of isActive.
        this.currentNum += score;
    }

    void AddProgressOne()
    {
        if (isActive == false)
            return;
        this.currentNum += 1;
    }

    public string GetMiniMisisonName()
    {
        // TalkWith with target 5 looks up the key _market_minimission_1 and passes 5 under the
        // name n.
        var ret = "_market_minimission_" + (int)type;
        ret = LocaleManager.getLiteral(ret, "n", this.numberComplete.ToString());
        return ret;
    }

    public void DestroyController()
    {
        if (type == MinigameType.DanceWith)
        {
            PlayerStateManager.event_DancedWith -= this.InteractedWith;
        }
        else if (type == MinigameType.TalkWith)
        {
            PlayerStateManager.event_TalkedWith -= this.InteractedWith;
        }
        else if (type == MinigameType.RelationChanges)
        {
            PlayerStateManager.event_IncreasedRelation -= this.InteractedWith;
        }
        else if (type == MinigameType.AquireFriendStateWith)
        {
            PlayerStateManager.event_IncreaseToFriend -= this.InteractedWith;
        }
        else if (type == MinigameType.AskDateWith)
        {
            PlayerStateManager.event_AskedDate -= this.InteractedWith;
        }
        else if (type == MinigameType.GetMobileNumWith)
        {
            PlayerStateManager.event_MetWithSomeone -= this.InteractedWith;
        }
        else if (type == MinigameType.PlayeMinigame)
        {
            PlayerStateManager.event_MinigameCompleteWithScore -= this.AddProgress;
        }
    }

    /// <summary>
    /// Order matters: the int values appear in localization keys and bound GenerateRandom's range.
    /// </summary>
    public enum MinigameType
    {
        DanceWith,
        TalkWith,
        RelationChanges,
        AquireFriendStateWith,
        AskDateWith,
        GetMobileNumWith,
        PlayeMinigame
    }
}
