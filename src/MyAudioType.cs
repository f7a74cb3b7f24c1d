/// <summary>
/// Music or sound effect.
/// </summary>
public enum MyAudioType
{
    Bgm,
    SE
}
