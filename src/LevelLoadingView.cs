using UnityEngine;

/// <summary>
/// The loading scene's view beside LevelLoading: the loading bar.
/// </summary>
public class LevelLoadingView : MonoBehaviour
{
    public LoadingBLoodPar SliderItem;

    /// <summary>Starts the bar empty.</summary>
    public void InitView()
    {
        SliderItem.process = 0;
    }
}
