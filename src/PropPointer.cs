/*
 * Marks a spot where a prop may appear. Awake registers the spot with the prop manager under its
 * ID. Start asks the game data whether that ID is active and passes the answer to Init. Init shows
 * or hides the spot and, for an inactive spot with an attack point, removes that point from the
 * route manager. For an active spot that is neither sign type, Init creates a prop through the
 * prop manager or adopts one already under it. It then gives that prop this spot's HP and
 * placement flag.
 */
using UnityEngine;

public class PropPointer : MonoBehaviour
{
    public PropType Type;
    public int ID;
    public int HP;
    public bool HasProp;
    public bool NeedSetAtThere;
    private PropBase pb;

    [Tooltip("是否使用第二点")]
    public bool UseSecondPoint;
    [Tooltip("第二点")]
    public Transform SecondPoint;
    [Tooltip("当哪个点消亡时改变")]
    public int ChangeWhenPointDeath;
    /// <summary>
    /// Finds the first PropBase under this object on first access and caches it for later calls.
    /// </summary>
    public PropBase GetProp
    {
        get
        {
            if(pb ==null)
            {
                pb = GetComponentInChildren<PropBase>();
            }
            if(pb==null)
            {
                pb = GetComponentInChildren<PropBase>();
            }
            return pb;
        }
    }
    private void Awake()
    {
        PropManager.Instance.AddPropPoint(this, ID); 
    }
    // Start is called before the first frame update
    void Start()
    {
        Init(UnityAllScenesSingleton<GameDataManager>.Instance.PropActiveSet(ID));

    }
    public void Init(bool active)
    {
        // An inactive spot's attack point is removed from route planning so enemies are not sent
        // to it.
        if (!active && GetComponent<EnemyAttackPoint>() != null)
        {
            RoutePointManager.Instance.RemovePoint(GetComponent<EnemyAttackPoint>());
        }
        if (Type == PropType.SIGNONLY)
        {
            gameObject.SetActive(active);
        }
        else if (Type == PropType.ACTIVESIGNONLY)
        {
            gameObject.SetActive(active);
        }
        else
        {
            gameObject.SetActive(active);
            if (active)
            {
                // HasProp means a prop is already placed under this object, so none is created and
                // the existing child is used instead.
                if (!HasProp)
                {
                    if (NeedSetAtThere)
                    {
                        // The created prop is parented to this transform; the last argument passes
                        // NeedSetAtThere through.
                        pb = PropManager.Instance.CreateProp(Type, transform.position, transform, true);
                    }
                    else
                    {
                        pb = PropManager.Instance.CreateProp(Type, transform.position, transform,false);
                    }
                }
                else
                {
                    pb = GetComponentInChildren<PropBase>();
                }
                // The check covers both a failed creation and a spot marked HasProp with no
                // PropBase child; either way HP is not set.
                if(pb !=null)
                {
                    pb.SetHP(HP);
                    pb.NeedSetThere = NeedSetAtThere; 
                }
                
            }
        }

    }

    private void OnDrawGizmos()
    {
    }
}
