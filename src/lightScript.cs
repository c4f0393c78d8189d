using UnityEngine;

public class lightScript : MonoBehaviour {

	bool Impact;
    public float Sqr;

	void Start ()
	{
		Impact = true;
        GetComponent<Light>().intensity = 7;
		// Signed square of the starting intensity: 7 gives 49.
		Sqr = GetComponent<Light>().intensity*GetComponent<Light>().intensity*(GetComponent<Light>().intensity<0 ? -1:1);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Impact == true)
		{
			// Each frame drops 49*0.0001/deltaTime, about 0.29 at 60 fps, so roughly 24 frames.
			GetComponent<Light>().intensity -= 1/Time.deltaTime*Sqr*0.0001f;
			if(GetComponent<Light>().intensity <= 0)
			{
				Destroy(gameObject);
			}
		}
	
	}
}
