// Missing project class: LevelupDAO; callers only read StatsScreenAssetType.
public class LevelupDAO
{
    /// <summary>
    /// Instrument groups unlocked on level-up; each value is the id of the talent that unlocks the
    /// group, as stored in Instrument_data.Req_talent (MusicLibraryDAO.GetActiveInstruments adds
    /// StageInstruments for the Classico talent and SpecialInstruments for Modernillo).
    /// </summary>
    public enum StatsScreenAssetType
    {
        StageInstruments = (int)TalentTree.TalentType.Classico,
        SpecialInstruments = (int)TalentTree.TalentType.Modernillo
    }
}
