/// <summary>
/// Names four UI panels: waiting to start, in game, one more chance and game over.
/// </summary>
public enum UIPanelsName
{
    waitingToStartPanel,
    ingamePanel,

    oneMoreChancepanel,
    gameoverPanel
}
