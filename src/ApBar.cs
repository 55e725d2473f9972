/*
 * Shows AP on two sliders. The value slider jumps straight to the new amount, while the damage
 * slider stays at the old amount, waits one second, then slides down to it over duration seconds.
 * SetAP(ap) sets both sliders at once, and isRunning tracks whether damageCoroutine is live so it
 * can be stopped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ApBar : MonoBehaviour
{
    [SerializeField] private Slider apValueSlider;
    [SerializeField] private Slider apDamageSlider;

    private float prevValue = 1;
    private float currValue = 1;
    private float duration = 1f;

    private bool isRunning = false;
    private Coroutine damageCoroutine;

    public void SetAP(float ap)
    {
        // A trail still running from an earlier hit would overwrite the new value.
        if(isRunning)
        {
            StopCoroutine(damageCoroutine);
            isRunning = false;
        }
        apValueSlider.value = ap;
        apDamageSlider.value = ap;
    }

    public void SetAP(float ap, float damage)
    {
        // This is read before the value slider is overwritten, so the trail starts from the amount
        // shown before this hit.
        prevValue = apValueSlider.value;
        currValue = ap;
        apValueSlider.value = ap;
        apDamageSlider.value = prevValue;
        if(isRunning)
        {
            StopCoroutine(damageCoroutine);
            isRunning = false;
        }
        damageCoroutine = StartCoroutine(DecreaseDamageSliderValue());
    }

    private IEnumerator DecreaseDamageSliderValue()
    {
        isRunning = true;
        yield return new WaitForSeconds(1);
        float timeElapsed = 0f;

        while (timeElapsed < duration)
        {
            // Lerp the value while duration hasn't passed
            apDamageSlider.value = Mathf.Lerp(prevValue, currValue, timeElapsed / duration);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
        // Snaps to the exact end value, since the last Lerp step stops short of t = 1.
        apDamageSlider.value = currValue;        
        isRunning = false;
        yield break;
    }
}
