using UnityEngine;
using static Parts;

/// <summary>
/// The loading scene: a canvas with "LevelLoading" (LevelLoading and its LevelLoadingView) and the
/// LoadingBLoodPar bar: two scrolling images, the point where they wrap, and the slider that
/// moves from StartPoint to EndPoint.
/// </summary>
public static class LoadingSceneBuilder
{
    public static void Build()
    {
        GameObject canvas = new GameObject("Canvas");
        GameObject go = Child(canvas, "LevelLoading");
        LevelLoadingView view = go.AddComponent<LevelLoadingView>();

        GameObject barGo = Child(go, "LoadingBar");
        LoadingBLoodPar bar = barGo.AddComponent<LoadingBLoodPar>();
        bar.canvasTranform = canvas.transform;
        bar.LeftImage = Child(barGo, "LeftImage");
        bar.RightImage = Child(barGo, "RightImage", bar.deltaX);
        bar.LeavePoint = Child(barGo, "LeavePoint", -bar.deltaX).transform;
        bar.StartPoint = Child(barGo, "StartPoint", -200).transform;
        bar.EndPoint = Child(barGo, "EndPoint", 200).transform;
        bar.Slider = Child(barGo, "Slider", -200);
        view.SliderItem = bar;

        go.AddComponent<LevelLoading>();
    }
}
