/*
 * Shows its object delayTime seconds after each enable: OnEnable hides it and schedules DelayFunc
 * to reactivate it. The enable that comes before Start is ignored, and Start repeats it only when
 * delayOnStart is set.
 */
using UnityEngine;

public class Delay : MonoBehaviour
{
    public float delayTime = 1f;
    private bool isOnEnable;
    public bool delayOnStart = false;

    private bool isStart = false;
    void Start()
    {
        isStart = true;
        if (this.delayOnStart)
        {
            OnEnable();
        }
    }

    void OnEnable()
    {
        if (this.isOnEnable || !this.isStart)
        {
            return;
        }

        // Hiding first lets OnDisable's CancelInvoke run before the invoke is scheduled.
        this.gameObject.SetActive(false);
        this.Invoke("DelayFunc", this.delayTime);
        isOnEnable = true;
    }

    void OnDisable()
    {
        this.CancelInvoke();
        isOnEnable = false;
    }

    void DelayFunc()
    {
        this.gameObject.SetActive(true);
        isOnEnable = false;
    }
}
