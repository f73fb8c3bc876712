/*
 * Creates, stores and loads the clothing pieces that make up a youtuber's avatar, each stamped
 * with the savegame and youtuber ids used to find them again. Pieces come from a random generator,
 * from one of the presets in the two parallel arrays, or from copies of an existing set. Only
 * SaveAvatar and InsertMultipleAvatarPieces write pieces; CreateRandom and CreateCustom return
 * unsaved pieces.
 */
using System.Collections.Generic;
using UnityEngine;
using DAO;
using System;
using static AvatarData;

public class AvataDataDAO
{

    public AvataDataDAO()
    {
    }

	//GUARDA TU AVATAR

    public static void SaveAvatar(AvatarData avatar, int id_youtuber)
    {
        // A null avatar is ignored without error.
        if (avatar == null)
            return;

        foreach(DAO.Avatar_piece it in avatar.pieces)
        {
            // Each piece is reassigned to the current savegame and the given youtuber, overriding
            // any ids it already had.
            it.Id_savegame = Engine.GetSavegame();
            it.Id_youtuber = id_youtuber;
            it.Save();
        }
    }
	
	//OBTEN AVATAR
    public static Avatar_pieces GetAvatarPieces(int id)
    {
        Avatar_pieces temp = new Avatar_pieces(15);
        // Loads every stored piece of the youtuber with this id in the current savegame.
        temp.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Id_youtuber == id);

        return temp;
    }

	//CREA UNO RANDOM
    public static Avatar_pieces CreateRandom(Youtuber data)
    {
        // The stored Sex number is cast to ESex to choose the random body; the pieces are tagged
        // with the youtuber's ids but left unsaved.
        AvatarData avatar = AvatarData.CreateRandom((ESex)data.Sex);

        Avatar_pieces p = avatar.pieces;
        foreach(Avatar_piece it in p)
        {
            it.Id_youtuber = data.Id;
            it.Id_savegame = data.Id_savegame;
        }
      
        return p;
    }

    //Funcion de creacion de custom avatars, aqui van los ids de cloth items que !TIENEN QUE SER CORRECTOS! o crasharan.

    public static string[] custom_avatars_pieces = new string[5] {
            "1#1334,1338,832,1351,564,1105,777,590,591,602,603,604,613,633,646",
            "0#459,34,49,52,68,960,761,90,91,102,104,120,123,144,157",
            "1#1334,1336,530,533,564,679,776,590,591,602,603,604,613,633,646",
            "0#16,36,49,53,68,967,86,90,91,102,1274,120,127,144,157",
            "1#1334,1336,834,550,564,573,776,590,591,602,603,604,613,633,651"
        };

    /// <summary>
    /// Names are indexed the same way as custom_avatars_pieces, and both arrays hold five entries.
    /// </summary>
    public static string[] custom_avatars_names = new string[5] {
            "Selvina",
            "Tobias",
            "Wild Orin",
            "Grummel",
            "Lunetta"
        };

    /// <summary>
    /// List(string) custom_avatar_pieces debe tener la cadena 0 la sexo del youtuber,/
    /// la cadena entera contiene la informacion de la ropa de este yt.
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static Avatar_pieces CreateCustom(Youtuber data, int num)
    {            
        // The preset splits at '#' into the sex number before it and the comma-separated cloth ids
        // after it; a num outside 0 to 4 throws IndexOutOfRangeException.
        string[] cachos = custom_avatars_pieces[num].Split("#".ToCharArray());


        Avatar_pieces pieces = new Avatar_pieces();

        Cloth_items clothes = new Cloth_items();
        // Only cloth rows whose Id appears in the id list are loaded, and each one becomes one
        // piece.
        clothes.FillData(o => DAO.DAOExcel.valueInList(o.Id, cachos[1]));

        foreach (Cloth_item it in clothes)
        {
            Avatar_piece p = new Avatar_piece();
            p.Enum_type = it.Type;
            p.Type = it.Model;
            p.Variation = it.Variation;
            p.Color = it.Color;
            // The default fields are zeroed for preset pieces.
            p.Default_type = 0;
            p.Default_variation = 0;
            p.Default_color = 0;
            p.Id_youtuber = data.Id;
            p.Id_savegame = data.Id_savegame;

            pieces.Add(p);
        }

        Avatar_pieces ret = pieces;

        // The youtuber itself is changed and saved here, with its sex and name overwritten from
        // the preset, while the returned pieces stay unsaved.
        data.Sex = int.Parse(cachos[0]);
        data.Name = custom_avatars_names[num];
        data.Save();

        return ret;
    }

	
	//RUTAS
    public static string GetAnimatorControllerPath()
    {
        return "Animator/Bip Controller";
    }

    public static string GetAvatarPath()
    {
        return "Animator/SKELETON";
    }

    /// <summary>
    /// Saves a new copy of each piece with Id set to 0 and every other field copied. The input
    /// collection is returned as given, not the copies.
    /// </summary>
    public static Avatar_pieces InsertMultipleAvatarPieces(Avatar_pieces data)
    {
      

		
        foreach (Avatar_piece a in data)
        {
            Avatar_piece g = new Avatar_piece();
            g.Id = 0;
            g.Color = a.Color;
            g.Default_color = a.Default_color;
            g.Default_type = a.Default_type;
            g.Default_variation = a.Default_variation;
            g.Enum_type = a.Enum_type;
            g.Id_savegame = a.Id_savegame;
            g.Id_youtuber = a.Id_youtuber;
            g.Type = a.Type;
            g.Variation = a.Variation;
            g.Id_cloth = a.Id_cloth;
            g.Save();
        }

        return data;
    }
}
