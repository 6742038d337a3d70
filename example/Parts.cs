using UnityEngine;

/// <summary>
/// The pieces the builders (and tests) put prefabs and scenes together with: a named child at a
/// local position, a child with a sprite, an object switched off, a box collider.
/// </summary>
public static class Parts
{
    public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static GameObject Sprite(GameObject parent, string name, float x = 0, float y = 0)
    {
        GameObject go = Child(parent, name, x, y);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    public static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false, float x = 0, float y = 0)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.offset = new Vector2(x, y);
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }
}
