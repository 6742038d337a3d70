// Stand-in for UnityEngine.SpriteMaskInteraction: how a SpriteRenderer reacts to sprite masks.
namespace UnityEngine
{
    public enum SpriteMaskInteraction
    {
        VisibleOutsideMask = 2
    }
}
