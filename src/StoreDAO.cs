/*
 * Defines numbered purchase states for store items; the constructor does nothing.
 */
using DAO;
using UnityEngine;

public class StoreDAO {

    public enum PuchaseState{
        Preordered = 1,
        Delivering = 2,
        Delivered = 3,
        Purchased = 4,
        NotOwned = 5
    }

    public StoreDAO()
    {

    }
}
