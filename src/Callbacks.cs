/// <summary>
/// Delegate that receives a collaborator id as a long and returns nothing.
/// </summary>
public delegate void OnCollaboratorAssgined(long idCollaborator);
