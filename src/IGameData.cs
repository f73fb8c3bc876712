using UnityEngine;

/// <summary>
/// GameData Interface, Metodos obligatorios a implementar.
/// </summary>
public interface IGameData
{
    /// <summary>
    /// Implementers must supply all five loaders, because the interface gives none a default body.
    /// </summary>
    void LoadData();
    void LoadMains();
    void LoadTools();
    void LoadToppings();
    void LoadDishes();
}
