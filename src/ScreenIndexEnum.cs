/// <summary>
/// Human readable index of a screen, used to navigate screens through a ScreenController.
/// </summary>
public enum ScreenIndex
{
    InGame,
    PauseMenu,
    Crashed,
    GameOver,
    SkipLevel,
    MainMenu,
    LevelSelect,
    VehicleSelect,
    Settings,
    Header
}
