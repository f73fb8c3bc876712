/// <summary>
/// Model for a topping, with a remaining amount and a cooldown, both set by the constructor.
/// </summary>
public class ToppingModel : BaseModel
{
	private float m_remaining;
	private float m_coolDown;

	public ToppingModel(int id, string model3d, float remainig, float coolDown) : base(id, model3d)
	{
		Remaining = remainig;
		CoolDown = coolDown;
	}

	public float Remaining { get => m_remaining; set => m_remaining = value; }
	public float CoolDown { get => m_coolDown; set => m_coolDown = value; }
}
