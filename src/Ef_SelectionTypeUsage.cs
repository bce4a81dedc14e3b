/*
 * Builds one checkbox per row of the type_usage table under supportTypeUsage. It pre-ticks the
 * boxes whose ID appears in InfoEF.sequenceEnEdition.typesUsages. listIdUsage and
 * listSelectionTypeUsage are filled together, so index i in one list matches index i in the other.
 * recuperTypeUsage relies on that pairing to return the IDs of the ticked boxes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ef_SelectionTypeUsage : MonoBehaviour
{
    List<Toggle> listSelectionTypeUsage = new List<Toggle>();
    List<int> listIdUsage = new List<int>();
    public GameObject supportTypeUsage;
    LectureBDD lectureTypeUsageBDD;
    // Start is called before the first frame update
    void Start()
    {
        lectureTypeUsageBDD = this.gameObject.AddComponent<LectureBDD>();
        StartCoroutine(LectureTypeUsage());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator LectureTypeUsage()
    {
        yield return StartCoroutine(lectureTypeUsageBDD.lancerLecture("type_usage", false, ""));
        afficherToutTypeUsage(lectureTypeUsageBDD.recupTableauJson());
    }

    void afficherToutTypeUsage(string[] inTableauJson)
    {
        // The parsed rows are kept in the static TypeUsage.listPrecharge, while each checkbox
        // below parses its own row again.
        TypeUsage.listPrecharge = FonctionGeneral.recupListObjetApartirJson<TypeUsage>(inTableauJson);

        for (int i = 0; i < inTableauJson.Length; i++)
        {
            afficherTypeUsage(inTableauJson[i]);
        }

        // Ticking runs only after all the boxes exist. Boxes whose ID is absent keep their prefab
        // state.
        for (int i = 0; i < listIdUsage.Count; i++)
        {
            if (InfoEF.sequenceEnEdition.typesUsages.Contains(listIdUsage[i]))
            {
                listSelectionTypeUsage[i].isOn = true;
            }
        }
    }

    void afficherTypeUsage(string inJsonTypeUsage)
    {
        TypeUsage typeUsage = JsonUtility.FromJson<TypeUsage>(inJsonTypeUsage);
        GameObject checkBox = Instantiate(Resources.Load("Ef_CheckBoxTypeUsage", typeof(GameObject))) as GameObject;
        // The prefab's scale is saved before SetParent and restored after it, so reparenting does
        // not change its size.
        Vector3 echellgliss = checkBox.transform.localScale;
        checkBox.transform.SetParent(supportTypeUsage.transform);
        checkBox.transform.localScale = echellgliss;
        checkBox.transform.Find("Label").GetComponent<Text>().text = typeUsage.nom;

        listIdUsage.Add(typeUsage.ID);
        listSelectionTypeUsage.Add(checkBox.GetComponent<Toggle>());
    }

    /// <summary>
    /// If this is called before the read finishes, it returns an empty list.
    /// </summary>
    public List<int> recuperTypeUsage()
    {
        List<int> listIdUsageRecup = new List<int>();
        for (int i = 0; i < listSelectionTypeUsage.Count; i++)
        {
            if (listSelectionTypeUsage[i].isOn)
            {
                listIdUsageRecup.Add(listIdUsage[i]);
            }
        }
        return listIdUsageRecup;
    }

}
