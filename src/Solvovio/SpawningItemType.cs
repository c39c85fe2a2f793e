namespace Alsanor.Solvovio
{
    /// <summary>
    /// Items a level can spawn. Level files name them under "t" and SpawningItem parses the
    /// name, so the names must stay.
    /// </summary>
    public enum SpawningItemType
    {
        Bullet,
        Bomb,
        Rainbow,
        BulletStar,
        BulletBomb,
        DoubleBomb,
        RainBomb,
        RainBullet,
        DoubleRainbow,
        Layered,
        IronLayered,
        Cage,
        Spider,
        Viral,
        Dirt,
        Climber,
        CannonGem,
        Ingredient1,
        Ingredient2,
        Ingredient3,
        AttackDrone,
        Key,
        Marmalade
    }
}
