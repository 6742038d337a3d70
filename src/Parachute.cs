/*
 * A parachute that drops by Speed units per second on every frame and plays its open and close
 * sounds; it is destroyed five seconds after Land switches its animator to the end state.
 */
using OBTETIA.Util;
using UnityEngine;

public class Parachute : PropBase
{
    public Transform CatchPoint;
    EnemyBase _owner;
    public SpriteRenderer clips;
    public SpriteMask Mask;
    Animator animator;
    public float Speed = 1.8f;
    string endName = "skipToEnd";
    public void SetMaskLayer(int id)
    {
        // Each id owns three sorting slots, e.g. id 2 gives back 5, sprite 6 and front 7, so the
        // mask covers just this sprite.
        Mask.frontSortingOrder = id * 3 + 1;
        clips.sortingOrder = id * 3 + 0;
        Mask.backSortingOrder = id * 3 - 1;
    }

    public void SetOwner(EnemyBase owner)
    {
        this._owner = owner;
    }

    public Vector3 GetCatchPoint()
    {
        return CatchPoint.position;
    }


    void Awake()
    {
        MyAudioManager.Instance.Play(AudioName.ParachuteOpen, transform.position, false);
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        transform.position = transform.position - new Vector3(0, Speed * Time.deltaTime, 0);
    }

    public void Land()
    {
        MyAudioManager.Instance.Play(AudioName.ParachuteClose, transform.position, false);
        animator.SetTrigger(endName);
        Destroy(gameObject, 5);
    }
}
