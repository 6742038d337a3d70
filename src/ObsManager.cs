/*
 * Registry of SimpleObs objects that gives each a sequential ObsID on Add and finds them by that
 * ID. Awake sets the static instance and creates the list, so Instance logs and returns null until
 * Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObsManager : MonoBehaviour {
    private static ObsManager _Instance;

    private List<SimpleObs> _obss;
    private int totalCount;

    public static ObsManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                OBTETIA.Util.OBTETIA_Debug.LogError("ObsManager havent init!!");
                return null;
            }
            return _Instance;
        }
    }

    void Awake()
    {
        _Instance = this;
        _obss = new List<SimpleObs>();
    }

	// Use this for initialization
	void Start () {
        Init();
	}


    public void Init()
    {
        
    }

    public void Add(SimpleObs target)
    {
        // The counter only grows, so an ID freed by Del is never reused.
        target.ObsID = totalCount;
        totalCount++;
        _obss.Add(target);
    }

    public void Del(SimpleObs target)
    {
        _obss.Remove(target);
    }

    /// <summary>
    /// Linear search that returns null when no object has the ID.
    /// </summary>
    public SimpleObs FindobsByID(int ID)
    {
        SimpleObs one = null;
        foreach (SimpleObs obs in _obss)
        {
            if (obs.ObsID == ID)
            {
                return obs;
            }
        }
        return one;
    }
}
