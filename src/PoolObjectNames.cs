/// <summary>
/// Names pooled object kinds: an obstacle, three particle effects and dots.
/// </summary>
public enum POOLOBJECTNAMES
{
    obstacle1,
    destroyObstacleParticle,
    splashParticle,
    breakThroughParticle,
    dots
}
