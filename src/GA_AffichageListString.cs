/*
 * Keeps an editable list of strings as cloned UI rows under supportLigne, each row holding an
 * InputField. init rebuilds the rows, the add and remove buttons grow or shrink the list at its
 * end, and recupListStringAffiche reads the fields back. listLigne and listSaisie stay parallel,
 * so index i in both is the same row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Liste de textes modifiable : une ligne (copie du modele, avec son champ de saisie) par texte,
/// un bouton pour ajouter une ligne et un pour retirer la derniere. Les lignes vides sont ignorees.
/// </summary>
public class GA_AffichageListString : MonoBehaviour
{
    public GameObject modeleLigne;
    public GameObject supportLigne;

    private List<GameObject> listLigne = new List<GameObject>();
    private List<InputField> listSaisie = new List<InputField>();

    void Awake()
    {
        // The template is hidden so only its clones show; ajouterLigne reactivates each clone.
        modeleLigne.SetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void init(List<string> inListString)
    {
        // Old rows are destroyed first, so a second init does not stack rows; a null list leaves
        // the display empty.
        for (int i = 0; i < listLigne.Count; i++)
        {
            Destroy(listLigne[i]);
        }
        listLigne.Clear();
        listSaisie.Clear();

        if (inListString != null)
        {
            for (int i = 0; i < inListString.Count; i++)
            {
                ajouterLigne(inListString[i]);
            }
        }
    }

    public List<string> recupListStringAffiche()
    {
        List<string> resultat = new List<string>();
        for (int i = 0; i < listSaisie.Count; i++)
        {
            // Example: fields "a", "", "b" give ["a", "b"], so the result can hold fewer items
            // than there are rows.
            if (listSaisie[i].text != "")
            {
                resultat.Add(listSaisie[i].text);
            }
        }
        return resultat;
    }

    public void clicAjouterLigne()
    {
        ajouterLigne("");
    }

    public void clicRetirerDerniereLigne()
    {
        // Does nothing when there are no rows; both lists drop their last item together so they
        // stay aligned.
        if (listSaisie.Count > 0)
        {
            Destroy(listLigne[listLigne.Count - 1]);
            listLigne.RemoveAt(listLigne.Count - 1);
            listSaisie.RemoveAt(listSaisie.Count - 1);
        }
    }

    private void ajouterLigne(string inTexte)
    {
        GameObject ligne = Instantiate(modeleLigne, supportLigne.transform);
        ligne.SetActive(true);
        InputField saisie = ligne.GetComponent<InputField>();
        // The field may sit on the row root or on one of its children; the root is checked first.
        if (saisie == null)
        {
            saisie = ligne.GetComponentInChildren<InputField>();
        }
        saisie.text = inTexte;
        listLigne.Add(ligne);
        listSaisie.Add(saisie);
    }
}
