/*
 * Serializable enum of order action kinds, starting at OA_None and ending at OA_Tweeting. No
 * member has an explicit value, so each member's number is its position in the list.
 */
using UnityEngine;

[System.Serializable]
public enum EOrderActions
{
    /// <summary>
    /// OA_None is zero, which is the enum's default value, so a field that was never set reads as
    /// OA_None.
    /// </summary>
    OA_None,
    OA_CreateVideo,
    OA_Eat,
    OA_ChangeAppearance,
    OA_Rest,
    OA_Course,
    OA_ChatWithFriend,
    OA_Talk,
    OA_Dance,
    OA_PartyInvite,
    OA_DanceFloor,
    OA_BoxOpen,
    OA_GoParty,
    OA_Job,
    OA_WalkTo,
    OA_Study,
    OA_GoExam,
    OA_Shop,
    OA_AskDate, 
    OA_AskEngage, 
    OA_AskCollaboration, 
    OA_Flirt, 
    OA_Gift, 
    OA_Kiss, 
    OA_SuperKiss, 
    OA_BreakCol, 
    OA_BreakRel,
    OA_Hug,
    OA_AskRelation,     
    OA_Mobile,
    OA_Collection,
    OA_ClothingPreparty,
    OA_Pose,
    OA_PhotocallExit,
    OA_PhotocallEnter,
    OA_Recreativa,
    OA_VideoOutside,
    OA_Repair,
    OA_WaitVideo, 
    OA_Move,
    OA_PlayMusic,
    OA_PublicConcert,
    OA_EndConcertPlayer,
    OA_PlayMusicDuo,
    OA_CreateMusic,
    OA_HouseCocina,
    OA_HouseCocinaAuto,

    /// <summary>
    /// Adding a member anywhere except the end renumbers every member after it, which changes any
    /// numeric values already stored.
    /// </summary>
    OA_HouseCocinaDuo,
    OA_CreateRecetaAuto,
    OA_WaitingNeedsEncargo,
    OA_ResponseComents,
    OA_Tweeting

}
