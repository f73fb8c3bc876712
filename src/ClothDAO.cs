/*
 * Serves clothing catalogue items, dresscode sprites and per-savegame ownership records. GetAll
 * loads the catalogue, filtered by season, once into clothItems and buckets it by type into
 * dClothItems. Most lookups call GetAll lazily, then filter those cached lists by sex, colour,
 * dresscode or id. Ownership is stored as Cloth_owned rows tied to the current savegame. The
 * owned, not-owned and random queries read the data store directly instead of the cache. Dresscode
 * sprites load from Resources on the first request and stay in a dictionary keyed by name.
 */
using DAO;
using System.Collections.Generic;
using UnityEngine;

public static class ClothDAO
{

    /// <summary>
    /// Member names, lowercased, become part of the sprite key in GetDresscodeSprite, so renaming a
    /// member changes which sprite is looked up. The integer values are compared with
    /// Cloth_item.Dresscode in GetCloth.
    /// </summary>
    public enum Dresscode
    {
        Nada = 0,
        Formal,
        Informal,
        Disfraz,
        Deporte
    }

    /// <summary>
    /// As with Dresscode, the lowercased member name forms the sprite key, and the integer value is
    /// compared with Cloth_item.Dresscode_color.
    /// </summary>
    public enum DresscodeColor
    {
        Nada = 0,
        Blanco,
        Negro,
        Rojo,
        Verde,
        Chef,
        Rockstar,
        Karate_blanco,
        Karate_rojo,
        Karate_negro,
        Karate_blanco_negro,
        Karate_amarillo,
        Gotico_1,
        Gotico_2,
        Gotico_3,
        Superhero_antman,
        Superhero_greenlantern,
        Superhero_spiderman,
        Superhero_maravilla,
        Superhero_increible,
        Superhero_cuadros,
        Trooper_1,
        Trooper_2,
        Trooper_3,
    }

    /// <summary>
    /// Built together with clothItems in GetAll. Each list holds the same item objects as
    /// clothItems and keeps its sort order.
    /// </summary>
    public static Dictionary<CustomizerDAO.ClothType, List<Cloth_item>> dClothItems;

    public static UnityEngine.Sprite GetDresscodeSprite( Dresscode dresscode, DresscodeColor dresscolor)
	{
        // Every Dresscode value passes this check. Only colours Nada through Verde (0–4) pass;
        // Chef and every later colour return null before the cache is touched.
        if ((int)dresscode > 4 || (int)dresscolor > 4) return null;

        if(dressCodeSprites == null)
        {
            // Built only on the first call. Keys are lowercased sprite names, so two sprites whose
            // names differ only by case would make Add throw.
            dressCodeSprites = new Dictionary<string, Sprite>();
            Sprite[] sprites = Resources.LoadAll<Sprite>("Store/Cloth/dresscodes");
            for (int i = 0; i < sprites.Length; i++)
            {
                dressCodeSprites.Add(sprites[i].name.ToLower(), sprites[i]);
            }
            Resources.UnloadUnusedAssets();
        }

        string str_dresscode = string.Empty;
        // The colour takes priority over the dresscode. For example, Formal with Nada looks up
        // "dresscodes_formal", while Formal with Rojo looks up "dresscodes_rojo".
        if (dresscolor == DresscodeColor.Nada) str_dresscode = dresscode.ToString().ToLower();
        else str_dresscode = dresscolor.ToString().ToLower();
        
        if (dressCodeSprites.ContainsKey("dresscodes_" + str_dresscode)) return dressCodeSprites["dresscodes_" + str_dresscode];
        else
        {
            Debug.LogError("genere sprite not found: " + ("dresscodes_" + str_dresscode));
            return null;
        }       
	}

    /// <summary>
    /// Stays null until GetDresscodeSprite first runs.
    /// </summary>
    private static Dictionary<string, Sprite> dressCodeSprites;


    /// <summary>
    /// Null until GetAll runs. After that it is never rebuilt, so the season read at first load
    /// stays in effect.
    /// </summary>
    public static Cloth_items clothItems = null;

    public static Cloth_items GetAll()
    {
        if (clothItems == null)
        {
            clothItems = new Cloth_items();
            // Keeps items with season 0 or the current season. The sort puts higher seasons first,
            // then orders by type, model, variation and colour ascending.
            clothItems.FillData(o => o.Season == 0 || o.Season == (int)SeasonCustomizer.GetCurrentSeason(), (p1, p2) =>
            {
                int compare = p2.Season.CompareTo(p1.Season);
                if( compare != 0)
                    return compare;
                compare = p1.Type.CompareTo(p2.Type);
                if (compare != 0)
                    return compare;
                compare = p1.Model.CompareTo(p2.Model);
                if (compare != 0)
                    return compare;
                compare = p1.Variation.CompareTo(p2.Variation);
                if (compare != 0)
                    return compare;
                compare = p1.Color.CompareTo(p2.Color);
                return compare;

            });

            dClothItems = new Dictionary<CustomizerDAO.ClothType, List<Cloth_item>>();
            // Bucketing walks the sorted list, so each type's list stays in that same order.
            for (int i = 0; i < clothItems.Count; i++)
            {
                CustomizerDAO.ClothType type = (CustomizerDAO.ClothType)clothItems[i].Type;
                if (!dClothItems.ContainsKey(type))
                    dClothItems.Add(type, new List<Cloth_item>());
                dClothItems[type].Add(clothItems[i]);
            }

        }
        return clothItems;
    }

    public static List<Cloth_item> GetClothNoColor( CustomizerDAO.ClothType type, bool is_in_character_creation, int sex )
    {
        // GetAll does nothing once clothItems is set, so a type missing from the catalogue falls
        // through to the empty list below.
        if( dClothItems == null || !dClothItems.ContainsKey( type ) )
        {
            GetAll();
        }
        if(!dClothItems.ContainsKey(type))
            return new List<Cloth_item>();       

        List<Cloth_item> items = dClothItems[type];
        // The character-creation flag is stored as an int, so true matches 1 and false matches 0.
        // Colour 0 selects the base, uncoloured items.
        return items.FindAll( c => c.Is_in_character_creation == ( is_in_character_creation ? 1 : 0 ) && c.Sex == sex && c.Color == 0);
    }

    /// <summary>
    /// Gets the cloth without color.
    /// </summary>
    /// <returns>The cloth no color.</returns>
    /// <param name="type">Type.</param>
    public static List<Cloth_item> GetClothNoColor( CustomizerDAO.ClothType type, int sex )
    {
        if (dClothItems == null || !dClothItems.ContainsKey(type))
        {
            GetAll();
        }
        if (!dClothItems.ContainsKey(type))
            return new List<Cloth_item>();

        List<Cloth_item> items = dClothItems[type];
        // Unlike the overload above, this one ignores the character-creation flag.
        return items.FindAll(c => c.Sex == sex && c.Color == 0);
    }



    /// <summary>
    /// Gets the cloth purchased.
    /// </summary>
    /// <returns>The cloth purchased.</returns>
    /// <param name="type">Type.</param>
    /// <param name="is_in_character_creation">Is in character creation.</param>
    /// <param name="sex">Sex.</param>
    /// <param name="id_savegame">Identifier savegame.</param>
    public static Cloth_items GetClothPurchased( CustomizerDAO.ClothType type, bool is_in_character_creation, int sex, int id_savegame)
    {
        Cloth_owneds owned             = new Cloth_owneds();
        // Ownership is read for Engine.GetSavegame(), not for the id_savegame argument.
        owned.FillData(o => o.Id_savegame == Engine.GetSavegame());
        List<long> oids                = new List<long>();
        foreach( Cloth_owned c in owned)
        {
            oids.Add(c.Id_cloth);
        }

        Cloth_items result              = new Cloth_items();
        // Queries the store instead of the cache, but applies the same season rule that GetAll
        // uses.
        result.FillData(o => o.Type == (int) type &&
                        o.Sex == sex &&
                        ( o.Season == 0 || o.Season == (int) SeasonCustomizer.GetCurrentSeason() ) &&
                        oids.Contains(o.Id));
        return result;
    }


    /// <summary>
    /// Gets the cloth of an avatar piece.
    /// </summary>
    /// <returns>The cloth of the piece.</returns>
    /// <param name="piece">Piece.</param>
    /// <param name="sex">Sex.</param>
    public static Cloth_item GetClothByPiece(Avatar_piece piece, int sex )
    {

        if (dClothItems == null || !dClothItems.ContainsKey((CustomizerDAO.ClothType)piece.Enum_type))
        {
            GetAll();
        }

        // A positive id goes through GetCloth, which can also find items outside the cached season
        // set. The type bucket is only searched for ids of zero or below.
        if (piece.Id_cloth > 0) {

            Cloth_item result = GetCloth(piece.Id_cloth);
            return result;
        }


        // Returns null when the piece's type has no bucket.
        if (!dClothItems.ContainsKey((CustomizerDAO.ClothType)piece.Enum_type))
            return null;       

        List<Cloth_item> items = dClothItems[(CustomizerDAO.ClothType)piece.Enum_type];      
        
		Cloth_item res = items.Find(c => c.Id == piece.Id_cloth);
        return res;

    }

    /// <summary>
    /// Gets the cloth by an old system
    /// </summary>
    /// <returns>The cloth of the piece.</returns>
    /// <param name="piece">Piece.</param>
    /// <param name="sex">Sex.</param>
    public static Cloth_item GetClothByPieceOld(Avatar_piece piece, int sex)
    {

        if (dClothItems == null || !dClothItems.ContainsKey((CustomizerDAO.ClothType)piece.Enum_type))
        {
            GetAll();
        }

        if (dClothItems == null || !dClothItems.ContainsKey((CustomizerDAO.ClothType)piece.Enum_type))
            return null;

        List<Cloth_item> items = dClothItems[(CustomizerDAO.ClothType)piece.Enum_type];

        // Matches on the piece's model, variation and colour fields instead of a cloth id. Returns
        // null when nothing matches.
        Cloth_item res = items.Find(c => c.Model == piece.Type &&
                                    c.Variation == piece.Variation &&
                                    c.Sex == sex &&
                                    c.Color == piece.Color);
        return res;

    }


    /// <summary>
    /// Gets the cloth.
    /// </summary>
    /// <returns>The cloth.</returns>
    /// <param name="idcloth">Identifier cloth.</param>
    public static Cloth_item GetCloth(long idcloth)
    {
        Cloth_item cloth_item = null;
        if (clothItems == null)
            GetAll();

		// Checks the cache first. When that fails, it falls back to a store lookup by id, logs any
		// exception from that lookup, and returns null.
		cloth_item = clothItems.Find(c => c.Id == idcloth);
        if(cloth_item == null)
        try{
				cloth_item = Cloth_item.getByid(idcloth);
            } catch(System.Exception e){Debug.Log(e.Message);}
        return cloth_item;

    }



    /// <summary>
    /// Gets the cloth.
    /// </summary>
    /// <returns>The cloth.</returns>
    /// <param name="type">Type.</param>
    public static List<Cloth_item> GetCloth(CustomizerDAO.ClothType type)
    {
        if (dClothItems == null || !dClothItems.ContainsKey(type))
        {
            GetAll();
        }
        if (!dClothItems.ContainsKey(type))
            return new List<Cloth_item>();

        // Returns the cached list itself, so a caller that modifies it changes the shared cache.
        // The filtered overloads return new lists from FindAll.
        List<Cloth_item> result = dClothItems[type];
        return result;
    }

    /// <summary>
    /// Gets the cloth.
    /// </summary>
    /// <returns>The cloth.</returns>
    /// <param name="type">Type.</param>
    /// <param name="sex">Sex.</param>
    public static List<Cloth_item> GetCloth(CustomizerDAO.ClothType type, int sex)
    {
        if (dClothItems == null || !dClothItems.ContainsKey(type))
        {
            GetAll();
        }

        if (!dClothItems.ContainsKey(type))
            return new List<Cloth_item>();

        List<Cloth_item> result = dClothItems[type];
        result = result.FindAll(c => c.Sex == sex);
        return result;
    }

    public static List<Cloth_item> GetCloth(CustomizerDAO.ClothType type, int dresscode, int dresscode_color, int sex)
    {
        // Returns null when both filters are zero or negative, but returns an empty list when the
        // type is absent.
        if (dresscode <= 0 && dresscode_color <= 0) return null;

        if (dClothItems == null || !dClothItems.ContainsKey(type))
        {
            GetAll();
        }

        if (!dClothItems.ContainsKey(type))
            return new List<Cloth_item>();

        List<Cloth_item> result = dClothItems[type];
        result = result.FindAll(c => c.Sex == sex);
        // A zero in either argument skips that filter. For example, dresscode 0 with colour 3
        // keeps only items of the given sex whose Dresscode_color is 3.
        if (dresscode != 0) result = result.FindAll(c => c.Dresscode == dresscode);
        if (dresscode_color != 0) result = result.FindAll(c => c.Dresscode_color == dresscode_color);
        return result;
    }




	/// <summary>
	/// Gets the owned.
	/// </summary>
	/// <returns>The owned.</returns>
	public static Cloth_owneds GetOwned()
	{
		Cloth_owneds owned = new Cloth_owneds ();
		// Filters by the savegame id held on the engine's savegameData.
		owned.FillData (o => o.Id_savegame == Game.instance.GetEngine().savegameData.Id);
		return owned;
	}



    /// <summary>
    /// Adds the empty if need.
    /// </summary>
    /// <param name="sex">Sex.</param>
    public static void addEmptyIfNeed(int sex)
    {
        // Expects GetAll to have run and an empty item to exist for this sex. Otherwise getEmpty
        // or the .Id reads below throw.
        Cloth_item emptyGlasses     = ClothDAO.getEmpty(CustomizerDAO.ClothType.glasses, sex);
        Cloth_item emptyHat         = ClothDAO.getEmpty(CustomizerDAO.ClothType.hat, sex);
        Cloth_owneds owneds         = GetOwned();
        bool hasEmptyGlasses        = false;
        bool hasEmptyHat            = false;
        foreach( Cloth_owned c in owneds)
        {
            if( c.Id_cloth == emptyGlasses.Id)
                hasEmptyGlasses = true;
            if( c.Id_cloth == emptyHat.Id)
                hasEmptyHat     = true;
        }
        // An ownership row is added only when one is missing, so repeated calls do not duplicate
        // the empty items.
        if( !hasEmptyGlasses)
            ClothDAO.AddPurchaseCloth( (int) emptyGlasses.Id);
        if( !hasEmptyHat)
            ClothDAO.AddPurchaseCloth( (int) emptyHat.Id);
    }

    /// <summary>
    /// Adds the purchase cloth.
    /// </summary>
    /// <param name="id_cloth">Identifier cloth.</param>
    public static void AddPurchaseCloth( int id_cloth)
    {
        Cloth_owned c               = new Cloth_owned();
        c.Id_cloth                  = id_cloth;
        c.Id_savegame               = Engine.GetSavegame();
        // Saves a new ownership row under the current savegame without checking whether one
        // already exists.
        c.Save();
    }


    /// <summary>
    /// Gets all with location.
    /// </summary>
    /// <returns>The all with location.</returns>
    /// <param name="buyloc">Buyloc.</param>
    public static List<Cloth_item> GetAllWithLocation( int buyloc, int sex)
    {

        // Reads only the cache and does not call GetAll, so it returns an empty list until the
        // catalogue has been loaded.
        if( clothItems != null)            
            return clothItems.FindAll( c => c.Buy_location == buyloc && c.Sex == sex);        
        
        return new List<Cloth_item>();

    }


    /// <summary>
    /// Gets the cloth equipped.
    /// </summary>
    /// <returns>The cloth equipped.</returns>
    /// <param name="youtuber">Youtuber.</param>
    public static Cloth_item[] GetClothEquipped(YoutuberController youtuber)
    {

        List<Cloth_item> cloths         = new List<Cloth_item>();


        Avatar_pieces pieces = youtuber.avatar.pieces;

		for (int i = 0; i < pieces.Count; i++)
		{
			// Pieces that resolve to null are skipped, so the array can be shorter than the piece
			// list. It keeps the pieces' order.
			Cloth_item cloth = ClothDAO.GetClothByPiece(pieces[i], (int)youtuber.data.Sex);
			if(cloth != null)
			cloths.Add(cloth);

            
        }

        return cloths.ToArray();

    }

    public static Cloth_item getEmpty(CustomizerDAO.ClothType type, int sex)
    {
        // Indexes dClothItems directly, so it throws if GetAll has not run or the type has no
        // bucket. The "empty" item is the one whose store icon path is empty.
        List<Cloth_item> items  = dClothItems[type];
        Cloth_item res          = items.Find(c => c.Sex == sex && c.Store_icon_path == string.Empty);
        return res;
    }

    /// <summary>
    /// Removes the cloth.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public static void RemoveCloth(long id)
    {
        // Deletes every ownership row for this cloth in the current savegame, duplicates included.
        Cloth_owned.DeleteData(c => c.Id_cloth == id && c.Id_savegame == Engine.GetSavegame());
    }



    /// <summary>
    /// Gets the random cloth item not owned.
    /// </summary>
    /// <returns>The random cloth item not owned.</returns>
    /// <param name="sex">Sex.</param>
    public static Cloth_item GetRandomClothItemNotOwned( long sex)
    {
        Cloth_owneds owned                  = new Cloth_owneds();
        owned.FillData(o => o.Id_savegame == Engine.GetSavegame());
        List<long> oids                     = new List<long>();
        foreach( Cloth_owned c in owned)
        {
            oids.Add(c.Id_cloth);
        }

        Cloth_items result              = new Cloth_items();
        // The price must be at most 100 and below (current_house + 1)² × 30. House 0 gives a limit
        // of 30; from house 1 onward (4 × 30 = 120) the 100 cap decides. The item must also be
        // unlocked by house number and youtuber level.
        result.FillData(     o => o.Price <= 100 &&
                             !oids.Contains(o.Id) &&
                             o.Price < Mathf.Pow( Engine.Get().current_house + 1, 2) * 30 &&
                            (o.Sex == sex)  && 
                             (o.Num_house <= Engine.Get().current_house)  && 
                             (o.Level <= Engine.Get().youtuber.GetLevel()),
                             null,
                             1,
                             true);

        // Only the first returned row is used; null when nothing qualifies.
        if( result.Count > 0)
            return result[0];
        return null;
    }


    /// <summary>
    /// Gets all not owned non season.
    /// </summary>
    /// <returns>The all not owned non season.</returns>
    /// <param name="sex">Sex.</param>
    public static Cloth_items GetAllNotOwnedNonSeason( long sex)
    {
        Cloth_owneds owned                  = new Cloth_owneds();
        owned.FillData(o => o.Id_savegame == Engine.GetSavegame());
        List<long> oids                     = new List<long>();
        foreach( Cloth_owned c in owned)
        {
            oids.Add(c.Id_cloth);
        }

        Cloth_items result              = new Cloth_items();
        // Price above 0 excludes free items. Only season-0 items count, and suits are excluded.
        result.FillData(    o => o.Price > 0  &&
                             !oids.Contains(o.Id) &&
                             o.Sex == sex &&
                             o.Season == 0 &&
                            o.Type != (int) CustomizerDAO.ClothType.suit);

        return result;

    }



}
