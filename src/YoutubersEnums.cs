// Missing project enums of namespace YoutubersEnums.
namespace YoutubersEnums
{
    /// <summary>
    /// Kinds of agenda rows (Agenda.Type).
    /// </summary>
    public enum AgendaDAORowType
    {
        evento,
        delivery,
        release_game,
        release_platform,
        wedding,
        exam,
        aviso,
        mision,
        trending_topic
    }

    /// <summary>
    /// Dress codes beyond ClothDAO.Dresscode: the kitchen outfit (AvatarData.SetRopaDeCocina) is a
    /// costume (Disfraz) in the Chef colour, and a provided item is a costume whose torso fixes the
    /// colour of the rest.
    /// </summary>
    public enum EDressCode
    {
        Chef = (int)ClothDAO.Dresscode.Disfraz,
        Itemprovisto = (int)ClothDAO.Dresscode.Disfraz
    }

    public enum DressCodeColor
    {
        Chef = (int)ClothDAO.DresscodeColor.Chef
    }

    /// <summary>
    /// Icons flown by UISpawner.StartExpFX / UIExpParticlesFX.
    /// </summary>
    public enum FXType
    {
        xp,
        money,
        subs,
        views,
        publish,
        exposure,
        content,
        green,
        orange,
        brown,
        violet,
        blue
    }

    /// <summary>
    /// Audience of a social-network message (Social_network.Type); the names also match the Type
    /// column of Socialmedia_publication_data (fillByType(st.ToString())). all and friends are
    /// wall filters.
    /// </summary>
    public enum Socialmedia_Type
    {
        Unknown,
        own,
        fan,
        brand,
        influencer,
        friends,
        all
    }
}
