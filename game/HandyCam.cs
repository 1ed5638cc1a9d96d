using UnityEngine;

public class HandyCam : MonoBehaviour
{
    private Quaternion initialRotation;
    private Quaternion randomShakeRotation;
    private float lastRandomShakeTime;

    public float shakeMagnitude = 1.0f;
    public float shakeFrequency = 1.0f;
    public float shakeFrequencyRandom = 3.0f;
    public float shakeSpeed = 1.0f;

    // Use this for initialization
    void Start()
    {
        initialRotation = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > lastRandomShakeTime)
        {
            // The next shake target is picked after shakeFrequency plus up to shakeFrequencyRandom
            // seconds, 1 to 4 seconds by default.
            lastRandomShakeTime = Time.time + shakeFrequency + (Random.value * shakeFrequencyRandom);

            // Offsets are built from the start rotation, so shakes never add up over time.
            randomShakeRotation = initialRotation * Quaternion.Euler(Random.value * shakeMagnitude, Random.value * shakeMagnitude, 0);
        }

        //Lerp and blend the current camera rotation with the random shake rotation.
        transform.rotation = Quaternion.Slerp(transform.rotation, randomShakeRotation, Time.deltaTime * shakeSpeed);
    }
}
