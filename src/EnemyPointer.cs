/*
 * Places an on-screen marker for an enemy. Its z rotation is set to the angle between up and the
 * vector from the enemy's WeightCenter to the camera, negated when the camera is to the right, and
 * pointer slides along its current direction so it stays short of the enemy. Start measures
 * pointer's starting distance once and keeps a fifth of it as a margin. Update repeats the
 * placement only when Init asked for it, and destroys the object once the enemy is dead. Init must
 * run before Start, which reads the enemy.
 */
using UnityEngine;

public class EnemyPointer : MonoBehaviour
{
    public Transform pointer;
    public Transform pointer2;

    private EnemyBase Enemy;

    private bool needPointer;

    private float startDict;
    private float offset;

    public void Init(EnemyBase Enemy, bool needPointer = false)
    {
        this.Enemy = Enemy;
        this.needPointer = needPointer;
    }


    // Use this for initialization
    void Start()
    {
        // A pointer starting 5 units away gives a margin of 1.
        startDict = Vector3.Distance(transform.position, pointer.position);

        offset = startDict / 5;
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y,
            Vector2.Angle(Vector3.up, (Camera.main.transform.position - Enemy.WeightCenter.transform.position))
            * (Camera.main.transform.position.x > Enemy.WeightCenter.transform.position.x ? -1 : 1));

        // Distance to the enemy in the plane: WeightCenter's z is copied, so depth difference is
        // ignored.
        float endDict = Vector3.Distance(new Vector3(transform.position.x, transform.position.y, Enemy.WeightCenter.position.z), Enemy.WeightCenter.position);
        pointer.gameObject.SetActive(true);
        pointer2.gameObject.SetActive(false);
        // With that margin of 1, an enemy 10 away puts pointer at 4 and an enemy 3 away puts it at
        // 2. At 1 or nearer, pointer is hidden and pointer2 goes to endDict - 1, which is zero or
        // negative, so at or behind this object along pointer's direction.
        if (startDict < endDict)
        {
            pointer.position = transform.position + (pointer.position - transform.position).normalized *
                                                    (startDict - offset);
        }
        else
        {
            if (endDict > offset)
            {
                pointer.position = transform.position + (pointer.position - transform.position).normalized *
                                                        (endDict - offset);
            }
            else
            {
                pointer.gameObject.SetActive(false);
                pointer2.gameObject.SetActive(true);
                pointer2.position = transform.position + (pointer.position - transform.position).normalized *
                                                       (endDict - offset);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (needPointer)
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y,
                  Vector2.Angle(Vector3.up, (Camera.main.transform.position - Enemy.WeightCenter.transform.position))
                  * (Camera.main.transform.position.x > Enemy.WeightCenter.transform.position.x ? -1 : 1));

            float endDict = Vector3.Distance(new Vector3(transform.position.x, transform.position.y, Enemy.WeightCenter.position.z), Enemy.WeightCenter.position);
            pointer.gameObject.SetActive(true);
            pointer2.gameObject.SetActive(false);
            if (startDict < endDict)
            {
                pointer.position = transform.position + (pointer.position - transform.position).normalized *
                                                            (startDict - offset);
            }
            else
            {
                if (endDict > offset)
                {
                    pointer.position = transform.position + (pointer.position - transform.position).normalized *
                                                        (endDict - offset);
                }
                else
                {
                    pointer.gameObject.SetActive(false);
                    pointer2.gameObject.SetActive(true);
                    pointer2.position = transform.position + (pointer.position - transform.position).normalized *
                                                           (endDict - offset);

                }
                
            }
        }


        // Checked every frame whether or not needPointer is set.
        if (Enemy.IsDeath)
        {
            DestroyImmediate(this.gameObject);
        }
    }
}
