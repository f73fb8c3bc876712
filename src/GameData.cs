// Missing project class: GameData; callers (UIClosetScreen) only read its dress enums.
public class GameData
{
    /// <summary>
    /// Closet colour bars, zero-based: a piece's 1-based Dresscode_color (ClothDAO.DresscodeColor:
    /// Blanco 1, Negro 2, Rojo 3, Verde 4) minus one. None lies past every 1-based code, so the
    /// callers' test "code &lt; None" admits all four colours.
    /// </summary>
    public enum DressColor
    {
        White = (int)ClothDAO.DresscodeColor.Blanco - 1,
        Black = (int)ClothDAO.DresscodeColor.Negro - 1,
        Red = (int)ClothDAO.DresscodeColor.Rojo - 1,
        Green = (int)ClothDAO.DresscodeColor.Verde - 1,
        None = (int)ClothDAO.DresscodeColor.Verde + 1
    }

    /// <summary>
    /// Closet dress-code bars, zero-based like DressColor (ClothDAO.Dresscode minus one).
    /// </summary>
    public enum DressCode
    {
        Formal = (int)ClothDAO.Dresscode.Formal - 1,
        Informal = (int)ClothDAO.Dresscode.Informal - 1,
        Disfraz = (int)ClothDAO.Dresscode.Disfraz - 1,
        Sport = (int)ClothDAO.Dresscode.Deporte - 1,
        None = (int)ClothDAO.Dresscode.Deporte + 1
    }
}
