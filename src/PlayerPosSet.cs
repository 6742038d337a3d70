/*
 * Lets the player drag the player object by touching this object's collider and then moving the
 * finger. Each unpaused frame it checks for a touch that is not on a selected object whose name
 * contains "Btn". On the first such frame whose pointer point overlaps this collider, it records
 * where the finger sits relative to this object. On later frames it moves the player so it keeps
 * that offset under the finger. Any frame without a qualifying touch ends the drag.
 */
using OBTETIA.Util;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerPosSet : MonoBehaviour
{
    public Transform owner;
    private Vector2 touchStartPosOffset;
    /// <summary>
    /// True while a drag is in progress; it is cleared on every unpaused frame that has no
    /// qualifying touch.
    /// </summary>
    private bool hasSet = false;
    private Collider2D collider;

    // Start is called before the first frame update
    void Start()
    {
        collider = GetComponent<Collider2D>();
        owner = GameUIManager.Instance.player.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameUIManager.Instance.isPause)
        {
            // While owner is non-null it is taken again from the current player each frame, so it
            // follows a swapped player object.
            if (owner != null)
            {
                owner = GameUIManager.Instance.player.transform;
            }
            Vector2 touchClick;
            //判断有触屏。
            Vector2 touchPos = Vector2.zero;
            if (InputHelper.touchCount > 0)   //判断是否是触屏还是鼠标点击。
            {
                //判断点击到UI上
                if (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.name.Contains("Btn"))
                {
                    if (hasSet)
                    {
                        // MousePos01 is scaled by the screen width and height into pixels; the z
                        // of 10 is the distance from the camera used by ScreenToWorldPoint.
                        touchPos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                        touchClick = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 10));
                        // Example: with an offset of (1,1), a touch at world (6,2) puts the player
                        // at (5,1).
                        owner.position = touchClick - touchStartPosOffset;
                    }
                    else
                    {
                        Collider2D[] tempCol = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                        foreach (Collider2D col in tempCol)
                        {
                            if (col == collider)
                            {
                                touchPos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                                touchClick = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 10));
                                // The offset is measured from this object's position, not the
                                // owner's. Example: touch at world (4,2) with this object at (3,1)
                                // gives an offset of (1,1).
                                touchStartPosOffset = touchClick - Tools.Vector3ToVector2(transform.position);
                                OBTETIA_Debug.Log("pos is :" + transform.position + ",offset set as :" + touchStartPosOffset);
                                hasSet = true;
                            }
                        }
                    }
                    // Returning here skips the reset below, so hasSet survives from frame to frame
                    // while the touch lasts.
                    return;
                }
            }
            hasSet = false;
        }      
    }
}
