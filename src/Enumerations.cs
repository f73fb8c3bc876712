/// <summary>
/// Small enums for screen sides, gamepad platforms, input buttons and talent kinds; TalentType
/// starts at one.
/// </summary>
public enum SCREEN_SIDE_ENUM
{
    left,
    right,
    top,
    down
}

public enum GamepadPlatformType
{
    None,
    PS4,
    Xbox,
    Switch,
    Steam
}

public enum HandlerButtonType
{
    HBT_UP,
    HBT_DOWN,
    HBT_LEFT,
    HBT_RIGHT,
    HBT_FIRE
}

public enum TalentType
{
    UPGRADABLE = 1,
    AUTOMATIC = 2
}
