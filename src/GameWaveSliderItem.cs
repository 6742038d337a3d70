/*
 * Sizes one wave-progress bar segment and moves a marker up to a target when its wave finishes.
 * Init scales Slider and BG horizontally to 3 / totalWaveCount. SetSlider sets the Image fill, and
 * WaveComplete starts the FlagUp coroutine that moves AreaLine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameWaveSliderItem : MonoBehaviour {

    public GameObject Slider;

    public GameObject BG;

    public GameObject AreaLine;

    public Transform TargetPos;

    
    private int totalWaveCount; 

    private int comboCount = 1;


    public int ComboCount
    {
        get
        {
            return comboCount;
        }
    }
    /// <summary>
    /// Init
    /// </summary>
    /// <param name="totalWaveCount"></param>
    /// <param name="index"></param>
    /// <param name="comboCount"></param>
    public void Init(int totalWaveCount ,int index,int comboCount =1)
    {
        this.comboCount = comboCount;
        // With 6 waves the x scale is 3.0 / 6 = 0.5; float division keeps fractions such as 3.0 /
        // 4 = 0.75.
        Slider.transform.localScale = new Vector3(3.0f / totalWaveCount, 1.0f, 1.0f);
        BG.transform.localScale = new Vector3(3.0f / totalWaveCount, 1.0f, 1.0f);
        this.totalWaveCount = totalWaveCount;
    }

    public void WaveComplete()
    {
        StartCoroutine(FlagUp());
    }

    private IEnumerator FlagUp()
    {
        // The step size is fixed once from the starting gap, so 30 equal steps cover it; after the
        // loop AreaLine snaps to TargetPos's full position, x and z included, which removes any
        // drift.
        float Speed = (TargetPos.transform.position.y - AreaLine.transform.position.y) / 30f;
        for (int i = 0; i < 30; i++)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            AreaLine.transform.position = AreaLine.transform.position+new Vector3(0, Speed, 0);
        }
        AreaLine.transform.position = TargetPos.transform.position;
    }

    public void SetSlider(float per)
    {
        Slider.GetComponent<Image>().fillAmount = per;

    }

    public void AddCombo()
    {

    }

}
