/*
 * A wooden plank that breaks apart in two ways. Active turns its prepared parts into dynamic
 * rigidbodies and scatters 16 random wood fragments, while a layer 21 collider entering its
 * trigger shows the broken parts and pushes them away from that collider. isActiveSelf decides
 * whether the plank plays its sound and registers itself at startup.
 */
using OBTETIA.Util;
using System.Collections.Generic;
using UnityEngine;

public class Plank : PropBase
{
    public GameObject[] Lights;
    public GameObject Clip;

    List<GameObject> Parts;
    public GameObject[] HideGO;
    public bool isActiveSelf = true;
    private void Awake()
    {
        _type = PropType.PLANK;
        hasActive = false;
        Parts = new List<GameObject>();
        // Only the direct children of Clip are collected as parts.
        foreach (Transform item in Clip.transform)
        {
            Parts.Add(item.gameObject);
        }
        if (isActiveSelf)
        {
            MyAudioManager.Instance.Play(AudioName.BigBoom, transform, false);
        }
    }
    void Start()
    {
        if (isActiveSelf)
        {
            Init();
        }
    }

    public override void Active()
    {
        if (hasActive)
            return;
        hasActive = true;
        PropManager.Instance.Del(this);
        foreach (GameObject item in Parts)
        {
            item.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
        foreach (GameObject item in Lights)
        {
            item.SetActive(false);
        }
        CreateFragment(16, 5);
    }

    void CreateFragment(int count, float r = 5)
    {
        for (int i = 0; i < count; i++)
        {
            // Random.Range with ints excludes the top value, so the +1 picks 1 to woodCount
            // inclusive.
            string rgdName = PropManager.woodPathNameStart + Random.Range(1, PropManager.woodCount + 1);
            GameObject rgd = Instantiate(Resources.Load(rgdName)) as GameObject;
            // Fragments spread over a square of side 2r around BoomPoint and are scaled by r times
            // the plank's x scale, e.g. r 5 at scale 0.4 gives twice the prefab size.
            rgd.transform.position = BoomPoint.position + new Vector3(Random.Range(-r, r), Random.Range(-r, r), 0);
            rgd.transform.parent = PropManager.Instance.transform;
            rgd.transform.localScale = rgd.transform.localScale * r * transform.localScale.x;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        OBTETIA_Debug.Log(collision.gameObject.name);
        OBTETIA_Debug.Log(collision.gameObject.tag);
        if (hasActive)
            return;
        if (collision.gameObject.layer == 21)
        {
            hasActive = true;
            foreach (GameObject item in HideGO)
            {
                item.SetActive(false);
            }
            Clip.SetActive(true);

            // Clip is shown first because GetComponentsInChildren skips inactive objects.
            Rigidbody2D[] rgs = Clip.GetComponentsInChildren<Rigidbody2D>();
            VibrationDemo.Instance.BomberShake(0.6f);
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.WoodBread), transform.position, false);
            MyAudioManager.Instance.Play(AudioName.WoodDebris, transform.position, false);
            foreach (Rigidbody2D rg in rgs)
            {
                // Each part gets an impulse of 0.5 to 1.5 away from the collider that hit the
                // plank.
                rg.AddForce((rg.transform.position - collision.gameObject.transform.position).normalized * Random.Range(1f, 3f) * 0.5f, ForceMode2D.Impulse);
            }
        }
    }
}
