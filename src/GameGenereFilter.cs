/*
 * Narrows an array of games to those whose genre id matches any toggled-on popup item, taking each
 * item's index as a genre value. With nothing toggled, the input comes back as a new array. The
 * working lists are fields that are cleared at the start of every call.
 */
using System.Collections.Generic;

public class GameGenereFilter
{
    private List<GamingGameLibraryDAO.GamingGameGenre> lFilter;
    private List<DAO.Gaming_game> lDelete;
    private List<DAO.Gaming_game> toReturn;

    public GameGenereFilter()
    {
        this.lFilter = new List<GamingGameLibraryDAO.GamingGameGenre>();
        this.lDelete = new List<DAO.Gaming_game>();
        this.toReturn = new List<DAO.Gaming_game>();
    }

    public DAO.Gaming_game[] FilterData(DAO.Gaming_game[] input, UIPopupItem[] selected)
    {
        this.lDelete.Clear();
        this.lFilter.Clear();
        this.toReturn.Clear();

        this.toReturn.AddRange(input);
        for (int i = 0; i < selected.Length; i++)
        {
            if (selected[i] == null) continue;
            if (selected[i].toggle.isOn)
            {
                this.lFilter.Add((GamingGameLibraryDAO.GamingGameGenre)selected[i].index);
            }
        }
        // ahora comprueba los que se quedan
        if (this.lFilter.Count > 0)
        {
            // Games to drop are gathered first and removed in one RemoveAll pass after the scan.
            // For example, with genres 1 and 3 toggled, only games with Id_genre 1 or 3 remain.
            for (int i = 0; i < this.toReturn.Count; i++)
            {
                DAO.Gaming_game f = this.toReturn[i];
                if (!this.lFilter.Contains((GamingGameLibraryDAO.GamingGameGenre)f.Id_genre))
                {
                    this.lDelete.Add(f);
                }
            }
            if (this.lDelete.Count > 0)
            {
                this.toReturn.RemoveAll(g => this.lDelete.Contains(g));
            }
        }
        return this.toReturn.ToArray();
    }
}
