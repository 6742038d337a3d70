/*
 * Animates a loading bar: two images scroll left and swap ends to form an endless strip, and a
 * marker sits at the fraction process of the way from StartPoint to EndPoint, e.g. halfway at 0.5.
 */
using UnityEngine;

public class LoadingBLoodPar : MonoBehaviour
{
    public GameObject LeftImage;
    public GameObject RightImage;

    public Transform LeavePoint;
    public Transform StartPoint;
    public Transform EndPoint;

    public GameObject Slider;

    public float process;
    public Transform canvasTranform;
    public float deltaX = 217.49f;

    void Start()
    {
        process = 0;
    }

    /// <summary>
    /// Steps are scaled by the canvas scale so the motion matches at any screen size; an image that
    /// passes LeavePoint jumps to deltaX right of the other one.
    /// </summary>
    private void FixedUpdate()
    {
        LeftImage.transform.position += new Vector3(-10 * canvasTranform.localScale.x, 0, 0);
        RightImage.transform.position += new Vector3(-10 * canvasTranform.localScale.x, 0, 0);
        if (LeftImage.transform.position.x < LeavePoint.position.x)
        {
            LeftImage.transform.position = RightImage.transform.position + new Vector3(deltaX * canvasTranform.localScale.x, 0, 0);
        }
        if (RightImage.transform.position.x < LeavePoint.position.x)
        {
            RightImage.transform.position = LeftImage.transform.position + new Vector3(deltaX * canvasTranform.localScale.x, 0, 0);
        }

        Slider.transform.position = StartPoint.position + (EndPoint.position - StartPoint.position) * process;
    }
}
