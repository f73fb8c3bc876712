// Missing project class: VideoDAO, the video table helper; callers only read its Automatic enum.
public class VideoDAO
{
    /// <summary>
    /// Values of Video.Automatic: 0 is a video the player makes by hand, 1 one a collaborator
    /// makes on his own (AutomaticVideoCreator and UIAssignEncargo store 1).
    /// </summary>
    public enum Automatic
    {
        Automatic = 1
    }
}
