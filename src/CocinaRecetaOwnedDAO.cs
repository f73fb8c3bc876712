/*
 * Tracks each recipe's purchase state through the Cocina_receta_owned table of the DAO layer.
 * Lookups build a Cocina_receta_owneds list and fill it with a filter, putting newest rows first
 * where a comparer is given; a recipe with no row counts as NotOwned. Adding a purchase first
 * checks that state, so this path gives a recipe at most one row, and later changes go through the
 * state update. Free space is the current house's recipe capacity minus the owned rows.
 */
using DAO;
using System;
using UnityEngine;

public class CocinaRecetaOwnedDAO
{
    public static StoreDAO.PuchaseState isRecetaOwned(int id_receta)
    {
        Cocina_receta_owneds lista_rec = new Cocina_receta_owneds();
        lista_rec.FillData(o => o.Id_receta == id_receta);
        // Only the first matching row's state is read, and its stored long is cast back to the
        // enum.
        if (lista_rec.Count <= 0)
            return StoreDAO.PuchaseState.NotOwned;

        return (StoreDAO.PuchaseState)lista_rec[0].Purchase_state;
    }
    public static void SetRecetaOwnedState(int id_receta, StoreDAO.PuchaseState state)
    {
        // Sets Purchase_state, stored as the enum's long value, on the rows matching the recipe
        // id.
        DAOExcel.Cocina_receta_owned.UpdateData(
            o => o.Purchase_state = (long)state,
            o => o.Id_receta == id_receta
            );
    }
    public static void AddPurchasedReceta(int id_receta, StoreDAO.PuchaseState state)
    {
        if (isRecetaOwned(id_receta) != StoreDAO.PuchaseState.NotOwned)
        {
            Debug.LogError("Estamos intentando comprar una cancion que ya tenemos! pero no lo vamos a hacer");
            return;
        }
        Cocina_receta_owned receta = new Cocina_receta_owned();
        receta.Id_receta = id_receta;
        receta.Purchase_state = (long)state;
        receta.Save();
    }

    public static Cocina_receta_owneds GetRecetasOwned()
    {
        Cocina_receta_owneds lista = new Cocina_receta_owneds();
        lista.FillData(o => o.
        Purchase_state != (long)StoreDAO.PuchaseState.NotOwned, (p1, p2) =>
        {
            // The reversed comparison sorts by Id descending, so ids 3, 7, 5 come out as 7, 5, 3.
            return p2.Id.CompareTo(p1.Id);
        });
        return lista;
    }
    public static Cocina_receta_owneds GetRecetasOwned(int idGastronomia)
    {
        Cocina_receta_owneds lista = new Cocina_receta_owneds();
        lista.FillData(o => o.
        Purchase_state != (long)StoreDAO.PuchaseState.NotOwned, (p1, p2) =>
        {
            return p2.Id.CompareTo(p1.Id);
        });
        return lista;
    }
    public static Cocina_receta_owneds GetRecetasOwned(StoreDAO.PuchaseState pState)
    {
        Cocina_receta_owneds lista = new Cocina_receta_owneds();
        lista.FillData(o => o.Purchase_state == (long)pState, (p1, p2) =>
        {
            return p2.Id.CompareTo(p1.Id);
        });
        return lista;
    }

    public static int FreeRecetasSpace()
    {
        Cocina_receta_owneds owned = GetRecetasOwned();
        // Capacity comes from the current house's slot in recipesSpace; with capacity 10 and 12
        // owned rows the result is -2.
        return HouseData.recetasSpace[Game.instance.GetEngine().current_house] - owned.Count;
    }



}
