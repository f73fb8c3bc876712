/*
 * Tracks which games the current savegame holds and in what purchase state, with every query
 * filtered by Engine.GetSavegame() except HasGameForConsole, which starts from all owned records.
 * Purchases go in through AddPurchasedGame, and state changes go through setGameOwnedState.
 * UpdateOwneds turns preorders whose launch day has come into deliveries. FreeGamesSpace compares
 * the non-preordered count with the current house's capacity in HouseData.gamesSpace.
 */
using System;
using System.Collections.Generic;
using DAO;

public class GamingGamesOwnedDAO
{
    /// <summary>
    /// Reads only the first matching row, so if the same game appears twice its first record's
    /// state wins; a game with no row reports NotOwned.
    /// </summary>
    public static StoreDAO.PuchaseState isGameOwned(long id_game)
    {
        Gaming_game_owneds games = new Gaming_game_owneds();

        games.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Id_game == id_game);

        if (games.Count <= 0)
            return StoreDAO.PuchaseState.NotOwned;

        return (StoreDAO.PuchaseState)games[0].Purchasestate;
    }

    public static bool HasGameForConsole(int id_platform)
    {
        Gaming_game_owneds games = new Gaming_game_owneds();

        // Game ids are gathered from every row GetAll returns, and ows.Contains then limits the
        // platform query to those ids.
        games.GetAll();
        List<long> ows = new List<long>();
        
        foreach (var g in games)
        {
            ows.Add(g.Id_game);
        }

        Gaming_games game = new Gaming_games();
        game.FillData(o => o.Id_platform == id_platform && ows.Contains(o.Id)); 

        
        return game.Count > 0;
    }
    public static void setGameOwnedState(long id_game, StoreDAO.PuchaseState state)
    {
        Gaming_game_ownedDAO.UpdateData(
            (Gaming_game_owned o) => { o.Purchasestate = (long)state; },
            o => o.Id_savegame == Engine.GetSavegame() && o.Id_game == id_game);
    }
    public static void AddPurchasedGame(long id_game,StoreDAO.PuchaseState state)
    {
        Gaming_game_owned new_game = new Gaming_game_owned();
        new_game.Id_game = id_game;
        new_game.Id_savegame = Engine.GetSavegame();

        new_game.Purchasestate = (long)state;

        new_game.Save();
    }

    public static void RemoveAllGamesExcept(long id)
    {
        // A zero or negative id matches no game to keep, so every owned row for this savegame is
        // deleted.
        if (id <= 0)
        {
            Gaming_game_ownedDAO.DeleteData(o => o.Id_savegame == Engine.GetSavegame());
            return;
        }
        Gaming_game_ownedDAO.DeleteData(o => o.Id_game != id  && o.Id_savegame == Engine.GetSavegame());
    }
    public static void RemoveGame(long id)
    {
        // The shelves are rebuilt right after the delete, so the display drops the removed game.
        Gaming_game_ownedDAO.DeleteData(o => o.Id_game == id && o.Id_savegame == Engine.GetSavegame());
        Engine.Get().gamesShelf.InitShelves();
    }

    public static Gaming_game_owneds GetGamesOwned(StoreDAO.PuchaseState state)
    {
        Gaming_game_owneds list = new Gaming_game_owneds();

        // The comparer swaps p1 and p2, so rows come back sorted by descending Id.
        list.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Purchasestate == (long)state, delegate (Gaming_game_owned p1, Gaming_game_owned p2)
        {
            int retorno = p2.Id.CompareTo(p1.Id);
            return retorno;
        });

        return list;

    }
    public static Gaming_game_owneds GetGamesOwned()
    {
        Gaming_game_owneds list = new Gaming_game_owneds();

        // Preordered games are excluded here, so they do not take up shelf space in
        // FreeGamesSpace.
        list.FillData(o => o.Id_savegame == Engine.GetSavegame() && !(o.Purchasestate == (long)StoreDAO.PuchaseState.Preordered), delegate (Gaming_game_owned p1, Gaming_game_owned p2)
        {
            int retorno = p2.Id.CompareTo(p1.Id);
            return retorno;
        });

        return list;

    }
    public static int FreeGamesSpace()
    {
        Gaming_game_owneds games = GetGamesOwned();

        // For example, with current_house 1 (capacity 30) and 12 non-preordered games, this
        // returns 18; the result can go negative.
        return HouseData.gamesSpace[Game.instance.GetEngine().current_house] - games.Count;
    }

    public static void UpdateOwneds()
    {
        Gaming_game_owneds ownedGames = new Gaming_game_owneds();
        ownedGames.FillData(o => o.Purchasestate == (long)StoreDAO.PuchaseState.Preordered && o.Id_savegame == Engine.GetSavegame());
        if (ownedGames.Count > 0)
        {
            foreach (var o in ownedGames)
            {
                Gaming_game g = Gaming_game.getByid(o.Id_game);
                // A preorder is delivered on its launch day or on any later day, so a missed day
                // is caught up on the next call.
                if (g.Launch_date <= Game.instance.GetEngine().current_day)
                {
                    DeliveryDataDAO.AddGameDelivery(g, Engine.Get().current_day);
                    setGameOwnedState((int)o.Id_game, StoreDAO.PuchaseState.Delivered);
                }
            }
        }
    }
}
