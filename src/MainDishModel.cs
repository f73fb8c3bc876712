/// <summary>
/// A main dish is only an id and a 3D model name.
/// </summary>
public class MainDishModel : BaseModel
{
	public MainDishModel(int id, string model3D) : base(id, model3D) { }
}
