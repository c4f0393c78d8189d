/*
 * Hides its object lifeTime seconds after each enable and, with fadeOut set, fades the attached
 * Text's alpha to zero over the same time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DisableAfterSeconds : MonoBehaviour {
	public float lifeTime = 1f;
	public bool fadeOut;
	private Text gameText;

	void Awake()
	{
		gameText = gameObject.GetComponent<Text> ();
	}

	void OnEnable () {
		StartCoroutine (LifeTimeCountDown ());
	}

	IEnumerator LifeTimeCountDown() {
		if (fadeOut) {
            gameText.DOFade(0f, lifeTime);
		}
		yield return new WaitForSeconds (lifeTime);
		this.gameObject.SetActive (false);
	}
}
