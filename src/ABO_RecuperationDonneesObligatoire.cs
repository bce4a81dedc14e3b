/*
 * Loads two reference lists from the server, usage types and graphic versions, into their static
 * lists and shows progress in the given popup. Each list is fetched only while it is empty. A
 * parse failure or an empty result leaves an empty list, so the next call fetches it again. The
 * popup is opened here but not closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ABO_RecuperationDonneesObligatoire : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator chargement(PopupChargement popupChargement)
    {
        //--------------------Chargement des type d'usage -----------------------
        if (TypeUsage.listPrecharge.Count == 0)
        {
            popupChargement.Open("Chargement type usage...");
            LectureBDD localLectureTypeUsage = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(localLectureTypeUsage.lancerLecture("type_usage"));
            try
            {
                TypeUsage.listPrecharge = FonctionGeneral.recupListObjetApartirJson<TypeUsage>(localLectureTypeUsage.recupTableauJson());
                // Reading the first name throws on an empty result. That sends it to the catch,
                // which logs the error and resets to an empty list.
                string localText = TypeUsage.listPrecharge[0].nom;
            }
            catch(Exception e)
            {
                FonctionDebug.Log(e.ToString());
                TypeUsage.listPrecharge = new List<TypeUsage>();
            }
        }

        //--------------------Chargement des versions graphiques -----------------------
        if (VersionGraphique.listPreCharge.Count == 0)
        {
            popupChargement.Open("Chargement version graphique...");
            // A separate LectureBDD component is added for this read; the usage-type reader is not
            // reused.
            LectureBDD localLectureTypeUsage = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(localLectureTypeUsage.lancerLecture("nouvelle_version_graphique"));
            try
            {
                VersionGraphique.listPreCharge = FonctionGeneral.recupListObjetApartirJson<VersionGraphique>(localLectureTypeUsage.recupTableauJson());
                string localText = VersionGraphique.listPreCharge[0].nom;
            }
            catch (Exception e)
            {
                FonctionDebug.Log(e.ToString());
                VersionGraphique.listPreCharge = new List<VersionGraphique>();
            }
        }
    }
}
