public enum BackgroundType
{
    Blue,
    Orange,
    Red,
    Night
}
