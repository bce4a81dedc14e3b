/*
 * Adjusts a screen's controls at start depending on moderation mode. The establishment creation
 * button is shown in moderation, or for a group admin whose group allows account creation. Outside
 * moderation, the listed objects are hidden and the listed input fields and dropdowns become
 * non-interactive. Unassigned lists and null entries are skipped, so any field can be left empty
 * in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AG_DesactivationObjetModeration : MonoBehaviour
{
    public GameObject boutonCreationEtablissement;
    public List<GameObject> listObjetAdesactiverHorsModeration;
    public List<InputField> listChampIfNonModifiable;
    public List<Dropdown> listDropDownNonModifiable;

    // Start is called before the first frame update
    void Start()
    {
        if(boutonCreationEtablissement != null)
        {
            // adminGroupementEnCours is the static set by AG_AccueilAdminGroupement; because &&
            // short-circuits, Groupement.groupementActuel is only read when that flag is true.
            if(InfoGeneral.enModeration == true || (AG_AccueilAdminGroupement.adminGroupementEnCours && Groupement.groupementActuel.creationComptePossible))
            {
                boutonCreationEtablissement.SetActive(true);
            }
            else
            {
                boutonCreationEtablissement.SetActive(false);
            }
        }

        // In moderation none of the loops below run, so the listed objects keep the state set in
        // the scene.
        if (listObjetAdesactiverHorsModeration != null && InfoGeneral.enModeration == false)
        {
            for (int i = 0; i < listObjetAdesactiverHorsModeration.Count; i++)
            {
                if (listObjetAdesactiverHorsModeration[i] != null)
                {
                    listObjetAdesactiverHorsModeration[i].SetActive(false);
                }
            }
        }

        if (listChampIfNonModifiable != null && InfoGeneral.enModeration == false)
        {
            for (int i = 0; i < listChampIfNonModifiable.Count; i++)
            {
                if (listChampIfNonModifiable[i] != null)
                {
                    listChampIfNonModifiable[i].interactable = false;
                }
            }
        }

        if (listDropDownNonModifiable != null && InfoGeneral.enModeration == false)
        {
            for (int i = 0; i < listDropDownNonModifiable.Count; i++)
            {
                if (listDropDownNonModifiable[i] != null)
                {
                    listDropDownNonModifiable[i].interactable = false;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
