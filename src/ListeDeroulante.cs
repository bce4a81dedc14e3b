/*
 * Fills a Unity Dropdown from a named table. A RemplirMesListes component, added in Awake, runs
 * its loading coroutine, and then the InfoMC option list that matches the table name is appended
 * to the dropdown. ComboBoxObligatoire separately registers this instance in
 * Mc_AjoutModifEtablissement.listeDeroulante.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ListeDeroulante : MonoBehaviour
{
    RemplirMesListes remplirMesListes;
    public Dropdown comboBox;

    void Awake()
    {
        remplirMesListes = gameObject.AddComponent<RemplirMesListes>();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void ComboBoxObligatoire()
    {
        Mc_AjoutModifEtablissement.listeDeroulante.Add(this);
    }

    /// <summary>
    /// Waits for the loading coroutine to finish before reading InfoMC. AddOptions appends, so a
    /// second call adds the same options again, and a table name with no matching case adds
    /// nothing.
    /// </summary>
    public IEnumerator RemplirComboBox(string nomDelaTable, int IdOuCode)
    {
        yield return StartCoroutine(remplirMesListes.listObjetUnity(nomDelaTable, IdOuCode, ""));
        switch (nomDelaTable)
        {
            case "pays":
                comboBox.AddOptions(InfoMC.ListPays);
                break;
            case "region":
                comboBox.AddOptions(InfoMC.ListRegion);
                break;
            case "departement":
                comboBox.AddOptions(InfoMC.ListDepartement);
                break;
            case "groupement":
                comboBox.AddOptions(InfoMC.ListGroupement);
                break;
            case "type_etablissement":
                comboBox.AddOptions(InfoMC.ListTypetablissement);
                break;
            case "type_categorie":
                comboBox.AddOptions(InfoMC.ListTypecategorie);
                break;
        }
    }
}
