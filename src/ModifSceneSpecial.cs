/*
 * On Start, hides each object in elementsDesactiver, moves each object in elementsDeplacer to the
 * local position at the same index in positionDeplacer, and switches on each toggle in
 * checkboxActive; positionDeplacer needs at least as many entries, and each moved object needs a
 * RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModifSceneSpecial : MonoBehaviour {
	public GameObject[] elementsDesactiver;
	public Toggle[] checkboxActive;

	public GameObject[] elementsDeplacer;
	public Vector3[] positionDeplacer;
	// Use this for initialization
	void Start () {
		for (int i = 0; i < elementsDesactiver.Length; i++)
		{
			elementsDesactiver[i].SetActive(false);
		}

		for (int i = 0; i < elementsDeplacer.Length; i++)
		{
			elementsDeplacer[i].GetComponent<RectTransform>().localPosition = positionDeplacer[i];
		}

		for (int i = 0; i < checkboxActive.Length; i++)
		{
			checkboxActive[i].isOn = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
