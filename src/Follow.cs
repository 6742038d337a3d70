using UnityEngine;

/// <summary>
/// A level part that moves with its target (the main camera), keeping the offset it had from the
/// target on its first frame.
/// </summary>
public class Follow : MonoBehaviour
{
    public Transform target;

    private Vector3 offset;
    private bool hasOffset;

    void Update()
    {
        if (!hasOffset)
        {
            offset = transform.position - target.position;
            hasOffset = true;
        }
        transform.position = target.position + offset;
    }
}
