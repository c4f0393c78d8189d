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
			// Drops 25*0.18 = 4.5 a second, 0.075 a frame at 60 fps, so about 1.1 s.
			GetComponent<Light>().intensity -= Time.deltaTime*Sqr*0.18f;
			if(GetComponent<Light>().intensity <= 0)
			{
				Destroy(gameObject);
			}
		}
	
	}
}
