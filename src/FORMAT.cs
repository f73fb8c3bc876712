// Stand-in for the project's missing FORMAT: the number styles LocaleManager.formatNumber takes
// besides a count of decimals (UIPanelTopPasosVideo shows its scores as COUNTER).
public enum FORMAT
{
    COUNTER
}
