/// <summary>
/// The three phases of a game session: menu, playing and game over.
/// </summary>
public enum GameStates
{
    menu,
    playing,
    gameOver
}
