/*
 * Screens and outcomes the game can be in, from title to quit.
 */
namespace Elude_Extinction
{
    public enum  GameState
    {
        Titlescreen,
        Instructions,
        Game,
        Credits,
        Won,
        Lost,
        Paused,
        Quit
    }
}
