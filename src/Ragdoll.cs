/*
 * Builds a physics ragdoll copy of a character. The character's part hierarchy is target; the
 * ragdoll's parts are children of this object. SetLayer must run first, because it stores the
 * owner whose Rigidbody2D velocity the ragdoll inherits, and it also shifts target's sorting layer
 * and order. Enabling then copies each target part's pose, sprite state and that velocity onto
 * same-named ragdoll parts, and hides target. RemovePart swaps in replacement sprites on a limb
 * and its parent in target, hides the lower limb, and knocks the matching ragdoll piece loose with
 * blood and an impulse. That piece is destroyed after a delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ragdoll : MonoBehaviour
{
    public GameObject target;

    List<GameObject> slots;
    int orderInLayer;
    Vector2 power;
    GameObject owner;

    public Sprite HeadSprite;
    public Sprite ArmFrontSprite;
    public Sprite ElFrontSprite;
    public Sprite ArmBackSprite;
    public Sprite ElBackSprite;
    public Sprite LegFrontSprite;
    public Sprite ShinFrontSprite;
    public Sprite LegBackSprite;
    public Sprite ShinBackSprite;

    public GameObject NeckPiece2;
    public GameObject BloodSpray;

    string HeadName = "Head";
    string NeckPieceName = "NeckPiece2";

    string ArmFrontName = "ArmFront";
    string ElFrontName = "ElFront";
    string ArmBackName = "ArmBack";
    string ElBackName = "ElBack";
    string LegFrontName = "LegFront";
    string ShinFrontName = "ShinFront";
    string LegBackName = "LegBack";
    string ShinBackName = "ShinBack";

    static Dictionary<string, int> ds;

    /// <summary>
    /// When false, no ragdoll parts are collected, so SetInfo copies nothing and RemovePart stops
    /// after updating target.
    /// </summary>
    public bool NeedRagdoll = true;
    private void OnEnable()
    {
        // The slot list is rebuilt on every enable, so a re-enabled ragdoll pairs its parts with
        // target again.
        slots = new List<GameObject>();
        slots.Clear();
        if (NeedRagdoll)
        {
            Recursive(gameObject);
        }
        // The owner field is only set by SetLayer, so SetLayer must be called before this
        // component is enabled, and the owner needs a Rigidbody2D.
        power = owner.GetComponent<Rigidbody2D>().velocity;
        SetInfo(target);
        // Target is hidden once its state is copied, so only the ragdoll stays visible.
        target.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 移除身体的零件，使其在这个位置生成掉落的小部件
    /// </summary>
    /// <param name="part">枚举 表示哪一个部分</param>
    /// <param name="needFall">是否需要生成掉落的身体运动的小部件</param>
    public void RemovePart(RemovableBodyPart part, Vector2 pos, float p, bool needFall = true)
    {
        // removeName is the lower limb that is hidden and detached; removeParentName is the upper
        // limb that stays attached and only has its sprite swapped.
        string removeName = string.Empty;
        bool removeParent = true;
        string removeParentName = string.Empty;
        switch (part)
        {
            // Head removal is a no-op here.
            case RemovableBodyPart.Head:
                return;

            case RemovableBodyPart.FrontArm:
                removeName = ElFrontName;
                removeParentName = ArmFrontName;
                break;
            case RemovableBodyPart.BackArm:
                removeName = ElBackName;
                removeParentName = ArmBackName;
                break;
            case RemovableBodyPart.FrontLeg:
                removeName = ShinFrontName;
                removeParentName = LegFrontName;
                break;
            case RemovableBodyPart.BackLeg:
                removeName = ShinBackName;
                removeParentName = LegBackName;
                break;
            // An unlisted part leaves both names empty; unless a child has an empty name, the
            // lookup below returns null and the method exits.
            default:
                break;
        }
        GameObject target1 = FindObjectByName(target, removeName);
        GameObject target2 = null;
        if (target1 != null)
        {
            // The lower limb gets the sprite held in the field matching its name; the detached
            // copy later picks up that sprite.
            target1.GetComponent<SpriteRenderer>().sprite = GetSpriteByName(target1.name);
            if (removeParent)
            {
                target2 = FindObjectByName(target, removeParentName);
                if (target2 != null)
                {
                    // The parent's sprite is only replaced when a replacement sprite exists, so a
                    // null field leaves the current sprite unchanged.
                    if (GetSpriteByName(target2.name) != null)
                    {
                        target2.GetComponent<SpriteRenderer>().sprite = GetSpriteByName(target2.name);
                    }
                }
                else
                {
                    // If the parent is missing, the method returns before hiding the lower limb,
                    // leaving target unchanged apart from that limb's sprite swap.
                    OBTETIA.Util.OBTETIA_Debug.LogError("cant find parent named:" + removeParentName);
                    return;
                }
            }

            // The limb is only hidden, so its transform and renderer can still be read below to
            // place the detached copy.
            target1.SetActive(false);
        }
        else
        {
            return;
        }
        if (NeedRagdoll)
        {
            // The ragdoll piece is found by the same name as the target limb, searched depth-first
            // among this object's descendants.
            GameObject newPart = FindObjectByName(gameObject, removeName);
            if (needFall)
            {

                if (newPart != null)
                {
                    // Disabling the hinge frees the piece from the ragdoll body before it is moved
                    // and pushed.
                    newPart.GetComponent<HingeJoint2D>().enabled = false;
                    newPart.transform.position = target1.transform.position;
                    newPart.transform.rotation = target1.transform.rotation;
                    newPart.GetComponent<SpriteRenderer>().enabled = target1.GetComponent<SpriteRenderer>().enabled;
                    newPart.GetComponent<SpriteRenderer>().sprite = target1.GetComponent<SpriteRenderer>().sprite;
                    newPart.GetComponent<SpriteRenderer>().sortingLayerID = target1.GetComponent<SpriteRenderer>().sortingLayerID;
                    newPart.GetComponent<SpriteRenderer>().sortingOrder = target1.GetComponent<SpriteRenderer>().sortingOrder;
                    newPart.GetComponent<SpriteRenderer>().color = target1.GetComponent<SpriteRenderer>().color;
                    AddBloodSpray(newPart.transform);
                    GameObject myHeadClone;
                    // Child renderers are paired by name between the hidden limb and its copy, so
                    // nested sprites such as a hand match too.
                    var cloneParts = newPart.GetComponentsInChildren<SpriteRenderer>();
                    var parts = target1.GetComponentsInChildren<SpriteRenderer>();
                    foreach (var item in parts)
                    {
                        foreach (var child in cloneParts)
                        {
                            if (item.gameObject.name == child.gameObject.name)
                            {
                                child.enabled = item.enabled;
                                child.sprite = item.sprite;
                                child.sortingLayerID = item.sortingLayerID;
                                child.sortingOrder = item.sortingOrder;
                                child.color = item.color;
                            }
                        }
                    }

                    // At 40 FPS or below the shorter low-FPS delay from DataManager is used, so
                    // detached pieces are cleared sooner.
                    if (UnityAllScenesSingleton<GlobalManager>.Instance.f_FPS <= 40)
                    {
                        Destroy(newPart, DataManager.EnemyDeleteTimeLowFPs);
                    }
                    else
                    {
                        Destroy(newPart, DataManager.EnemyDeleteTime);
                    }
                    // The upper limb in the ragdoll copies target2's appearance, which may now be
                    // the replacement sprite, and also gets a blood spray.
                    if (removeParent)
                    {
                        myHeadClone = FindObjectByName(gameObject, removeParentName);
                        if (myHeadClone != null)
                        {
                            myHeadClone.GetComponent<SpriteRenderer>().enabled = target2.GetComponent<SpriteRenderer>().enabled;
                            myHeadClone.GetComponent<SpriteRenderer>().sprite = target2.GetComponent<SpriteRenderer>().sprite;
                            myHeadClone.GetComponent<SpriteRenderer>().sortingLayerID = target2.GetComponent<SpriteRenderer>().sortingLayerID;
                            myHeadClone.GetComponent<SpriteRenderer>().sortingOrder = target2.GetComponent<SpriteRenderer>().sortingOrder;
                            myHeadClone.GetComponent<SpriteRenderer>().color = target2.GetComponent<SpriteRenderer>().color;
                            AddBloodSpray(myHeadClone.transform);
                        }
                    }
                    // Reparenting under the prop manager takes the piece out of this ragdoll's
                    // hierarchy, so later name searches here no longer find it.
                    newPart.transform.parent = PropManager.Instance.transform;
                    // The impulse points from pos to the piece and has size p × 14. Example: piece
                    // at (3,0), pos (1,0), p 2 gives (28,0). If pos equals the piece position,
                    // normalized gives zero and no force is applied.
                    newPart.GetComponent<Rigidbody2D>().AddForce((new Vector2(newPart.transform.position.x, newPart.transform.position.y) - pos).normalized * p * 14, ForceMode2D.Impulse);
                }
                else
                {
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Creates a one-shot blood effect at the given transform's origin, parented so it moves with
    /// it, and destroys it after 5 seconds.
    /// </summary>
    public void AddBloodSpray(Transform target)
    {
        GameObject clone = Instantiate(BloodSpray);
        clone.transform.parent = target;
        clone.transform.localPosition = Vector3.zero;
        clone.GetComponent<ParticleSystem>().loop = false;
        Destroy(clone, 5);
    }

    public void SetMaskable()
    {
        SetClipMaskAble(target);
    }
    /// <summary>
    /// An empty layerName falls back to the unit sorting layer. The stored owner is later read by
    /// OnEnable.
    /// </summary>
    public void SetLayer(int orderInLayer, GameObject owner, string layerName = "")
    {
        if (layerName == string.Empty)
        {
            layerName = SortingLayers.Unit;
        }
        this.orderInLayer = orderInLayer;
        this.owner = owner;
        RecursiveWithoutSave(target, layerName);
    }
    /// <summary>
    /// Maps a part name to its sprite field; any other name gives null.
    /// </summary>
    Sprite GetSpriteByName(string name)
    {
        switch (name)
        {
            case "Head":
                return HeadSprite;
            case "ArmFront":
                return ArmFrontSprite;
            case "ElFront":
                return ElFrontSprite;
            case "ArmBack":
                return ArmBackSprite;
            case "ElBack":
                return ElBackSprite;
            case "LegFront":
                return LegFrontSprite;
            case "ShinFront":
                return ShinFrontSprite;
            case "LegBack":
                return LegBackSprite;
            case "ShinBack":
                return ShinBackSprite;
            default:
                return null;
        }
    }
    /// <summary>
    /// orderInLayer is added to each renderer's current order rather than assigned, so repeated
    /// calls add up. Example: order 5 with 100 becomes 105, then 205 after a second call.
    /// </summary>
    void RecursiveWithoutSave(GameObject parentGameObject, string layerName)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            if (child.GetComponent<SpriteRenderer>() != null)
            {
                child.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
                child.GetComponent<SpriteRenderer>().sortingOrder += orderInLayer;
            }
            RecursiveWithoutSave(child.gameObject, layerName);
        }
    }
    /// <summary>
    /// Every sprite under target is drawn only outside sprite masks.
    /// </summary>
    void SetClipMaskAble(GameObject parentGameObject)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            if (child.GetComponent<SpriteRenderer>() != null)
            {
                child.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
            }
            SetClipMaskAble(child.gameObject);
        }
    }
    /// <summary>
    /// Adds every descendant in depth-first order, so parents come before their children.
    /// </summary>
    void Recursive(GameObject parentGameObject)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            //child is your child transform
            slots.Add(child.gameObject);
            Recursive(child.gameObject);
        }
    }
    /// <summary>
    /// Same name-based pairing as the player ragdoll copy, but it also gives each slot's
    /// Rigidbody2D the owner's velocity and leaves the source renderers enabled.
    /// </summary>
    void SetInfo(GameObject parentGameObject)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            //child is your child transform
            foreach (var slot in slots)
            {
                if (slot.name == child.name)
                {
                    slot.transform.position = child.position;
                    slot.transform.rotation = child.rotation;
                    if (slot.GetComponent<Rigidbody2D>() != null)
                    {
                        slot.GetComponent<Rigidbody2D>().velocity = power;
                    }
                    if (slot.GetComponent<SpriteRenderer>() != null && child.GetComponent<SpriteRenderer>() != null)
                    {
                        
                        slot.GetComponent<SpriteRenderer>().sortingOrder = child.GetComponent<SpriteRenderer>().sortingOrder;
                        slot.GetComponent<SpriteRenderer>().sortingLayerID = child.GetComponent<SpriteRenderer>().sortingLayerID;
                        slot.GetComponent<SpriteRenderer>().enabled = child.GetComponent<SpriteRenderer>().enabled;
                        slot.GetComponent<SpriteRenderer>().sprite = child.GetComponent<SpriteRenderer>().sprite;
                        slot.GetComponent<SpriteRenderer>().color = child.GetComponent<SpriteRenderer>().color;
                        slot.gameObject.active = child.gameObject.active;
                    }

                    // Each slot is consumed once and the break leaves the loop right away, so the
                    // changed list is not enumerated further.
                    slots.Remove(slot);
                    break;
                }
            }
            SetInfo(child.gameObject);
        }
    }

    /// <summary>
    /// Depth-first search that returns the first descendant with the given name, checking each
    /// child before its subtree, or null if there is none.
    /// </summary>
    GameObject FindObjectByName(GameObject parentGameObject, string name)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            //child is your child transform
            if (child.name == name)
            {
                return child.gameObject;
            }
            GameObject go = FindObjectByName(child.gameObject, name);
            if (go != null)
            {
                return go;
            }
        }
        return null;
    }
}
