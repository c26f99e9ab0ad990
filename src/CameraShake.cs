/*
 * Shakes a transform on demand. tum records the current local position, unless a shake is already
 * running, and arms the shake. Update jitters around that position until shakeDuration runs out,
 * then restores it and sets the duration back to 0.55 s for the next call.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	
	// Transform of the camera to shake. Grabs the gameObject's transform
	// if null.
	public Transform camTransform;
	
	// How long the object should shake for.
	public float shakeDuration;


    private bool feito;
    private Vector3 originalPos;


    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    void Awake()
     {
        feito = false;

		if (camTransform == null)
			camTransform = GetComponent(typeof(Transform)) as Transform;

	}
	
	public void tum()
     {
        if (!feito)
            originalPos = camTransform.localPosition;
        feito = true;
    }

	void Update()
	{
		if (feito)
		{
			if (shakeDuration > 0 && feito)
			{
				camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

				// With decreaseFactor 1, a duration of 0.55 lasts 0.55 s; a value of 2 halves
				// that.
				shakeDuration -= Time.deltaTime * decreaseFactor;
			}
			else
			{
                shakeDuration = 0.55f;
                feito = false;
				camTransform.localPosition = originalPos;
			}
		}
	}
}
