/*
 * Fills a slider from 0 to 1 over the time passed to SetBoost, advancing it in Update. A time of 0
 * is ignored. Once the bar is full it stops and waits for the next SetBoost.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostBar : MonoBehaviour
{
    public Slider slider;
    [SerializeField] private float timerTime = 1;
    private float timer = 0;
    private bool stopTimer = false;
    private bool activated = false;

    public void SetBoost(float time)
    {
        if (time == 0) return;
        slider.value = 0;
        timerTime = time;
        stopTimer = false;
        activated = true;
    }

    private void Update()
    {
        if (!stopTimer && activated)
        {
            timer += Time.deltaTime;
            slider.value = timer / timerTime;

            if (timer >= timerTime)
            {
                stopTimer = true;
                activated = false;
                timer = 0;
            }
        }
    }
}
