/*
 * Timer component that destroys itself after one run. Each public StartTimer method starts one
 * coroutine, which counts down seconds or frames, waits a number of fixed intervals, or waits to
 * the end of the frame; it then invokes onComplete and calls StopTimer. StopTimer stops the
 * coroutines, removes the timer from TimeReckonManager under ReckonName and destroys its own
 * GameObject. Callbacks fire only while target is set and not destroyed, which ties each timer to
 * the object it serves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeReckon : MonoBehaviour
{
    public delegate void CallBack();

    public CallBack onComplete;

    public CallBack onPreMoment;

    public GameObject target;

    public string ReckonName;

    public object parameter;

    protected float _time;
    protected int _framerCount;
    protected int _countRemainder;
    protected int _countIndex;
    protected float _callBackInterval;

    protected CallBack onStart;

    protected IEnumerator StartTimerForSecond()
    {
        // The loop checks after the first frame, so even a zero or negative time waits one frame
        // before completing.
        do
        {
            _time -= Time.deltaTime;
            yield return null;
        }
        while (_time > 0);

        // Unity compares a destroyed object as null, so the callback is skipped once the target is
        // gone, but the timer still cleans itself up.
        if (target != null && onComplete != null)
        {
            onComplete();
        }
        yield return null;
        StopTimer();
    }

    protected IEnumerator StartTimerForFrame()
    {
        do
        {
            _framerCount--;
            yield return null;
        }
        while (_framerCount > 0);
        if (target != null && onComplete != null)
            onComplete();
        yield return null;
        StopTimer();
    }
    /// <summary>
    /// Number of intervals elapsed so far, readable from inside onPreMoment, where the first call
    /// sees 1.
    /// </summary>
    public int countIndex
    {
        get { return _countIndex; }
    }

    protected IEnumerator StartTimerForPreMoment()
    {
        do
        {
            // The wait comes before each callback; with count 3 and interval 0.5, onPreMoment
            // fires at 0.5, 1.0 and 1.5 seconds and onComplete runs right after the last one.
            yield return new WaitForSeconds(_callBackInterval);
            _countRemainder--;
            _countIndex++;
            if (target != null && onPreMoment != null)
            {
                onPreMoment();
            }
        }
        while (_countRemainder > 0);
        if (target != null && onComplete != null)
        {
            onComplete();
        }
        yield return null;
        StopTimer();
    }

    /// <summary>
    /// Unity calls Start before the first frame update. A callback added through
    /// StartTimerLaterInStart runs here, and the timer then destroys itself, which also ends any
    /// countdown already running on it.
    /// </summary>
    protected void Start()
    {
        if (target != null && onStart != null)
        {
            onStart();
            StopTimer();
        }
    }

    protected IEnumerator StartForEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        if (target != null && onComplete != null)
        {
            onComplete();
        }
        yield return null;
        StopTimer();
    }

    public void StartTimerForSecond(float time, CallBack onComplete)
    {
        _time = time;
        // Using += adds to existing delegates, so starting twice on one instance fires both
        // callbacks, whereas StartForEndOfFrame replaces onComplete.
        this.onComplete += onComplete;
        StartCoroutine("StartTimerForSecond");
    }

    public void StartTimerForFrame(int framerCount, CallBack onComplete)
    {
        _framerCount = framerCount;
        this.onComplete += onComplete;
        StartCoroutine("StartTimerForFrame");
    }

    public void StartTimerForPreMoment(int count, float callBackInterval, CallBack onPreMoment, CallBack onComplete)
    {
        _countRemainder = count;
        _countIndex = 0;
        _callBackInterval = callBackInterval;
        if (onPreMoment != null)
        {
            this.onPreMoment += onPreMoment;
        }
        if (onComplete != null)
            this.onComplete += onComplete;
        StartCoroutine("StartTimerForPreMoment");
    }

    public void StartTimerLaterInStart(CallBack callBack)
    {
        onStart += callBack;
    }

    public void StartForEndOfFrame(CallBack onComplete)
    {
        this.onComplete = onComplete;
        StartCoroutine("StartForEndOfFrame");
    }

    public void StopTimer()
    {
        StopAllCoroutines();
        Singletion<TimeReckonManager>.Instance.RemoveTimeReckon(ReckonName);
        Destroy(gameObject);
    }

}
