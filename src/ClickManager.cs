/// <summary>
/// Counts the props a tap has set off, so that one tap sets off one prop; the count goes back to
/// 0 when the touch ends.
/// </summary>
public class ClickManager : UnityAllScenesSingleton<ClickManager>
{
    private int clickCount;

    void Update()
    {
        if (InputHelper.touchCount == 0)
        {
            clickCount = 0;
        }
    }

    public int GetClickCount()
    {
        return clickCount;
    }

    public void ClickCountAdd()
    {
        clickCount++;
    }
}
