/*
 * Links a rope to the prop it belongs to.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
    public PropBase Owner;
}
