// Missing project enum: ActionCloathCloset, the ids of the circular-menu items of TClothCloset
// (-1 stays the cancel id of UICircularMenu).
public enum ActionCloathCloset
{
    ChangeAppearance, BuyClothCloset
}
