using UnityEngine;

/// <summary>
/// Shakes the main camera for a blast: the camera swings around its place by up to
/// strength * ShakeScale, dying away over ShakeTime seconds.
/// </summary>
public class VibrationDemo : MonoBehaviour
{
    public static VibrationDemo Instance;

    public float ShakeTime = 0.3f;
    public float ShakeScale = 0.1f;

    private Transform shaken;
    private Vector3 startLocalPos;
    private float shakeTimer;
    private float shakeStrength;

    private void Awake()
    {
        Instance = this;
    }

    public void BomberShake(float strength)
    {
        if (shaken == null)
        {
            shaken = Camera.main.transform;
            startLocalPos = shaken.localPosition;
        }
        shakeStrength = strength;
        shakeTimer = ShakeTime;
    }

    private void Update()
    {
        if (shaken == null)
        {
            return;
        }
        shakeTimer -= Time.deltaTime;
        if (shakeTimer > 0)
        {
            // A fixed swing rather than random draws, so a shake leaves the game's random
            // sequence alone.
            float amplitude = shakeStrength * ShakeScale * shakeTimer / ShakeTime;
            float swing = Mathf.Sin(shakeTimer * 90f);
            shaken.localPosition = startLocalPos + new Vector3(amplitude * swing, amplitude * swing * 0.5f, 0);
        }
        else
        {
            shaken.localPosition = startLocalPos;
            shaken = null;
        }
    }
}
