using UnityEngine;

/// <summary>
/// Sits on each one-shot sound object. Init registers the object's AudioSource with
/// MyAudioManager, so a later volume change reaches it; it leaves the list when the object is
/// destroyed.
/// </summary>
public class AudioPart : MonoBehaviour
{
    public void Init()
    {
        MyAudioManager.Instance.AddGlobalAudioSource(GetComponent<AudioSource>());
    }

    private void OnDestroy()
    {
        MyAudioManager.Instance.RemoveGlobalAudioSource(GetComponent<AudioSource>());
    }
}
