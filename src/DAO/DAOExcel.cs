// The project's own static data access (namespace DAO): DAOExcel loads the game's data and offers
// one accessor per table (DAOExcel.Gaming_game.getByid(id)...) and the balance values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace DAO
{
    /// <summary>
    /// Static accessors over the game's data: one empty nested class per table, four tables with
    /// their own lookups, and two groups of balance cells. Each balance group fills itself from its
    /// resource the first time it is touched.
    /// </summary>
    public static class DAOExcel
    {
        /// <summary>
        /// Set only after Db.LoadFixed returns, so if that load throws, the next loadGame call
        /// tries again instead of treating the data as loaded.
        /// </summary>
        static bool loaded;

        /// <summary>Loads the game's fixed data, once; a save slot is loaded by SaveGameDataManager.</summary>
        public static void loadGame(object a = null, object b = null, bool reload = false)
        {
            // Repeated calls do nothing unless reload is true. Reload runs Db.LoadFixed again
            // whatever the flag holds. The a and b arguments are never read here.
            if (loaded && !reload) return;
            Db.LoadFixed();
            loaded = true;
        }

        /// <summary>True when value is one of the numbers of the comma list, e.g. valueInList(3, "0,3,5").</summary>
        public static bool valueInList(this long value, string list)
        {
            // A null or empty list holds no numbers, so the answer is false for every value.
            if (string.IsNullOrEmpty(list)) return false;
            // The match is textual: each comma-separated item is trimmed and compared with the
            // value's invariant decimal form. For example, 3 against "0, 3,5" matches the item "
            // 3" once it is trimmed to "3". An item "03" or "+3" would not match 3.
            foreach (string s in list.Split(','))
                if (s.Trim() == value.ToString(CultureInfo.InvariantCulture)) return true;
            return false;
        }

        /// <summary>
        /// Each empty subclass only gives a table a name under DAOExcel. Its row type is written as
        /// DAO.&lt;Name&gt; because, inside DAOExcel, the bare name would resolve to the nested
        /// class itself.
        /// </summary>
        public class Action_card : Table<DAO.Action_card> { }
        public class Action_card_owned : Table<DAO.Action_card_owned> { }
        public class Agenda : Table<DAO.Agenda> { }
        public class Castig : Table<DAO.Castig> { }
        public class Channel : Table<DAO.Channel> { }
        public class Cloth_item : Table<DAO.Cloth_item> { }
        public class Cocina_desafio_data : Table<DAO.Cocina_desafio_data> { }
        public class Cocina_ingrediente_data : Table<DAO.Cocina_ingrediente_data> { }
        public class Cocina_receta : Table<DAO.Cocina_receta> { }
        public class Cocina_receta_owned : Table<DAO.Cocina_receta_owned> { }
        public class Cocina_utensilio_data : Table<DAO.Cocina_utensilio_data> { }
        public class Cocina_utensilio_owned : Table<DAO.Cocina_utensilio_owned> { }
        public class Concert_data : Table<DAO.Concert_data> { }
        public class Decoration_item : Table<DAO.Decoration_item> { }
        public class Decoration_owned : Table<DAO.Decoration_owned> { }
        public class Delivery_data : Table<DAO.Delivery_data> { }
        public class Event : Table<DAO.Event> { }
        public class Event_data : Table<DAO.Event_data> { }
        public class Food_data : Table<DAO.Food_data> { }
        public class Friend_data : Table<DAO.Friend_data> { }
        public class Gaming_game : Table<DAO.Gaming_game> { }
        public class Gaming_genre : Table<DAO.Gaming_genre> { }
        public class Gaming_platform : Table<DAO.Gaming_platform> { }
        public class Instrument_data : Table<DAO.Instrument_data> { }
        public class Mission : Table<DAO.Mission> { }
        public class Mission_data : Table<DAO.Mission_data> { }
        public class Music_song : Table<DAO.Music_song> { }
        public class Music_song_owned : Table<DAO.Music_song_owned> { }
        public class Network : Table<DAO.Network> { }
        public class Network_user : Table<DAO.Network_user> { }
        public class Player_data : Table<DAO.Player_data> { }
        public class Radio_station_data : Table<DAO.Radio_station_data> { }
        public class Radio_station_song : Table<DAO.Radio_station_song> { }
        public class Radio_station_subscribed : Table<DAO.Radio_station_subscribed> { }
        public class Social_network : Table<DAO.Social_network> { }
        public class Story_data : Table<DAO.Story_data> { }
        public class Technology_item : Table<DAO.Technology_item> { }
        public class Technology_owned : Table<DAO.Technology_owned> { }
        public class Video : Table<DAO.Video> { }
        public class Video_type : Table<DAO.Video_type> { }
        public class Youtuber : Table<DAO.Youtuber> { }

        public class Company : Table<DAO.Company>
        {
            /// <summary>
            /// Looks a company up by its Id_company column. It returns the first row of the
            /// filtered list, or null when no row has that id.
            /// </summary>
            public static DAO.Company getById_company(long id)
            {
                List<DAO.Company> l = FillData(o => o.Id_company == id, null, 1);
                return l.Count > 0 ? l[0] : null;
            }
        }

        public class Moral_system_actions_data : Table<DAO.Moral_system_actions_data>
        {
            /// <summary>
            /// The == comparison is ordinal and case-sensitive. A null type selects the rows whose
            /// Type is null.
            /// </summary>
            public static List<DAO.Moral_system_actions_data> fillByType(string type) { return FillData(o => o.Type == type); }
        }

        public class Socialmedia_publication_data : Table<DAO.Socialmedia_publication_data>
        {
            public static List<DAO.Socialmedia_publication_data> fillByType(string type) { return FillData(o => o.Type == type); }
        }

        public class Socialmedia_publish_data : Table<DAO.Socialmedia_publish_data>
        {
            /// <summary>
            /// Filters on the Channel_type column with the same exact string comparison as the
            /// fillByType lookups above.
            /// </summary>
            public static List<DAO.Socialmedia_publish_data> fillByChannelType(string channelType) { return FillData(o => o.Channel_type == channelType); }
        }

        public static class Game_balance
        {
            /// <summary>
            /// The static constructor runs before the first read of any cell below, so every field
            /// has been filled (or set to null) by then. Loading reads the resource named after
            /// this class, "Game_balance".
            /// </summary>
            static Game_balance() { Balance.Load(typeof(Game_balance)); }
            /// <summary>
            /// Each cell's type decides how its text is converted. "12" becomes 12L in a long cell
            /// and "0.5" becomes 0.5f in a float cell. "1.5" in a long or int cell makes
            /// Convert.ChangeType throw a FormatException, which escapes the static constructor.
            /// </summary>
            public static Balance.Cell<long> boardquest_event_max;
            public static Balance.Cell<long> boardquest_order_max;
            public static Balance.Cell<float> comment_report_bonus_buff;
            public static Balance.Cell<float> comment_report_bonus_chance_max;
            public static Balance.Cell<float> comment_report_bonus_chance_min;
            public static Balance.Cell<float> comment_report_bonus_debuff;
            public static Balance.Cell<float> comment_report_bonus_time_seconds;
            public static Balance.Cell<float> comment_report_discover_adeq;
            public static Balance.Cell<float> comment_report_discover_adeq_inc;
            public static Balance.Cell<float> comment_report_time;
            public static Balance.Cell<float> min_console_price_reward;
            public static Balance.Cell<long> moral_content_friend_high;
            public static Balance.Cell<long> moral_content_friend_low;
            public static Balance.Cell<long> moral_content_friend_mid;
            public static Balance.Cell<long> moral_content_visualizaction_high;
            public static Balance.Cell<long> moral_content_visualizaction_low;
            public static Balance.Cell<long> moral_content_visualizaction_mid;
            public static Balance.Cell<float> moral_system_content_weight;
            public static Balance.Cell<float> moral_system_expose_weight;
            public static Balance.Cell<float> moral_system_publication_weight;
            public static Balance.Cell<float> moral_trendeing_high_value;
            public static Balance.Cell<float> moral_trendeing_low_value;
            public static Balance.Cell<float> music_concert_unlock_2;
            public static Balance.Cell<float> music_concert_unlock_3;
            public static Balance.Cell<long> socialmedia__trending_low;
            public static Balance.Cell<long> socialmedia_fan_moral_bad;
            public static Balance.Cell<long> socialmedia_fan_moral_good;
            public static Balance.Cell<long> socialmedia_influencer_trending;
            public static Balance.Cell<long> socialmedia_influencer_trending_high;
            public static Balance.Cell<long> socialmedia_influencer_trending_low;
            public static Balance.Cell<long> socialmedia_influencer_trending_medium;
            public static Balance.Cell<int> socialmedia_publish_promo_high;
            public static Balance.Cell<long> socialmedia_publish_score_mid;
            public static Balance.Cell<long> socialmedia_publish_score_high;
            public static Balance.Cell<long> socialmedia_publish_score_bonus;
            public static Balance.Cell<int> socialmedia_publish_promo_low;
            public static Balance.Cell<int> socialmedia_publish_promo_medium;
            public static Balance.Cell<long> socialmedia_trending_high;
            public static Balance.Cell<float> socialmedia_tweet_time_seconds;
            public static Balance.Cell<float> talk_percent_bar_value;
            public static Balance.Cell<float> time_seconds_per_day_cine_actes;
            public static Balance.Cell<float> time_seconds_per_day_concert_mine;
            public static Balance.Cell<float> time_seconds_per_day_concert_public;
            public static Balance.Cell<float> time_seconds_per_day_default;
            public static Balance.Cell<float> time_seconds_per_day_default_house3;
            public static Balance.Cell<float> time_seconds_per_day_default_house4;
            public static Balance.Cell<float> time_seconds_per_day_default_house5;
            public static Balance.Cell<float> time_seconds_per_day_default_house6;
            public static Balance.Cell<float> time_seconds_per_day_outside_house;
            public static Balance.Cell<float> time_seconds_per_day_party_convention;
            public static Balance.Cell<float> time_seconds_per_day_party_disco;
            public static Balance.Cell<float> time_seconds_per_day_restaurante;
            public static Balance.Cell<float> time_seconds_per_day_resting;
            public static Balance.Cell<float> time_seconds_per_day_studying_house;
            public static Balance.Cell<float> time_seconds_per_day_waiting_for_pc;
        }

        public static class Game_balance_narrativa
        {
            /// <summary>
            /// This group loads on its own first access, from a resource named after this class,
            /// "Game_balance_narrativa". Touching Game_balance does not load it, and a missing or
            /// faulty file here leaves the other group unaffected.
            /// </summary>
            static Game_balance_narrativa() { Balance.Load(typeof(Game_balance_narrativa)); }
            public static Balance.Cell<float> Blackberry_PresentationDiscount;
            public static Balance.Cell<long> Casa1_ConciertoDiaMaximo;
            public static Balance.Cell<long> Casa1_ConciertoDiasDelay;
            public static Balance.Cell<long> Casa1_ConciertoId;
            public static Balance.Cell<long> Casa1_ConciertoSongId;
            public static Balance.Cell<long> Casa1_CostConcierto;
            public static Balance.Cell<long> Casa1_CostFeria;
            public static Balance.Cell<long> Casa1_CostRestaurante;
            public static Balance.Cell<long> Casa1_EngargoDias;
            public static Balance.Cell<long> Casa1_EngargoId_Cocina;
            public static Balance.Cell<long> Casa1_EngargoId_Gaming;
            public static Balance.Cell<long> Casa1_EngargoId_Music;
            public static Balance.Cell<long> Casa1_FeriaDiaMaximo;
            public static Balance.Cell<long> Casa1_FeriaId;
            public static Balance.Cell<long> Casa1_RestauranteDiaMaximo;
            public static Balance.Cell<long> Casa1_RestauranteDiasDelay;
            public static Balance.Cell<long> Casa1_RestauranteId;
            public static Balance.Cell<long> Casa2_CostPresentacion;
            public static Balance.Cell<int> Casa2_MinblackberryPublications;
            public static Balance.Cell<float> Casa2_PresentacionSumaDias;
            public static Balance.Cell<int> Casa3_MinVideosTo_NewHouse;
            public static Balance.Cell<int> Casa3_MinVideosTo_NewPC;
            public static Balance.Cell<long> Casa4_CostPresentacion;
            public static Balance.Cell<int> Casa4_MinSelfiesMade;
            public static Balance.Cell<float> Casa4_PresentacionSumaDias;
            public static Balance.Cell<long> Casa5_ConciertoDiasDelay;
            public static Balance.Cell<long> Casa5_ConciertoId;
            public static Balance.Cell<long> Casa5_ConciertoScoreToBeat;
            public static Balance.Cell<long> Casa5_CostPresentacion;
            public static Balance.Cell<long> Casa5_RestauranteDiasDelay;
            public static Balance.Cell<long> Casa5_RestauranteId;
            public static Balance.Cell<long> Casa6_ConciertoScoreToBeat;
            public static Balance.Cell<long> Casa6_RestauranteDiasDelay;
            public static Balance.Cell<float> IPhone_PresentationDiscount;
            public static Balance.Cell<long> RequisitoSubscriptores_IrCasa3;
            public static Balance.Cell<long> RequisitoSubscriptores_IrCasa5;
            public static Balance.Cell<long> RequisitoSubscriptores_MiConcierto;
            public static Balance.Cell<long> RequisitoSubscriptores_MiRestaurante;
            public static Balance.Cell<long> RequisitoSubscriptores_PrimerEncargo;
        }
    }

    /// <summary>Balance values: Resources/&lt;Class&gt;.csv rows (Name, Value) read into the static cells.</summary>
    public static class Balance
    {
        /// <summary>
        /// A class rather than a struct, so a field can stay null when its value is missing from
        /// the table.
        /// </summary>
        public class Cell<T>
        {
            public T Value;
            /// <summary>
            /// Convert.ToInt64 rounds a fractional Value to the nearest integer, with halves going
            /// to the even one: 2.7 gives 3 and 2.5 gives 2. Casting a null cell throws a
            /// NullReferenceException when c.Value is read.
            /// </summary>
            public static explicit operator long(Cell<T> c) { return Convert.ToInt64(c.Value, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gathers name/value pairs from the holder's CSV, then writes each public static field of
        /// the holder. A field gets a new cell holding the converted value, or null.
        /// </summary>
        public static void Load(Type holder)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            // The asset is looked up by the holder's short type name. When Resources has no such
            // asset, the dictionary stays empty and every field below ends up null.
            UnityEngine.TextAsset csv = UnityEngine.Resources.Load<UnityEngine.TextAsset>(holder.Name);
            if (csv != null)
                foreach (string[] line in Csv.Parse(csv.text))
                    if (line.Length > 1) values[line[0].Trim()] = line[1];
            // Only public static fields are filled, so any other field in the holder keeps its
            // default whatever the file says.
            foreach (FieldInfo f in holder.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // A value the table leaves empty stays null: callers keep their own fallback then.
                object cell = null;
                string s;
                // An empty string counts as absent, the same as a name the file does not mention.
                if (values.TryGetValue(f.Name, out s) && s != "")
                {
                    // The cell is created through its parameterless constructor, and its Value
                    // field is found by name. This step therefore needs every field type to be a
                    // Cell<T>.
                    cell = Activator.CreateInstance(f.FieldType);
                    FieldInfo v = f.FieldType.GetField("Value");
                    // The conversion uses the invariant culture, so "0.5" parses as one half
                    // whatever the device's regional settings. Text that cannot be converted
                    // throws here, and the fields not yet processed are left unwritten.
                    v.SetValue(cell, Convert.ChangeType(s, v.FieldType, CultureInfo.InvariantCulture));
                }
                // Every field is written, including with null, so a name left empty or missing
                // never keeps an earlier cell.
                f.SetValue(null, cell);
            }
        }
    }
}
