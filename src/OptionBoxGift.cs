// Missing project enum: OptionBoxGift, the ids of the circular-menu items of TBoxGift
// (-1 stays the cancel id of UICircularMenu).
public enum OptionBoxGift
{
    Open, Unboxing
}
