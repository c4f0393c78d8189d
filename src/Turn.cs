public enum Turn
{
    Player,
    Enemy
}
