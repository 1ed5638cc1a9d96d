/*
 * Caps the frame rate by sleeping the main thread in LateUpdate for whatever is left of each
 * frame's minimum time, measured on the real-time clock.
 */
using UnityEngine;
using System.Threading;

public class FPSCap : MonoBehaviour
{
    public int frameRate = 30;
    
    private float _frameTimeCache = 0f;
    private float _frameMin = 0f;
    private float _frameCurTime = 0f;
    private float _frameElapsedTime = 0f;

	private void Start ()
	{
        _frameMin = 1.0f / frameRate;
        _frameTimeCache = Time.realtimeSinceStartup;
	}

    private void LateUpdate()
    {
        _frameCurTime = Time.realtimeSinceStartup;
        _frameElapsedTime = _frameCurTime - _frameTimeCache;

        if (_frameElapsedTime < _frameMin)
        {
            // At a frameRate of 30 the minimum is about 0.0333 s, so 20 ms elapsed gives a 13 ms
            // sleep.
            Thread.Sleep((int)(1000f * (_frameMin - _frameElapsedTime)));
        }

        _frameTimeCache = Time.realtimeSinceStartup;
    }
}
