// Missing project enum: CopyrightLevel, the value stored in Video.Copyright for music videos
// (0 means no copyright claim).
public enum CopyrightLevel
{
    Licence = 1,
    Third = 2
}
