/*
 * Provides static queries and updates over the instrument catalogue, the player's owned-instrument
 * records, genre suitability rows and recorded technique rows. The full catalogue, the owned set
 * and the genre table are loaded lazily into static fields and reused until cleared. Most
 * ownership queries first collect instrument ids from Instrument_owned rows, then filter
 * Instrument_data by those ids. Store and upgrade views also filter on the youtuber's level or on
 * the Previous_instrument chain. Init clears only the catalogue and owned-set caches; the genre
 * table and the per-family usage counts stay loaded once built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DAO;
using System.Linq;



public class InstrumentDAO
{
    /// <summary>
    /// Lazily built catalogue cache, sorted by family and then Min_level; GetInstrument and
    /// calculeInstrumentsUsed read it after GetAllInstruments has filled it.
    /// </summary>
    private static Instrument_datas _allInstruments;
    /// <summary>
    /// Per-family count of videos, indexed by InstrumentFamilyType value; built once by
    /// calculeInstrumentsUsed and not cleared by Init.
    /// </summary>
    private static int[] _familyInstrumentsUsed;
    /// <summary>
    /// Owned-instrument cache; PurchaseInstrument and Init set it to null so the next
    /// GetAllOwnedInstruments call rebuilds it.
    /// </summary>
    private static Instrument_datas _allOwnedInstruments;
    private static Adecuation_instrument_genres _adecuationInstGenres;
	
    public enum Instrument
    {
        None = 0,
        Micro1,
        Micro2,
        Micro3,
        Ukelele,
        GuitarAcoustic1,
		GuitarElectric1,
        GuitarGibsonFlying,
		GuitarDoubleNeck,
        Piano1,
        Piano2,
        Piano3,
        SynthAnalog1,
        SynthAnalog2,
        RithmBox1,
        RithmBox2,
        Bass1,
        Bass2,
        Bass3,
        Harmonica,
        Trumpet1,
        Trumpet2,
        Saxo1,
        Saxo2,
        Violin1,
        Violin2,
        Violin3,
        Djembe1,
        Djembe2,
        Drums1,
        Drums2

    };

    public enum InstrumentFamilyType
    {
        Micros = 0,
        Guitars = 1,
        Basses = 2,
        Drums = 3,
        Keyboards = 4,
        Groovebox = 5,
        Horns = 6,
        Strings = 7
    };
    // Technique numbers (Tecnica_num) start at 1.
    public enum TacticNum { First = 1 }



	public static Instrument_datas GetAllInstruments()
	{
        // Built only on first use or after Init; later calls return the same sorted instance.
        if(_allInstruments == null)
        {
            _allInstruments = new Instrument_datas();
            // The comparer orders by Instrument_family first and breaks ties with Min_level, so
            // each family's instruments run from lowest to highest required level.
            _allInstruments.FillData(null, delegate(Instrument_data p1, Instrument_data p2) {
                int res = p1.Instrument_family.CompareTo(p2.Instrument_family);
                if(res != 0)
                {
                    return res;
                }
                res = p1.Min_level.CompareTo(p2.Min_level);
                return res;
            });
        }
       

        return _allInstruments;
       
	}

    public static string GetFamilyDescription(InstrumentFamilyType fam)
    {
        // The key uses the enum name unchanged, so Guitars looks up "descripcion_family_Guitars".
        return LocaleManager.getLiteral("descripcion_family_" + fam.ToString());
    }
    public static string GetFamilyName(InstrumentFamilyType fam)
    {
        return LocaleManager.getLiteral("name_family_" + fam.ToString());
    }

    public static string GetInstrumentName(Instrument ins)
    {
        // Unlike the family keys, the enum name is lowercased: GuitarAcoustic1 becomes
        // "instrument_name_guitaracoustic1".
        return LocaleManager.getLiteral("instrument_name_"+ins.ToString().ToLower());
    }

    /// <summary>
    /// Reads every Instrument_owned row regardless of purchase state and returns their instrument
    /// ids; the callers below use it to test ownership by id.
    /// </summary>
    static List<long> GetInstrumentOwnedsIds()
    {
        Instrument_owneds ownedInstruments = new Instrument_owneds();
        ownedInstruments.GetAll();
        List<long> ids = new List<long>();
        foreach (Instrument_owned o in ownedInstruments)
        {
            ids.Add(o.Id_instrument);
        }
        return ids;
    }
  
    public static Instrument_datas GetAllOwnedInstruments()
    {
        if(_allOwnedInstruments == null)
        {
            // Ids are read once when the cache is built, so purchases made later are seen only
            // after the cache is set to null.
            List<long> ids = GetInstrumentOwnedsIds();

            _allOwnedInstruments = new Instrument_datas();
            _allOwnedInstruments.FillData(delegate(Instrument_data o)
            {
                return ids.Contains(o.Id);
            }, delegate(Instrument_data p1, Instrument_data p2) {
                int res = p1.Instrument_family.CompareTo(p2.Instrument_family);
                if (res != 0)
                {
                    return res;
                }
                res = p1.Min_level.CompareTo(p2.Min_level);
                return res;
            });
        }
       

        return _allOwnedInstruments;
    }
    /// <summary>
    /// Lazily loaded genre suitability table, ordered by Id; Init does not reset it.
    /// </summary>
    public static Adecuation_instrument_genres AdecuationInstGenres
    {
        get
        {
            if (_adecuationInstGenres == null)
            {
                _adecuationInstGenres = new Adecuation_instrument_genres();
                _adecuationInstGenres.FillData(null, delegate(Adecuation_instrument_genre p1, Adecuation_instrument_genre p2) {
                    int res = p1.Id.CompareTo(p2.Id);
                    return res;
                });
            }
            return _adecuationInstGenres;
        }
    }


    public static void Init()
    {
        _allInstruments = null;
        _allOwnedInstruments = null;
    }


    public static Instrument_data GetInstrument(long id)
    {
        // Called for its side effect of filling _allInstruments before the field is used directly.
        GetAllInstruments();
        return _allInstruments.Find(delegate (Instrument_data i) {
            return i.Id == id;
        });
    }

    static public List<Instrument_data> GetInstrumentsByFamily(InstrumentFamilyType type)
    {
        return GetAllInstruments().FindAll(delegate(Instrument_data i)
        {
            return i.Instrument_family == (int)type;
        });
    }

    static public List<Instrument_data> GetStoreInstrumentsByFamily(InstrumentFamilyType type)
    {
        List<Instrument_data> instruments = GetAllInstruments().FindAll(delegate (Instrument_data i)
        {
            // Only instruments of the family that the player's current level unlocks are offered
            // in the store.
            return i.Instrument_family == (int)type && i.Min_level <= Engine.Get().youtuber.GetLevel();
        });

       

        return instruments;
    }

    /// <summary>
    /// Unlike GetAllOwnedInstruments, this rebuilds from the stored rows on every call and keeps
    /// the data source's order.
    /// </summary>
    static public Instrument_datas GetOwnedInstruments()
    {
        List<long> ids = GetInstrumentOwnedsIds();

        Instrument_datas instruments = new Instrument_datas();
        instruments.FillData(delegate (Instrument_data o)
        {
            return ids.Contains(o.Id);
        });

        

        return instruments;
    }

     /// <summary>
     /// Same as GetOwnedInstruments but keeps only owned rows whose Purchase_state equals the given
     /// state.
     /// </summary>
     static public Instrument_datas GetOwnedInstruments(StoreDAO.PuchaseState state)
    {
        Instrument_owneds instrusEquip = new Instrument_owneds();
        instrusEquip.FillData(delegate (Instrument_owned o)
        {
            return o.Purchase_state == (int)state;
        });

        List<long> ids = new List<long>();
        foreach(Instrument_owned plat in instrusEquip)
        {
            ids.Add(plat.Id_instrument);
        }

        Instrument_datas instruments = new Instrument_datas();
        instruments.FillData(delegate (Instrument_data o)
        {
            return ids.Contains(o.Id);
        });

       
        return instruments;
    }

    /// <summary>
    /// Returns the owned instruments, in the given state, that no other owned one replaces. Each
    /// owned instrument's Previous_instrument is collected, and any id in that list is dropped,
    /// leaving only the latest of each upgrade chain: owning A and B where B.Previous_instrument is
    /// A's id returns only B.
    /// </summary>
    static public Instrument_datas GetPhysicalOwnedInstruments(StoreDAO.PuchaseState state)
    {
        Instrument_owneds owned_instruments = new Instrument_owneds();
        owned_instruments.FillData(delegate (Instrument_owned o)
        {
            return o.Purchase_state == (int)state;
        });

        List<long> owneds_ids = owned_instruments.ConvertAll(delegate (Instrument_owned o)
        {
            return o.Id_instrument;
        });

        Instrument_datas owned = new Instrument_datas();
        owned.FillData(delegate (Instrument_data o)
        {
            return owneds_ids.Contains(o.Id);
        });

        List<long> previous = new List<long>();
        foreach (Instrument_data plat in owned)
        {
            previous.Add(plat.Previous_instrument);
        }

        List<long> ids = new List<long>();
        foreach (Instrument_owned plat in owned_instruments)
        {
            ids.Add(plat.Id_instrument);
        }

        Instrument_datas instruments = new Instrument_datas();
        instruments.FillData(delegate (Instrument_data o)
        {
            return ids.Contains(o.Id) && !previous.Contains(o.Id);
        });

        

        return instruments;
    }

    /// <summary>
    /// Same chain pruning as the overload above, but over all owned rows whatever their purchase
    /// state.
    /// </summary>
    static public Instrument_datas GetPhysicalOwnedInstruments()
    {
        List<long> owneds = GetInstrumentOwnedsIds();

        Instrument_datas owned = new Instrument_datas();
        owned.FillData(delegate (Instrument_data o)
        {
            return owneds.Contains(o.Id);
        });

        List<long> previous = new List<long>();
        foreach (Instrument_data plat in owned)
        {
            previous.Add(plat.Previous_instrument);
        }

        Instrument_datas instruments = new Instrument_datas();
        instruments.FillData(delegate (Instrument_data o)
        {
            return owneds.Contains(o.Id) && !previous.Contains(o.Id);
        });

        return instruments;
    }

	static public Instrument_datas GetActiveNotOwnedInstruments()
	{
        List<long> owneds = GetInstrumentOwnedsIds();

        Instrument_datas instruments = new Instrument_datas();
        instruments.FillData(delegate (Instrument_data o)
        {
            // Unowned instruments that the player's current level already unlocks.
            return !owneds.Contains(o.Id) && o.Min_level <= Engine.Get().youtuber.GetLevel();
        });

        return instruments;
    }

    static public Instrument_datas GetALLNotOwnedInstruments()
    {
        List<long> owneds = GetInstrumentOwnedsIds();

        Instrument_datas instruments = new Instrument_datas();
        instruments.FillData(delegate (Instrument_data o)
        {
            return !owneds.Contains(o.Id);
        });

        return instruments;
    }

    public static Sprite GetInstrumentImage(Instrument_data instrument)
	{
		return AssetsLoader.Instance.GetImage("Store/Musica/" + instrument.Image).sprite;
	}

    public static bool IsInstrumentOwned(int id)
    {
        Instrument_owneds owned_instruments = new Instrument_owneds();
        owned_instruments.FillData(delegate (Instrument_owned o)
        {
            return o.Id_instrument == id;
        });

        // True when at least one owned row references the id, whatever its purchase state.
        if (owned_instruments.Count > 0)
        {
            return true;
        }

        return false;
    }

    public static StoreDAO.PuchaseState IsInstrumentOwnedState(int id)
    {
        Instrument_owneds owned_instruments = new Instrument_owneds();
        owned_instruments.FillData(delegate (Instrument_owned o)
        {
            return o.Id_instrument == id;
        });

        if (owned_instruments.Count > 0)
        {
            // With several rows for the same id, the first returned row decides the state.
            return (StoreDAO.PuchaseState)owned_instruments[0].Purchase_state;
        }
        return StoreDAO.PuchaseState.NotOwned;
    }


    public static void PurchaseInstrument(Instrument_data instrument)
    {
        // Adds a row only when none exists for this id, so buying twice creates no duplicate; the
        // narrative event below fires either way.
        if (IsInstrumentOwned((int)instrument.Id) == false)
        {
            Instrument_owned new_instrument = new Instrument_owned();
            new_instrument.Purchase_state = 2;
            new_instrument.Id_instrument = instrument.Id;
            new_instrument.Id_group = 1;
            new_instrument.Save();
            // Dropped so the next GetAllOwnedInstruments call includes the new instrument.
            _allOwnedInstruments = null;
        }

        // The catalogue id is cast straight to the Instrument enum for the narrative event.
        Engine.Get().narrativa.OnNewInstrumentPurchasedEvent((InstrumentDAO.Instrument)instrument.Id);
    }

    public static void SetInstrumentOwnedState(long id, StoreDAO.PuchaseState state)
    {
        // The first delegate sets the new state and the second selects the rows, so every owned
        // row for this instrument id is updated.
        Instrument_owned.UpdateData(delegate(Instrument_owned o)
        {
            o.Purchase_state = (int)state;
        }, delegate (Instrument_owned o)
        {
            return o.Id_instrument == id;
        });
    }

    public static void SetInstrumentCompleted(long id_instrument)
    {
        SetInstrumentOwnedState(id_instrument, StoreDAO.PuchaseState.Purchased);
    }

    static public Instrument_owned GetInstrumentOwned(Instrument platform)
    {
        Instrument_owneds owned_instruments = new Instrument_owneds();
        owned_instruments.FillData(delegate (Instrument_owned o)
        {
            return o.Id_instrument == (int)platform;
        }, null, 1);

        if (owned_instruments.Count > 0)
        {
            return owned_instruments[0];
        }

        return null;
    }


    static public void SellInstrument(long platform)
    {
        // The id is cast to the Instrument enum only because GetInstrumentOwned takes that type;
        // it is cast back to int for the comparison.
        Instrument_owned owned = GetInstrumentOwned((Instrument)platform);

        if (owned != null)
        {
            owned.Delete();
        }

        // Logged whether or not a row was found and deleted.
        Debug.Log("INSTRUMENT SOLD ID = " + platform);
    }

    



    public static Instrument_data GetRandomInstrument(List<Instrument_data> excludes)
    {
        Instrument_data random_instrument = null;
        List<Instrument_data> possible_randoms = new List<Instrument_data>();

        Instrument_datas allItems = GetAllInstruments();
        foreach (Instrument_data item in allItems)
        {
            // A null exclusion list makes every catalogue entry a candidate.
            if (excludes == null || excludes.Contains(item) == false)
            {
                possible_randoms.Add(item);
            }
        }
        if (possible_randoms.Count > 0)
        {
            // The integer overload of Random.Range excludes its upper bound, so the index is
            // always within the list; when every instrument is excluded the method returns null.
            random_instrument = possible_randoms[UnityEngine.Random.Range(0, possible_randoms.Count)];
        }
        return random_instrument;
    }

    public static int GetGenreAdecuation(Instrument_data _instrument, long idGenre)
    {

        // Matches rows whose Id_family equals the instrument's Id and whose Id_genre equals the
        // genre; no matching row gives 0.
        Adecuation_instrument_genre gensa = AdecuationInstGenres.Find(delegate (Adecuation_instrument_genre ad)
        {
            return ad.Id_family == _instrument.Id && ad.Id_genre == idGenre;
        });

        if (gensa != null)
        {
            return (int)gensa.Adecuation;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Rows for one instrument family, ordered by Recording_order so they come back in the order
    /// they were recorded.
    /// </summary>
    public static Video_instrument_tactics getInstrumentTacticsRecorded(int instrumentFamily)
    {
        Video_instrument_tactics faders = new Video_instrument_tactics();
        faders.FillData(delegate (Video_instrument_tactic o)
        {
            return o.Id_instrument_family == instrumentFamily;
        }, delegate (Video_instrument_tactic p1, Video_instrument_tactic p2) {
            int res = p1.Recording_order.CompareTo(p2.Recording_order);
            return res;
        });

        return faders;
    }

    public static void insertInstrumentTacticRecorded(int instrumentFamily, int tacticNum)
    {
        Video_instrument_tactics faders = getInstrumentTacticsRecorded(instrumentFamily);
        // A technique already recorded for this family is logged as an error and not stored again.
        if(faders.Find(delegate (Video_instrument_tactic t)
        {
            return t.Tecnica_num == tacticNum;
        }) !=null)
        {
            Debug.LogError("Estamos intentando guardar otra vez el mismo TACTIC: " + tacticNum + " DEL INSTRUMENTO: " + instrumentFamily);
            return;
        }
                

        Video_instrument_tactic fad = new Video_instrument_tactic();
        fad.Id_instrument_family = instrumentFamily;
        fad.Tecnica_num = tacticNum;
        // Recording_order is one more than the existing count: with two techniques recorded the
        // new one gets 3.
        fad.Recording_order = faders.Count+1;
 
        fad.Save();
    }

    public static InstrumentFamilyType getFavouriteInstrumentFamily()
    {
        if(_familyInstrumentsUsed == null)
        {
            // The counts are computed once and then kept, so later videos do not change the result
            // in the shown code.
            calculeInstrumentsUsed();
        }

        int most = 0;
        for(int i= 0; i< _familyInstrumentsUsed.Length;i++)
        {
            // The strict comparison keeps the lowest index on ties; counts of [0, 5, 5, 0, …] give
            // Guitars, and all zeros give Micros.
            if(_familyInstrumentsUsed[i] > _familyInstrumentsUsed[most])
            {
                most = i;
            }
        }

        return (InstrumentFamilyType)most;
        
    }

    static void calculeInstrumentsUsed()
    {
        Videos videos = new Videos();
        videos.GetAll();

        // One slot per InstrumentFamilyType name, eight in total, indexed by family value.
        _familyInstrumentsUsed = new int[System.Enum.GetNames(typeof(InstrumentFamilyType)).Length];

        foreach(Video v in videos)
        {
            // Extra_id2 is treated as an instrument id; zero or negative values are skipped.
            if (v.Extra_id2 > 0)
            {
                Instrument_data ins = InstrumentDAO.GetInstrument(v.Extra_id2);
                if (ins != null)
                {
                    // Catalogue ids with no matching instrument are ignored instead of counted.
                    _familyInstrumentsUsed[ins.Instrument_family]++;
                }
            }
        }
    }

    public static Instrument_data GetNextInstrument(long id_instrument)
    {
       // Finds the instrument that names this one as its Previous_instrument, which is the next
       // step in its upgrade chain; the first match in catalogue order wins.
       return GetAllInstruments().Find(delegate(Instrument_data i)
        {
            return i.Previous_instrument == id_instrument;
        });
    }

}
