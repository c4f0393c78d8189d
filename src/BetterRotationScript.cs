using UnityEngine;

public class BetterRotationScript : MonoBehaviour
{
	public float degreesPerSecond = 120f;   // rotation speed in degrees/sec. องศา  rotation สปีต

	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Scaling by deltaTime keeps speed frame-rate independent: 120 gives one full turn every 3
		// seconds.
		transform.Rotate(Vector3.up, degreesPerSecond * Time.deltaTime);
	}
}
