/*
 * Loads the anim_automate records whose ids are given, using a LectureListBDD component added to
 * the same object on each call, and decodes them into listAnimationeRecuperees, which a caller
 * reads after yielding on chargementListAnimationBDD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LectureListAnimationBDD : MonoBehaviour
{
	/// <summary>
	/// Replaced as a whole on each load, not appended to.
	/// </summary>
	public List<AnimationAutomate>  listAnimationeRecuperees	= new List<AnimationAutomate>();

    public IEnumerator chargementListAnimationBDD(List<int> inListIdDesAnimationsACharger){
        LectureListBDD lectureListBDD = gameObject.AddComponent<LectureListBDD>();
        yield return StartCoroutine(lectureListBDD.lancerLecture("anim_automate", FonctionGeneral.convertirListIntEnListString(inListIdDesAnimationsACharger), false));
        listAnimationeRecuperees = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureListBDD.recupTableauJson());
    }
}
