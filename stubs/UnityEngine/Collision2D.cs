// Stand-in for UnityEngine.Collision2D: what OnCollisionEnter2D receives (the game's handlers read nothing of it).
namespace UnityEngine
{
    public class Collision2D
    {
    }
}
