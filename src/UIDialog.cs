// Missing project class: UIDialog; callers only use ESpeakingTexts, whose values they pass to
// UIBubble.SetOnce as indexes of the bubble's sprites.
public class UIDialog
{
    public enum ESpeakingTexts
    {
        SP_Interaction_Hug_Parents = UIBubble.SPRITE_HAPPY,
        SP_Interaction_Kiss_subscribe = UIBubble.SPRITE_HEART,
        SP_Interaction_No_Kiss = UIBubble.SPRITE_HEART_BREAK,
        SP_Interaction_No = UIBubble.SPRITE_SAD,
        SP_Interaction_Nojustification = UIBubble.SPRITE_SHAME
    }
}
