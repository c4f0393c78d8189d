/*
 * Applies a random horizontal wind by changing the x part of global 2D gravity while keeping y.
 * The indicator arrow flips to match the wind's sign. The strength label and the arrow then swell
 * to 1.5 scale and shrink back. SetWind hides the indicator when both limits are 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WindManager : Singleton<WindManager> {

	public GameObject windIndicator;
	public Transform windImage;
	public Text windText;
	private float minWind, maxWind;
	private int turnToChangeWind;

	public float scaleDuration = 0.5f;
	public int minTurnToChangeWind = 2, maxTurnToChangeWind = 5;

	void Start () {
	}
	
	public void SetWind(float min, float max) {
		if (min == 0 && max == 0) {
			windIndicator.SetActive (false);
		} else if(!windIndicator.activeInHierarchy) {
			windIndicator.SetActive (true);
		} 
		minWind = min;
		maxWind = max;
		// Zero makes the ChangeWind call below pick a new wind straight away.
		turnToChangeWind = 0;
		ChangeWind ();
	}

	public void ChangeWind() {
		turnToChangeWind--;
		if (turnToChangeWind <= 0) {
			// Integer Random.Range excludes its maximum, so the defaults give 2 to 4 turns between
			// changes. Each ChangeWind call counts down one turn.
			turnToChangeWind = Random.Range (minTurnToChangeWind, maxTurnToChangeWind);
			float curWind = Random.Range (minWind, maxWind);
			int windDirection = curWind > 0 ? 1 : -1;
			windImage.localScale = new Vector3 (windDirection, windImage.localScale.y);
			windText.text = Mathf.Abs (curWind).ToString ("0.0");
			// Gravity x is half the wind, so a wind of -3.0 pushes at -1.5. A wind of exactly 0
			// still points the arrow left.
			Physics2D.gravity = new Vector2 (curWind / 2, Physics2D.gravity.y);
			StartCoroutine (ScaleAnimation ());
		}
	}

	IEnumerator ScaleAnimation() {
		float scaleTarget = 1.5f;
		windText.gameObject.transform.DOScale (new Vector3 (scaleTarget, scaleTarget, scaleTarget), scaleDuration);
		windImage.DOScale (new Vector3 (windImage.localScale.x > 0 ? scaleTarget : -scaleTarget, 
			scaleTarget, scaleTarget), scaleDuration);
		yield return new WaitForSeconds (scaleDuration);
		windText.gameObject.transform.DOScale (new Vector3 (1, 1, 1), scaleDuration);
		windImage.DOScale (new Vector3 (windImage.localScale.x > 0 ? 1 : -1, 1, 1), scaleDuration);
	}

}
