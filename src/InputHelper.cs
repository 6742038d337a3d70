using UnityEngine;

/// <summary>
/// The pointer as the game reads it, from the mouse or from touches per
/// GlobalManager.ChooseInputType. A touch also moves Input.mousePosition, so both read the
/// position from there.
/// </summary>
public static class InputHelper
{
    /// <summary>
    /// Above 0 while the screen is touched or the left mouse button is held.
    /// </summary>
    public static int touchCount
    {
        get
        {
            if (GlobalManager.Instance.ChooseInputType == InputType.Touch)
            {
                return Input.touchCount;
            }
            return Input.GetMouseButton(0) ? 1 : 0;
        }
    }

    /// <summary>
    /// The pointer position in 0..1 of the screen's width and height.
    /// </summary>
    public static Vector2 MousePos01
    {
        get
        {
            Vector3 pos = Input.mousePosition;
            return new Vector2(pos.x / Screen.width, pos.y / Screen.height);
        }
    }

    /// <summary>
    /// The world point under the pointer, seen by the main camera.
    /// </summary>
    public static Vector2 WorldPos
    {
        get
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(MousePos01.x * Screen.width, MousePos01.y * Screen.height, 10));
        }
    }
}
