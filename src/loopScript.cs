using UnityEngine;
using System.Collections;

public class loopScript : MonoBehaviour {
	
	public GameObject chosenEffect;//เลือกเอฟเฟค
	public float loopTimeLimit = 2.0f;//เวลาลูป  ** ต้องเก็บเป็น float เท่านั้น
	
	
	void Start()
	{
		PlayEffect();
	}
	
	/// <summary>
	/// Started by string name, so StopCoroutine("EffectLoop") can end this otherwise endless loop.
	/// </summary>
	public void PlayEffect()
	
	{
		// here "EffectLoop" is the name of the IEnumerator coroutine below
		//"EffectLoop" ชื่อ ยู่ข้างล่าง เป็นชื่อของ
		
		StartCoroutine("EffectLoop");
	}
	
	/// <summary>
	/// Spawns one copy, destroys it after loopTimeLimit seconds, then restarts through PlayEffect,
	/// so copies don't pile up.
	/// </summary>
	IEnumerator EffectLoop()
	
	{
		// loop should start with instantiating it
		
		GameObject effectPlayer = Instantiate(chosenEffect, transform.position, transform.rotation);
		
		// the code will now wait for the amount of seconds specified by loopTimeLimit
		//รหัสจะรอจำนวนวินาทีกำหนดโดย loopTimeLimit
		
		yield return new WaitForSeconds(loopTimeLimit);
		
		// the effect will be destroyed once loopTimeLimit has passed	
		//,เอฟเฟคจะถูกทำลายเมื่อLOOP หมดเวลาแล้ว	
		
		Destroy(effectPlayer);
		
		// run the function again to start the effect once more and wait for
		// loopTimeLimit seconds
		// run ฟังก์ชั่นให้เริ่มเก็บตัวใหม่และรอ
		
		PlayEffect();
	}
}
