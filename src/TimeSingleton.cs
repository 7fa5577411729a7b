using System;
using UnityEngine;

/// <summary>
/// This clock uses Time.realtimeSinceStartup, so it keeps running when Time.timeScale is zero.
/// </summary>
public class TimeSingleton : MonoSingleton<TimeSingleton>
{
    /// <summary> Called each Unity update time.</summary>
    public event Action OnUpdate;

    float _realtimeLast = 0;

    float _realtimeDelta = 0;

    protected override void Initialize()
    {
        base.Initialize();
        // This seeds the last sample so that the first Update delta measures from creation, not
        // from app start.
        _realtimeLast = Time.realtimeSinceStartup;
    }

    /// <summary> Get time from start of the game in seconds. Not affected by Time.timeScale like Unity Time.timeSinceLevelLoad value</summary>
    public float Realtime
    {
        get { return _realtimeLast; }
    }

    public float RealtimeDelta
    {
        get { return _realtimeDelta; }
    }

    void Update()
    {
        float time = Time.realtimeSinceStartup;
        // For example, samples at 10.5 s and then 10.52 s give a delta of 0.02 s.
        _realtimeDelta = time - _realtimeLast;
        _realtimeLast = time;

        // Subscribers run after the clock values are updated, so they read this frame's values.
        if (OnUpdate != null)
            OnUpdate();
    }
}
