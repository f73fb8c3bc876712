/*
 * Holds an avatar's sex and its list of pieces, one per cloth type, and edits those pieces against
 * the cloth catalog kept in ClothDAO. Each piece is found by its Enum_type and points at one
 * catalog entry through Id_cloth. Most edit methods first find the catalog entry the piece
 * currently uses, then search entries of the same sex for the next or requested model, variation
 * or color and store that entry's Id. Default resets pieces to their default fields and caches the
 * resolved cloth id per type and sex in a static dictionary shared by all instances. CreateRandom
 * starts from a default avatar and rolls a cloth for each type, using weighted chances and fixed
 * allowed lists per Race.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//--------------------------------------------------
//Contains all the info for an avatar

public class AvatarData
{
    public enum ESex { Male, Female };
	
	public ESex sex;
    /// <summary>
    /// Expected to hold one piece per cloth type. Lookups use Find on Enum_type, and every setter
    /// except SetPiece uses the result without a null check, so a missing type throws.
    /// </summary>
    public DAO.Avatar_pieces pieces;

    //---- BEGIN Default references -------
    public struct ClothSexPair : IEquatable<ClothSexPair>
    {
        public CustomizerDAO.ClothType cloth;
        public AvatarData.ESex sex;
        public ClothSexPair(CustomizerDAO.ClothType _cloth, AvatarData.ESex _sex) { cloth = _cloth; sex = _sex; }

        #region IEquatable<ClothSexPair> implementation
        /// <summary>
        /// Two pairs are equal when both cloth type and sex match. The Dictionary below uses this
        /// comparison through IEquatable.
        /// </summary>
        public bool Equals(ClothSexPair other)
        {
            return (this.cloth == other.cloth) && (this.sex == other.sex);
        }
        #endregion
    }
    /// <summary>
    /// Static and filled lazily by Default. It maps each (cloth type, sex) pair to the cloth id
    /// resolved the first time that pair was seen. Later calls reuse the stored id without looking
    /// at the piece's default fields again.
    /// </summary>
    private static Dictionary<ClothSexPair, long> _defaultAvatarClothReferences;
    //---- END DefaultReferences ---------

    public AvatarData()
    {
        sex = ESex.Male;
        pieces = new DAO.Avatar_pieces(15);

        // Every piece is stamped with the current savegame id.
        int saveGameId = Engine.GetSavegame();
        CustomizerDAO.ClothType[] values = CustomizerDAO.ClothDataValuesHelper;
        for (int i = 0; i < values.Length; ++i)
        {
            CustomizerDAO.ClothType type = values[i];
            DAO.Avatar_piece piece = new DAO.Avatar_piece();
            piece.Enum_type = (int)type;
            piece.Default_color = 0;
            piece.Color = 0;
            // Hair defaults to type 1 and every other type to 0. CreateRandom later reads a hair
            // Type above 0 as not bald.
            piece.Default_type = (type == CustomizerDAO.ClothType.hair ? 1 : 0);
            piece.Default_variation = 0;
            piece.Type = piece.Default_type;
            piece.Variation = 0;
            piece.Id_savegame = saveGameId;
            piece.Id_cloth = 0;
            pieces.Add(piece);
        }

        // Must run after the loop, because Default finds each type's piece and writes into it,
        // including the resolved Id_cloth.
        Default();
    }
    /// <summary>
    /// Stores the given list as the avatar's pieces. Default is not called, so the pieces keep
    /// whatever values they already have.
    /// </summary>
    public AvatarData(DAO.Avatar_pieces pieces, int sex){
        this.pieces = pieces;
        this.sex = (ESex)sex;
    }
    /// <summary>
    /// Builds a fresh default avatar, which also reads the savegame and touches the static cache.
    /// It then replaces that avatar's pieces with field-by-field copies, so edits on the copy do
    /// not change this instance's piece objects.
    /// </summary>
    public AvatarData GetCopy()
    {
        AvatarData new_av_data = new AvatarData();
        new_av_data.pieces = new DAO.Avatar_pieces();
        for (int i = 0; i < pieces.Count; ++i)
        {
            DAO.Avatar_piece old_av_piece = pieces[i];
            DAO.Avatar_piece new_av_piece = new DAO.Avatar_piece();
            new_av_piece.Color = old_av_piece.Color;
            new_av_piece.Default_color = old_av_piece.Default_color;
            new_av_piece.Default_type = old_av_piece.Default_type;
            new_av_piece.Default_variation = old_av_piece.Default_variation;
            new_av_piece.Enum_type = old_av_piece.Enum_type;
            new_av_piece.Id_savegame = old_av_piece.Id_savegame;
            new_av_piece.Id_youtuber = old_av_piece.Id_youtuber;
            new_av_piece.Type = old_av_piece.Type;
            new_av_piece.Id_cloth = old_av_piece.Id_cloth;
            new_av_piece.Variation = old_av_piece.Variation;
            new_av_data.pieces.Add(new_av_piece);
        }
        new_av_data.sex = sex;
        return new_av_data;
    }
    /// <summary>
    /// Picks uniformly, because Random.Range with ints excludes its maximum and so yields an index
    /// from 0 to Count-1. A null or empty list leaves the piece unchanged.
    /// </summary>
    public static void SetRandomPiece(AvatarData a, CustomizerDAO.ClothType type, List<DAO.Cloth_item> possibles)
    {
        if (possibles == null || possibles.Count == 0) return;
        DAO.Cloth_item pick = possibles[UnityEngine.Random.Range(0, possibles.Count)];
        a.SetClothToPiece(type, pick);
    }
    private enum Race
    {
        White,
        Black,
        Yellow
    }
    /// <summary>
    /// First rolls the shared traits: beard, race, glasses, earrings and neck. It then walks every
    /// cloth type, choosing a model, then a texture (Variation), then a color, and finally looks up
    /// the single catalog entry matching all three.
    /// </summary>
    public static AvatarData CreateRandom(ESex _sex)
    {
        AvatarData a = new AvatarData();

        a.sex = _sex;

        bool doBeard = false;
        if (a.sex == ESex.Male)
        {
            // Males get a beard one time in three. Females never roll for one.
            if (UnityEngine.Random.Range(0, 3) == 0) doBeard = true;
        }

        Race r;
        // Values below 0.5 give the first race, values from 0.5 to below 0.75 the second, and the
        // rest the third, a 50/25/25 split.
        float new_random_value = UnityEngine.Random.Range(0.0f, 1.0f);
        if (new_random_value < 0.5f)
        {
            r = Race.White;
        }
        else if (new_random_value < 0.75f)
        {
            r = Race.Black;
        }
        else
        {
            r = Race.Yellow;
        }

        DAO.Cloth_items items = ClothDAO.GetAll();
		// Every random avatar uses the Informal dresscode. It filters shoes, legs and hat, and it
		// selects the informal branch of the neck roll below.
		ClothDAO.Dresscode dresscodeForThisAvatar = ClothDAO.Dresscode.Informal;
        //Determine if we should have Hat
        bool doHat = false;
        //Determine if we should have Glasses
        bool doGlasses = (UnityEngine.Random.Range(0, 15) == 0);

		// Earrings come one time in 22 for males and one time in 10 for females.
		bool doEarings = (a.sex == ESex.Male) ? (UnityEngine.Random.Range(0, 22) == 0) : (UnityEngine.Random.Range(0, 10) == 0);

        bool doNeck = false;
		if (dresscodeForThisAvatar == ClothDAO.Dresscode.Formal)
        {
			if (a.sex == ESex.Male)
			{
				doNeck = false;
			}
			else
			{
				doNeck = (UnityEngine.Random.Range(0, 10) == 0);
			}
        }
        else
        {
			// Under Informal, a neck piece comes one time in 10 for males and one time in 5 for
			// females.
			doNeck = (a.sex == ESex.Male) ? (UnityEngine.Random.Range(0, 10) == 0) : (UnityEngine.Random.Range(0, 5) == 0);
        }

        CustomizerDAO.ClothType type;
        for (int i = 0; i < CustomizerDAO.ClothDataValuesHelper.Length; i++)
        {
            type = CustomizerDAO.ClothDataValuesHelper[i];

            // Types with no catalog entries for this sex are skipped and keep their default piece.
            List<DAO.Cloth_item> options = ClothDAO.GetCloth(type, (int)a.sex);
            if (options.Count == 0) continue;

            int selectedModel = -1;
            int selectedTexture = -1;
            int selectedColor = -1;

            if (type == CustomizerDAO.ClothType.shoes ||
                type == CustomizerDAO.ClothType.legs || type == CustomizerDAO.ClothType.hat)
            {
                // doHat is never set to true above, so the hat keeps its default piece.
                if (type == CustomizerDAO.ClothType.hat && doHat == false) continue;

                // These three types draw from the whole catalog, filtered by sex, type, dresscode
                // and the character-creation flag. They are assigned directly and skip the model,
                // texture and color steps below.
                List<DAO.Cloth_item> piecePossibles = items.FindAll(delegate (DAO.Cloth_item c)
                {
                    return (c.Sex == (int)a.sex) && (c.Type == (int)type) && (c.Dresscode == (int)dresscodeForThisAvatar) &&
               c.Is_in_character_creation == 1;
                });
                SetRandomPiece(a, type, piecePossibles);
                continue;
            }
            else if (type == CustomizerDAO.ClothType.eyes)
            {
                int[] possible_models = null;

                if (r == Race.White)
                {
                    possible_models = new int[] { 0, 2, 3 };
                }
                else if (r == Race.Black)
                {
                    possible_models = new int[] { 0, 2 };
                }
                else if (r == Race.Yellow)
                {
                    possible_models = new int[] { 1, 3 };
                }

                if (possible_models != null)
                {
                    // The eye model comes from the race's fixed list, not from the catalog. If
                    // that model has no catalog entry, the final lookup finds nothing and the eyes
                    // keep their default.
                    if (possible_models.Length > 0) selectedModel = possible_models[UnityEngine.Random.Range(0, possible_models.Length)];
                }
            }
            else if (type == CustomizerDAO.ClothType.piercing)
            {
                if (doEarings)
                {
                    // Starting the range at 1 skips options[0], leaving model 0 to mean nothing.
                    // For example, with 4 options the index falls from 1 to 3.
                    selectedModel = (int)options[UnityEngine.Random.Range(1, options.Count)].Model;   // 1 for 2nd model
                }
                else
                {
                    selectedModel = 0; //nothing
                }
            }
            else if (type == CustomizerDAO.ClothType.glasses)
            {
                if (doGlasses)
                {
                    selectedModel = (int)options[UnityEngine.Random.Range(1, options.Count)].Model;
                }
                else
                {
                    selectedModel = 0; //nothing
                }
            }
            else if (type == CustomizerDAO.ClothType.beard)
            {
                if (doBeard)
                {
                    selectedModel = (int)options[UnityEngine.Random.Range(1, options.Count)].Model;
                }
                else
                {
                    selectedModel = 0; //nothing
                }
            }
            else if (type == CustomizerDAO.ClothType.neck)
            {
                if (doNeck)
                {
                    selectedModel = (int)options[UnityEngine.Random.Range(1, options.Count)].Model;
                }
                else
                {
                    selectedModel = 0; //nothing
                }
            }
            else if (type == CustomizerDAO.ClothType.hair)
            {
                // Excluded hair models depend on sex: 7 to 10 for males, and 7, 9 and 10 for
                // females. White and Yellow avatars draw only from the remaining models, while
                // Black avatars draw from any option.
                List<int> optionsAvailable = new List<int>();

                List<int> notAllowedHairSexMale = new List<int>() { 7, 8, 9, 10 };
                List<int> notAllowedHairSexFemale = new List<int>() { 7, 9, 10 };

                List<int> finalNotAllowedHairSex;
                if (a.sex == ESex.Male) finalNotAllowedHairSex = notAllowedHairSexMale;
                else finalNotAllowedHairSex = notAllowedHairSexFemale;

                if (r == Race.White || r == Race.Yellow)
                {
                    //get what is allowed
                    for (int possibleI = 0; possibleI < options.Count; ++possibleI)
                    {
                        int possibleHairModel = (int)options[possibleI].Model;

                        if (!finalNotAllowedHairSex.Contains(possibleHairModel))
                        {
                            optionsAvailable.Add(possibleHairModel);
                        }
                    }

                    // optionsAvailable gets one model per catalog entry, so a model with more
                    // entries is more likely to be picked.
                    selectedModel = optionsAvailable[UnityEngine.Random.Range(0, optionsAvailable.Count)];
                }
                else
                {
                    selectedModel = (int)options[UnityEngine.Random.Range(0, options.Count)].Model;
                }
            }
            else
            {
                // Picking a random entry rather than a distinct model weights each model by how
                // many variation and color entries it has.
                selectedModel = (int)options[UnityEngine.Random.Range(0, options.Count)].Model;
            }

            // Entries of the chosen model. The texture is drawn from their variations, and the
            // color from the entries that match both model and texture.
            List<DAO.Cloth_item> filterOptions = options.FindAll(delegate (DAO.Cloth_item c)
            {
                return c.Model == selectedModel;
            });


            // The mouth texture comes from a fixed list per race and sex instead of from the
            // catalog entries.
            if (type == CustomizerDAO.ClothType.mouth)
            {
                int[] possible_mouth_textures = null;
                if (r == Race.White)
                {
                    if(a.sex == ESex.Male) possible_mouth_textures = new int[] { 0, 2, 5, 6 };
                    else possible_mouth_textures = new int[] { 0, 2, 3, 5, 6 };
                }
                else if (r == Race.Yellow)
                {
                    if (a.sex == ESex.Male) possible_mouth_textures = new int[] { 0, 2, 5, 6 };
                    else possible_mouth_textures = new int[] { 0, 2, 3, 5, 6 };
                }
                else if (r == Race.Black)
                {
                    if (a.sex == ESex.Male) possible_mouth_textures = new int[] { 1, 3, 4 };
                    else possible_mouth_textures = new int[] { 1, 3, 4 };
                }
                if (possible_mouth_textures != null)
                {
                    if (possible_mouth_textures.Length > 0) selectedTexture = possible_mouth_textures[UnityEngine.Random.Range(0, possible_mouth_textures.Length)];
                }
            }
            else
            {
                selectedTexture = (int)filterOptions[UnityEngine.Random.Range(0, filterOptions.Count)].Variation;
            }

            List<DAO.Cloth_item> filterOptionsColor = options.FindAll(delegate (DAO.Cloth_item c)
            {
                return (c.Model == selectedModel) && (c.Variation == selectedTexture);
            });

            if (type == CustomizerDAO.ClothType.skin)
            {
                int[] possible_skin_colors = null;
                
				// In the Halloween season, skin colors 11 to 21 replace the race lists.
				if (SeasonCustomizer.GetCurrentSeason() == SeasonCustomizer.SeasonName.Halloween)
                {
                    possible_skin_colors = new int[] { 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21 };
                }
                else
                {
                    if (r == Race.White)
                    {
                        possible_skin_colors = new int[] { 7, 8, 9, 10 };
                    }
                    else if (r == Race.Black)
                    {
                        possible_skin_colors = new int[] { 3, 4, 5, 6 };
                    }
                    else if (r == Race.Yellow)
                    {
                        possible_skin_colors = new int[] { 0, 1, 2, 3 };
                    }
                }
                if (possible_skin_colors != null)
                {
                    if (possible_skin_colors.Length > 0) selectedColor = possible_skin_colors[UnityEngine.Random.Range(0, possible_skin_colors.Length)];
                }
            }
            else if (type == CustomizerDAO.ClothType.hair)
            {
                if (r == Race.White || r == Race.Yellow)
                {
                    selectedColor = (int)filterOptionsColor[UnityEngine.Random.Range(0, filterOptionsColor.Count)].Color;
                }
                else if (r == Race.Black)
                {
                    // Hair color for this race comes from a fixed list. It is not checked against
                    // the colors the chosen model and texture actually offer.
                    List<int> possible_hair_colors = new List<int> { 1, 2, 4 };
                    selectedColor = possible_hair_colors[UnityEngine.Random.Range(0, possible_hair_colors.Count)];
                }
            }
            else
            {
                selectedColor = (int)filterOptionsColor[UnityEngine.Random.Range(0, filterOptionsColor.Count)].Color;
            }

            // Needs an exact match on model, variation and color. For example, if a listed skin
            // color does not exist for the chosen model and texture, nothing is found and the
            // piece keeps its default.
            DAO.Cloth_item filteredCloth = options.Find(delegate (DAO.Cloth_item c)
            {
                return (c.Model == selectedModel) && (c.Variation == selectedTexture) && (c.Color == selectedColor);
            });

            if (filteredCloth != null)
            {
                // Only Id_cloth changes. The piece's Type, Variation and Color fields keep their
                // default values.
                a.SetPieceDirect(type, (int)filteredCloth.Id);
            }
        }

        if (doBeard == true)
        {
            DAO.Avatar_piece hairPiece = a.GetPiece(CustomizerDAO.ClothType.hair);
            // The loop above never changes Type, so on an avatar built here the hair still holds
            // its default of 1 and this check passes.
            if (hairPiece.Type > 0) // not bald
            {
                DAO.Cloth_item hairCloth = ClothDAO.GetCloth(CustomizerDAO.ClothType.hair, (int)a.sex).Find(delegate (DAO.Cloth_item c)
                {
                    return c.Id == hairPiece.Id_cloth;
                });

                if (hairCloth != null)
                {
                    // Gives the beard the hair's color. If the beard's model and texture lack that
                    // color, SetColor falls back to their lowest color.
                    a.SetColor(CustomizerDAO.ClothType.beard, (int)hairCloth.Color);
                }
            }
        }
        return a;
    }
    public static AvatarData CreateRandom()
    {
        ESex sex;
        // Male and female each have a 50% chance.
        if (UnityEngine.Random.Range(0, 2) == 0) sex = ESex.Male;
        else sex = ESex.Female;
        return CreateRandom(sex);
    }

    /// <summary>
    /// Resets Type, Variation and Color to the piece's defaults for every cloth type. It then sets
    /// Id_cloth from the static cache, resolving and storing the id the first time a type and sex
    /// pair is seen. A type with no piece in the list throws.
    /// </summary>
    public void Default()
    {
        if (_defaultAvatarClothReferences == null) _defaultAvatarClothReferences = new Dictionary<ClothSexPair, long>(15 * 2);
        foreach (CustomizerDAO.ClothType type in CustomizerDAO.ClothDataValuesHelper)
        {
            DAO.Avatar_piece pieceAvatar = pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)type; });

            pieceAvatar.Type = pieceAvatar.Default_type;
            pieceAvatar.Variation = pieceAvatar.Default_variation;
            pieceAvatar.Color = pieceAvatar.Default_color;

            ClothSexPair combination = new ClothSexPair(type, sex);
            if (_defaultAvatarClothReferences.ContainsKey(combination))
            {
                pieceAvatar.Id_cloth = _defaultAvatarClothReferences[combination];
            }
            else
            {
                // The ContainsKey check above keeps Add from receiving a duplicate key.
                pieceAvatar.Id_cloth = CustomizerDAO.GetClothIDFromAvatarPieceOld(pieceAvatar, (int)sex);
                _defaultAvatarClothReferences.Add(combination, pieceAvatar.Id_cloth);
            }
        }
    }

    public void BackToOriginalPieces(int id)
    {
        // Replaces the pieces with the list loaded for the given id. The sex field is left as it
        // is.
        pieces = AvataDataDAO.GetAvatarPieces(id);
    }

    public void ChangeSex()
    {
        if (sex == ESex.Female) sex = ESex.Male;
        else sex = ESex.Female;

        // Cloth ids belong to sex-specific catalog entries, so switching sex resets every piece to
        // the defaults for the new sex.
        Default();
    }


    /// <summary>
    /// Steps to the next or previous color within the current model and variation, wrapping around.
    /// For example, with colors {0,2,3}: from 3 with dir 1 it goes to 4, wraps to 0 and finds 0;
    /// from 0 with dir -1 it wraps to 3. Only Id_cloth is updated.
    /// </summary>
    public void ChangeColor(CustomizerDAO.ClothType t, int dir = 1)
    {
        DAO.Avatar_piece currentPiece = pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)t; });

        DAO.Cloth_item currentCloth = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c)
            {
                return (c.Sex == (int)(sex)) && (c.Id == currentPiece.Id_cloth);
            });

        if (currentCloth == null) return;

        List<DAO.Cloth_item> sexClothes = ClothDAO.dClothItems[t].FindAll(delegate (DAO.Cloth_item c)
        {
            return c.Sex == (int)(sex);
        });

        List<DAO.Cloth_item> filterClothes = sexClothes.FindAll(delegate (DAO.Cloth_item c)
        {
            return (c.Model == currentCloth.Model) && (c.Variation == currentCloth.Variation);
        });

        int maxColorToLook = -1;
        for (int i = 0; i < filterClothes.Count; ++i)
        {
            if (filterClothes[i].Color > maxColorToLook)
            {
                maxColorToLook = (int)filterClothes[i].Color;
            }
        }
        if (maxColorToLook == -1) return;

        int nextColorToLook = (int)currentCloth.Color;
        // With dir of 1 or -1, every color from 0 to the maximum is tried in turn, including the
        // current one. The current one always matches, so the loop ends.
        while (true)
        {
            nextColorToLook += dir;
            if (nextColorToLook > maxColorToLook) nextColorToLook = 0;
            if (nextColorToLook < 0) nextColorToLook = maxColorToLook;

            DAO.Cloth_item colorToEquip = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c)
            {
                return (c.Sex == (int)sex) && (c.Model == currentCloth.Model) && (c.Variation == currentCloth.Variation) && (c.Color == nextColorToLook);
            });

            if (colorToEquip != null)
            {
                currentPiece.Id_cloth = colorToEquip.Id;
                break;
            }
        }
    }

    /// <summary>
    /// Cycles through the variations of the current model the same way ChangeColor cycles colors.
    /// It takes the first catalog entry with the new variation, so the color can change too.
    /// </summary>
    public void ChangeVariation(CustomizerDAO.ClothType t, int dir = 1)
    {
        DAO.Avatar_piece currentPiece = pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)t; });

        DAO.Cloth_item currentCloth = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c)
            {
                return (c.Sex == (int)(sex)) && (c.Id == currentPiece.Id_cloth);
            });

        if (currentCloth == null) return;

        DAO.Cloth_item currentEquippedCloth = ClothDAO.dClothItems[t].FindAll(delegate (DAO.Cloth_item c)
        {
            return c.Sex == (int)(sex);
        }).Find(delegate (DAO.Cloth_item c)
        {
            return (c.Id == currentPiece.Id_cloth);
        });

        if (currentEquippedCloth == null) return;

        List<DAO.Cloth_item> sexClothes = ClothDAO.dClothItems[t].FindAll(delegate (DAO.Cloth_item c)
        {
            return c.Sex == (int)(sex);
        });

        List<DAO.Cloth_item> filterClothes = sexClothes.FindAll(delegate (DAO.Cloth_item c)
        {
            return (c.Model == currentEquippedCloth.Model);
        });

        int maxVariationToLook = -1;
        for (int i = 0; i < filterClothes.Count; ++i)
        {
            if (filterClothes[i].Variation > maxVariationToLook)
            {
                maxVariationToLook = (int)filterClothes[i].Variation;
            }
        }
        if (maxVariationToLook == -1) return;
        if (currentCloth == null) return;

        int nextVariationToLook = (int)currentCloth.Variation;
        while (true)
        {
            nextVariationToLook += dir;
            if (nextVariationToLook > maxVariationToLook) nextVariationToLook = 0;
            if (nextVariationToLook < 0) nextVariationToLook = maxVariationToLook;

            DAO.Cloth_item clothToEquip = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c)
            {
                return (c.Sex == (int)sex) && (c.Model == currentCloth.Model) && (c.Variation == nextVariationToLook);
            });

            if (clothToEquip != null)
            {
                currentPiece.Id_cloth = clothToEquip.Id;
                break;
            }
        }
    }

    /// <summary>
    /// Cycles through the models available for this sex, wrapping around at the highest model
    /// number. It equips the first catalog entry of the new model. Nothing changes when the current
    /// cloth is not in the catalog for this sex.
    /// </summary>
    public void ChangePiece(CustomizerDAO.ClothType t, int dir = 1)
    {
        DAO.Avatar_piece currentPiece = pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)t; });

        DAO.Cloth_item currentCloth = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c)
            {
                return (c.Sex == (int)(sex)) && (c.Id == currentPiece.Id_cloth);
            });

        int maxModelToLook = -1;
        List<DAO.Cloth_item> sexClothes = ClothDAO.dClothItems[t].FindAll(delegate (DAO.Cloth_item c)
        {
            return c.Sex == (int)(sex);
        });


        //calculate max value
        for (int i = 0; i < sexClothes.Count; ++i)
        {
            if (sexClothes[i].Model > maxModelToLook)
            {
                maxModelToLook = (int)sexClothes[i].Model;
            }
        }

        if (maxModelToLook == -1 || currentCloth == null) return;

        int nextModelToLook = (int)currentCloth.Model;
        while (true)
        {
            nextModelToLook += dir;
            if (nextModelToLook > maxModelToLook) nextModelToLook = 0;
            if (nextModelToLook < 0) nextModelToLook = maxModelToLook;

            DAO.Cloth_item clothToEquip = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c)
            {
                return (c.Sex == (int)sex) && (c.Model == nextModelToLook);
            });

            if (clothToEquip != null)
            {
                currentPiece.Id_cloth = clothToEquip.Id;
                break;
            }
        }
    }

    /// <summary>
    /// Returns null when no piece has this cloth type.
    /// </summary>
    public DAO.Avatar_piece GetPiece(CustomizerDAO.ClothType t)
    {
        return pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)t; });
    }

    /// <summary>
    /// Copies the cloth's id, variation and color into the piece. The piece's Type is left
    /// untouched.
    /// </summary>
    public void SetClothToPiece(CustomizerDAO.ClothType pieceType, DAO.Cloth_item cloth)
    {
        DAO.Avatar_piece currentPiece = pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)pieceType; });

        currentPiece.Id_cloth = cloth.Id;
        currentPiece.Variation = cloth.Variation;
        currentPiece.Color = cloth.Color;
    }

    public void SetPieceDirect(CustomizerDAO.ClothType t, int id_cloth)
    {
        DAO.Avatar_piece currentPiece = pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)t; });

        currentPiece.Id_cloth = id_cloth;
    }

    /// <summary>
    /// Equips the first catalog entry of the given model for this sex. It does nothing if the piece
    /// or the model is missing.
    /// </summary>
    public void SetPiece(CustomizerDAO.ClothType t, int model)
    {
        DAO.Avatar_piece currentPiece = pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)t; });

        if (currentPiece != null)
        {
            DAO.Cloth_item pieceCloth = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c)
                {
                    return (c.Sex == (int)sex) && (c.Model == model);
                });
            if (pieceCloth != null)
            {
                currentPiece.Id_cloth = pieceCloth.Id;
            }
        }
    }


    /// <summary>
    /// Tries the requested variation on the current model first. Otherwise it falls back to the
    /// lowest variation that model has and calls itself once; that call finds an exact match,
    /// because the lowest value came from an existing entry. For example, with variations {2,0,1},
    /// a request for 5 ends on 0.
    /// </summary>
    public void SetVariation(CustomizerDAO.ClothType t, int variation)
    {
        DAO.Avatar_piece currentPiece = pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)t; });

        DAO.Cloth_item currentCloth = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c)
        {
            return (c.Sex == (int)sex) && (c.Id == currentPiece.Id_cloth);
        });

        if (currentCloth == null) return;

        DAO.Cloth_item clothVariation = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c)
        {
            return (c.Sex == (int)sex) && (c.Model == currentCloth.Model) && (c.Variation == variation);
        });
        if (clothVariation != null)
        {
            currentPiece.Id_cloth = clothVariation.Id;
        }
        else
        {
            int minVariation = -1;
            int minCacheCounter = 0;
            List<DAO.Cloth_item> sexClothes = ClothDAO.dClothItems[t].FindAll(delegate (DAO.Cloth_item c)
            {
                return c.Sex == (int)sex;
            });
            List<DAO.Cloth_item> filterClothes = sexClothes.FindAll(delegate (DAO.Cloth_item c)
            {
                return (c.Model == currentCloth.Model);
            });

            for (int i = 0; i < filterClothes.Count; ++i)
            {
                // The first element seeds the minimum, and the counter only marks that first pass.
                // This means a variation of -1 never has to act as a starting value.
                if (minCacheCounter == 0) minVariation = (int)filterClothes[i].Variation;

                if (filterClothes[i].Variation < minVariation)
                {
                    minVariation = (int)filterClothes[i].Variation;
                }
                minCacheCounter++;
            }
            if (minVariation != -1)
            {
                SetVariation(t, minVariation);
            }
        }
    }

    /// <summary>
    /// Works like SetVariation but on colors, keeping the current model and variation. For example,
    /// a request for color 9 where only {1,4} exist ends on color 1.
    /// </summary>
    public void SetColor(CustomizerDAO.ClothType t, int color)
    {
        DAO.Avatar_piece currentPiece = pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)t; });

        DAO.Cloth_item currentCloth = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c)
        {
            return (c.Sex == (int)sex) && (c.Id == currentPiece.Id_cloth);
        });
        if (currentCloth == null) return;

        DAO.Cloth_item clothVariation = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c)
        {
            return (c.Sex == (int)sex) && (c.Model == currentCloth.Model) && (c.Variation == currentCloth.Variation) && (c.Color == color);
        });

        if (clothVariation != null)
        {
            currentPiece.Id_cloth = clothVariation.Id;
        }
        else
        {
            int minColor = -1;
            int minCacheCounter = 0;
            List<DAO.Cloth_item> sexClothes = ClothDAO.dClothItems[t].FindAll(delegate (DAO.Cloth_item c)
            {
                return c.Sex == (int)sex;
            });
            List<DAO.Cloth_item> filterClothes = sexClothes.FindAll(delegate (DAO.Cloth_item c)
            {
                return (c.Model == currentCloth.Model) && (c.Variation == currentCloth.Variation);
            });

            for (int i = 0; i < filterClothes.Count; ++i)
            {
                if (minCacheCounter == 0) minColor = (int)filterClothes[i].Color;
                if (filterClothes[i].Color < minColor)
                {
                    minColor = (int)filterClothes[i].Color;
                }
                minCacheCounter++;
            }
            if (minColor != -1)
            {
                SetColor(t, minColor);
            }
        }
    }

    /// <summary>
    /// Returns the prefab path of the piece's cloth and writes its texture path into texture.
    /// </summary>
    public string GetGenericPartAndTexture(ref string texture, CustomizerDAO.ClothType t)
    {
        string prefabName = string.Empty;

        // Loads the catalog first if it has not been built yet.
        if (ClothDAO.dClothItems == null) ClothDAO.GetAll();

        DAO.Avatar_piece piece = pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)t; });

        List<DAO.Cloth_item> pieceModels = ClothDAO.dClothItems[t];
        if (pieceModels != null)
        {
            // Matches on the id alone, without filtering by sex.
            DAO.Cloth_item cloth = pieceModels.Find(delegate (DAO.Cloth_item c) { return c.Id == piece.Id_cloth; });

            // When the stored id is not in the catalog, the piece is reset to type, variation and
            // color 0 and its id is resolved again. If that still fails, an empty string is
            // returned and texture is left as the caller passed it.
            if(cloth == null)
            {
                piece.Type = 0;
                piece.Variation = 0;
                piece.Color = 0;
                piece.Id_cloth = CustomizerDAO.GetClothIDFromAvatarPieceOld(piece, (int)sex);
                cloth = ClothDAO.dClothItems[t].Find(delegate (DAO.Cloth_item c) { return c.Id == piece.Id_cloth; });
                if (cloth != null)
                {
                    texture = cloth.Path_texture;
                    return cloth.Path_prefab;
                }
                return string.Empty;
            }

            prefabName = cloth.Path_prefab;
            texture = cloth.Path_texture;
        }
        else
        {
            Debug.LogWarning("Warning! clothItems List NULL. The given key t " + t + " was not present in the dictionary");
        }
        return prefabName;
    }

    /// <summary>
    /// Returns white when the piece has no catalog entry or its hex is empty.
    /// </summary>
    public Color GetCurrentColor(CustomizerDAO.ClothType t)
    {
        Color color = Color.white;

        DAO.Avatar_piece piece = pieces.Find(delegate (DAO.Avatar_piece o) { return o.Enum_type == (int)t; });

        DAO.Cloth_item cloth = ClothDAO.GetClothByPiece(piece, (int)sex);

        if (cloth == null || cloth.Color_hex == string.Empty)
        {
            return Color.white;
        }

        color = CustomizerDAO.hexToColor(cloth.Color_hex);

        // Unity's Color * float scales all four channels, alpha included. For example, a channel
        // of 0.8 becomes 1.0, and anything above 0.8 goes past 1.
        color *= 1.25f;

        return color;
    }
    
    public string GetAvatarPath()
    {
        return "Animator/SKELETON";
    }

    /// <summary>
    /// Equips every catalog entry for this sex with dresscode Disfraz, dresscode color Chef and the
    /// chosen variation. Each entry goes onto the piece of its own Type, so a later entry of the
    /// same type overwrites an earlier one.
    /// </summary>
    public void SetRopaDeCocina()
    {
        int randVariation = UnityEngine.Random.Range(0, 2);
        if (pieces.Count > 0)
        {
            // With pieces present, the variation is the parity of the first piece's Id_youtuber,
            // so the same value always gives the same outfit. For example, 7 gives variation 1 and
            // 12 gives variation 0.
            randVariation = (int)(pieces[0].Id_youtuber % 2);
        }

        List<DAO.Cloth_item> piecesRopaDeCocina = ClothDAO.GetAll().FindAll(delegate (DAO.Cloth_item c) { return c.Dresscode == (int)ClothDAO.Dresscode.Disfraz && c.Dresscode_color == (int)ClothDAO.DresscodeColor.Chef && c.Sex == (int)sex && c.Variation == randVariation; });
        for (int i = 0; i < piecesRopaDeCocina.Count; i++){
            SetClothToPiece((CustomizerDAO.ClothType)piecesRopaDeCocina[i].Type, piecesRopaDeCocina[i]);
        }
    }
}
