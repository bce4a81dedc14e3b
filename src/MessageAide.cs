/*
 * Shows a help object while the pointer hovers over this object. It starts hidden in Start, which
 * on desktop-like platforms attaches pointer enter and exit handlers that call entreeSouris and
 * sortieSouris. The two methods are public and can also be called directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MessageAide : MonoBehaviour {
	public GameObject affichageAide;

	private void Start() {
		if (affichageAide != null) {
			affichageAide.SetActive(false);

			// No hover handlers on phone, tablet or WebGL, so there the help stays hidden unless
			// the public methods are called. An existing EventTrigger is reused so its other
			// entries are kept.
			if (PlateformeUtilise.actuelle != (int)EnumPlateforme.telephone) {
				if (PlateformeUtilise.actuelle != (int)EnumPlateforme.tablette) {
					if (!PlateformeUtilise.isWebGL()) {
						EventTrigger trigger = null;
						trigger = gameObject.GetComponent<EventTrigger>();
						if (trigger == null) {
							trigger = gameObject.AddComponent<EventTrigger>();
						}

						EventTrigger.Entry entryEnter = new EventTrigger.Entry();
						entryEnter.eventID = EventTriggerType.PointerEnter;
						entryEnter.callback.AddListener((eventData) => { entreeSouris(); });
						trigger.triggers.Add(entryEnter);

						EventTrigger.Entry entryExit = new EventTrigger.Entry();
						entryExit.eventID = EventTriggerType.PointerExit;
						entryExit.callback.AddListener((eventData) => { sortieSouris(); });
						trigger.triggers.Add(entryExit);
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update() {
	}

	public void entreeSouris() {
		if (affichageAide != null) {
			affichageAide.SetActive(true);
		}
	}

	public void sortieSouris() {
		if (affichageAide != null) {
			affichageAide.SetActive(false);
		}
	}
}
