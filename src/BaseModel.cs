/// <summary>
/// Shared base for kitchen models: an id fixed after construction, a 3D resource name, and a spawn
/// transform the constructor leaves unset.
/// </summary>
public class BaseModel
{
	public UnityEngine.Transform SpawnPoint;

	protected int m_id;
	private string m_model3D;

	public BaseModel(int id, string model3D)
	{
		m_id = id;
		m_model3D = model3D;
	}

	public int Id { get => m_id; private set => m_id = value; }
	public string Model3D { get => m_model3D; set => m_model3D = value; }
}
