using UnityEngine;

public class Easing
{
	/*
	* b = start value of the object
	* c = change in value of the object over time.  
	* d = duration of change.  
	* t = amount of time that has passed since the start of the change.  
	*/

    public static float InOutQuad(float t, float b, float c, float d)
    {
        t /= d / 2;
        // t is now in units of half the duration. The first half accelerates from b, and the
        // second half decelerates to b + c at t == d.
        if (t < 1) return c / 2 * t * t + b;
        t--;
        return -c / 2 * (t * (t - 2) - 1) + b;
    }

    public static Vector3 InOutQuad(float t, Vector3 b, Vector3 c, float d)
    {
        t /= d / 2;
        if (t < 1) return c / 2 * t * t + b;
        t--;
        return -c / 2 * (t * (t - 2) - 1) + b;
    }

    public static Vector3 InQuad(float t, Vector3 b, Vector3 c, float d)
    {
        // t becomes 0..1 across the duration. A d of zero gives infinity or NaN rather than an
        // exception.
        t /= d;
        return c * t * t + b;
    }

    public static Vector3 OutQuad(float t, Vector3 b, Vector3 c, float d)
    {
        t /= d;
        return -c * t * (t - 2) + b;
    }

    public static float OutQuad(float t, float b, float c, float d)
    {
        t /= d;
        return -c * t * (t - 2) + b;
    }
}
