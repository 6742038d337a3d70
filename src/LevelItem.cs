/*
 * Shows one level button: completed levels show their number and 0 to 3 stars, playable ones their
 * number on an unfinished badge, and locked ones a lock marker, while the circle starts at a
 * random angle and keeps turning.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LevelItem : MonoBehaviour
{
    public Transform Circle;
    public GameObject cantPlay;
    public GameObject Complete;
    public GameObject Unfinished;
    public Text CompleteText;
    public Text UnfinishedText;
    public GameObject Stars;
    public GameObject LeftStar;
    public GameObject MidStar;
    public GameObject RightStar;

    bool canPlay;
    bool complete;

    public void Init(bool complete, bool canPlay, int levelCount)
    {
        // Everything is hidden first, so a reused item shows only the state chosen below.
        Stars.SetActive(false);
        Complete.SetActive(false);
        Unfinished.SetActive(false);
        Circle.gameObject.SetActive(true);
        cantPlay.SetActive(false);

        this.canPlay = canPlay;
        this.complete = complete;
        CompleteText.text = levelCount.ToString();
        UnfinishedText.text = levelCount.ToString();
        // Completion takes priority over canPlay.
        if (complete)
        {
            Complete.SetActive(true);
            Stars.SetActive(true);
            Circle.gameObject.SetActive(false);
            LeftStar.SetActive(false);
            MidStar.SetActive(false);
            RightStar.SetActive(false);

            // levelCount is 1-based, so level 1 reads grade entry 0; a grade other than 1, 2 or 3
            // leaves all three stars off.
            if (UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.LevelGradeList[levelCount - 1] == 1)
            {
                LeftStar.SetActive(true);
            }
            else if (UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.LevelGradeList[levelCount - 1] == 2)
            {
                MidStar.SetActive(true);
                LeftStar.SetActive(true);
            }
            else if (UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.LevelGradeList[levelCount - 1] == 3)
            {
                MidStar.SetActive(true);
                LeftStar.SetActive(true);
                RightStar.SetActive(true);
            }
        }
        else if (canPlay)
        {
            Stars.SetActive(false);
            Unfinished.SetActive(true);
        }
        else
        {
            Circle.gameObject.SetActive(false);
            Stars.SetActive(false);
            cantPlay.SetActive(true);
        }

        Circle.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360f));
    }


    private void Update()
    {
        // Turns by a fixed amount each frame, so its speed follows the frame rate.
        Circle.RotateAround(new Vector3(0, 0, 1), 0.01f);
    }
}
