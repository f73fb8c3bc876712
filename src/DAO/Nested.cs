// The project's own DAO layer: enums that the code reaches through the row classes.
namespace DAO
{
    public partial class Event
    {
        public enum Event_type { DISCO = 0, CINE = 1 }
    }

    public partial class Event_data
    {
        public enum EventType { COZINHA_RESTAURANTE_SMALL_DESAFIO = 14, COZINHA_RESTAURANTE_MEDIUM_DESAFIO = 15 }
    }

    public partial class Npc_cross_actions
    {
        public enum EActions { LigoteDisco = 23 }
    }

    public partial class Youtuber
    {
        public enum EHouse { House0 = 0 }

        public enum YoutuberProfessionalType { Profesional = 1, Empresas = 2 }
    }

    public partial class Cocina_utensilio_datas
    {
        /// <summary>
        /// The new keyword hides List.FindAll so callers get a Cocina_utensilio_datas instead of a
        /// plain List. The matches are copied into a fresh collection, so removing from the result
        /// leaves this one unchanged.
        /// </summary>
        public new Cocina_utensilio_datas FindAll(System.Predicate<Cocina_utensilio_data> match)
        {
            Cocina_utensilio_datas l = new Cocina_utensilio_datas();
            l.AddRange(base.FindAll(match));
            return l;
        }
    }

    /// <summary>Setters and filters of Friend_data rows (Friend_dataDAO.UpdateFunction).</summary>
    public class Friend_dataDAO : Table<Friend_data> { }

    /// <summary>
    /// Table&lt;T&gt; statics all go through Db.Of(typeof(Gaming_game_owned)), so this class works
    /// on the same rows as Gaming_game_owned. Db.LoadFixed skips it as a table because its base's
    /// type argument is not itself.
    /// </summary>
    public class Gaming_game_ownedDAO : Table<Gaming_game_owned> { }

    public class Gaming_platforms_ownedDAO : Table<Gaming_platforms_owned> { }
}
