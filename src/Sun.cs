using UnityEngine;

public class Sun : MonoBehaviour {
    float duration = 20.0f;
    
	void Update () {
        // One full cosine cycle every duration seconds.
        float value = Time.time/duration *2 * Mathf.PI;
        // Ranges from -0.7 to 0.3.
        float curIntensity = Mathf.Cos(value) * 0.5f -0.2f;
        // assign the intensitiy to the light
        GetComponent<Light>().intensity = curIntensity;
    }
}
