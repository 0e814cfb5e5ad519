/// <summary>
/// Names four game phases: waiting to start, in game, one more chance, and game over.
/// </summary>
public enum GameStates
{
    waitingToStart,
    inGame,
    oneMoreChance,
    gameOver
}
