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
			// Drops 49*0.36 = 17.64 a second, about 0.29 a frame at 60 fps, so roughly 0.4 s.
			GetComponent<Light>().intensity -= Time.deltaTime*Sqr*0.36f;
			if(GetComponent<Light>().intensity <= 0)
			{
				Destroy(gameObject);
			}
		}
	
	}
}
