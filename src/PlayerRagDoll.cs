/*
 * Copies the pose and sprite state of a source character hierarchy onto this object's matching
 * child objects, pairing them by name. SetOwner first collects every descendant of this object
 * into a list in depth-first order. It then walks the source hierarchy and copies each part to the
 * first listed descendant with the same name. It also hides the source part's renderer so only the
 * copy is visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerRagDoll : MonoBehaviour
{
    public GameObject target;
    List<GameObject> slots;
    int orderInLayer;
    public void SetOwner(GameObject owner)
    {
        target = owner;
        slots = new List<GameObject>();
        slots.Clear();
        // The slot list must be filled before SetInfo runs, because SetInfo only copies onto
        // objects already in that list.
        Recursive(gameObject);
        SetInfo(target);
    }
    // Update is called once per frame
    void Update()
    {

    }
    void Recursive(GameObject parentGameObject)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            //child is your child transform
            slots.Add(child.gameObject);
            Recursive(child.gameObject);
        }
    }
    void SetInfo(GameObject parentGameObject)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            //child is your child transform
            foreach (var slot in slots)
            {
                // Names are the only link between source and copy. A source part with no
                // same-named slot is skipped, but its children are still visited.
                if (slot.name == child.name)
                {
                    slot.transform.position = child.position;
                    slot.transform.rotation = child.rotation;
                    if (slot.GetComponent<SpriteRenderer>() != null && child.GetComponent<SpriteRenderer>() != null)
                    {

                        slot.GetComponent<SpriteRenderer>().sortingOrder = child.GetComponent<SpriteRenderer>().sortingOrder;
                        slot.GetComponent<SpriteRenderer>().sortingLayerID = child.GetComponent<SpriteRenderer>().sortingLayerID;
                        slot.GetComponent<SpriteRenderer>().enabled = child.GetComponent<SpriteRenderer>().enabled;
                        slot.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
                        slot.GetComponent<SpriteRenderer>().color = child.GetComponent<SpriteRenderer>().color;
                        slot.gameObject.active = child.gameObject.active;
                        // The source renderer is turned off after its state is copied, leaving
                        // only the copy on screen.
                        child.GetComponent<SpriteRenderer>().enabled = false;
                    }

                    // Removing the matched slot means each slot is used at most once, so duplicate
                    // names pair up in traversal order. The break right after leaves the foreach
                    // before it would read the list it just changed.
                    slots.Remove(slot);
                    break;
                }
            }
            SetInfo(child.gameObject);
        }
    }
}
