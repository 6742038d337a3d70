/// <summary>
/// The contents of StreamingAssets/ReadWritePath/Config/Engine.cfg: ABTest is the number of A/B
/// variants.
/// </summary>
[System.Serializable]
public class EngineCfg
{
    public int ABTest;
}
