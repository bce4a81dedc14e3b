/*
 * Plays a one-off explanation animation on a popup after a delay and hides the popup when the
 * animation reaches its "Fin" state. A mouse click during the sequence stops it early.
 */
using System.Collections;
using UnityEngine;

public class PopUpExplication : MonoBehaviour {
	public GameObject popUp;
	public float tempsAvantAnimation;

	private const string nomEtapeFin = "Fin";

	private bool dansAnimationExplication = false;

	private void Awake() {
	}

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
		// The flag is never reset, so later clicks keep calling StopAllCoroutines and hiding the
		// popup.
		if (dansAnimationExplication) {
			if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
				StopAllCoroutines();
				popUp.SetActive(false);
			}
		}
	}

	public void lancerExplication() {
		dansAnimationExplication = true;
		StartCoroutine(popUpExplication());
	}

	IEnumerator popUpExplication() {
		Animator animation = popUp.GetComponent<Animator>();

		var clips = animation.runtimeAnimatorController;
		// The Animator stays disabled during the delay so the animation starts only after it.
		animation.enabled = false;

		popUp.SetActive(true);
		yield return new WaitForSeconds(tempsAvantAnimation);

		animation.enabled = true;
		// Waits a frame so the enabled Animator reports its real state before the loop checks it
		// each frame.
		yield return new WaitForEndOfFrame();
		while (!animation.GetCurrentAnimatorStateInfo(0).IsName(nomEtapeFin)) {
			yield return null;
		}

		animation.enabled = false;
		popUp.SetActive(false);
	}
}
