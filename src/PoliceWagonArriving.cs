/*
 * Plays a police wagon's arrival. Awake hides the animated object until Init shows it. Init then
 * moves its renderers into the unit sorting layer at the given layer, configures and initializes
 * the enemy start point for the route, and attaches an animation listener. Last, it fires the
 * start trigger and plays a skid sound. DoActionChoice plays the door sound the first time it is
 * called and ignores later calls.
 */
using UnityEngine;

public class PoliceWagonArriving : PropBase
{
    public Animator Anima;
    public string StartName = "ramDoor";
    public int StartLayer = 2;
    public EnemyStartPoint StartPoint; 
    public Collider2D Collider;
    public SpriteRenderer[] Renderers;
    public int RouteID;
    bool startProduct = false;
    private void Awake()
    {
        Anima.gameObject.SetActive(false);
    }
    public void Init(int routeID, int startLayer)
    {
        Anima.gameObject.SetActive(true);
        foreach (var item in Renderers)
        {
            item.sortingLayerName = SortingLayers.Unit;
            // The offset is added to each renderer's existing order. Example: startLayer 2 gives
            // -30000 + 20000 - 100 = -10100, so an order of 50 becomes -10050. Calling Init again
            // adds the offset again.
            item.sortingOrder += -30000 + (startLayer * 10000) - 100;
        }
        this.RouteID = routeID;
        this.StartLayer = startLayer;
        StartPoint.RoutePointID = this.RouteID;
        StartPoint.StartLayer = this.StartLayer;
        StartPoint.Init();
        // A new listener component is added on each Init call and given this wagon as its owner.
        PoliceWagonArrivingListener listener = Anima.gameObject.AddComponent<PoliceWagonArrivingListener>();
        listener.SetOwner(this);
        Anima.SetTrigger(StartName);
        MyAudioManager.Instance.Play(AudioName.carSkidBrakeName, transform, false, false);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void DoActionChoice()
    {
        // The startProduct flag makes the door sound play only once, however often this is called.
        if(!startProduct)
        {
            startProduct = true;
            MyAudioManager.Instance.Play(AudioName.carDoorOpenCloseName, transform, false, false);
        }
    }
}
