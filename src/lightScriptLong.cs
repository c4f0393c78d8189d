using UnityEngine;

//ในการทำสถานะ หลอดไฟ ค่อยๆหายไป
public class lightScriptLong : MonoBehaviour {

	bool Impact;
    public float Sqr;

	void Start ()
	{
		Impact = true;
        GetComponent<Light>().intensity = 5;
		// Signed square of the starting intensity: 5 gives 25.
		Sqr = GetComponent<Light>().intensity*GetComponent<Light>().intensity*(GetComponent<Light>().intensity<0 ? -1:1);
	}

	void Update ()
	{
		if (Impact == true)
		{
			// At 60 fps each frame drops 25*0.00005*60 = 0.075, about 67 frames.
			GetComponent<Light>().intensity -= 1/Time.deltaTime*Sqr*0.00005f;
			if(GetComponent<Light>().intensity <= 0)
			{
				Destroy(gameObject);
			}
		}
	
	}
}
