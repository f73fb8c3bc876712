// Missing project class: Instrument; callers only read SizeType, the values of
// Instrument_data.Instrument_size (indexes of the house's small/medium/large instrument space).
public class Instrument
{
    public enum SizeType
    {
        SMALL = 0,
        MEDIUM = 1,
        LARGE = 2
    }
}
