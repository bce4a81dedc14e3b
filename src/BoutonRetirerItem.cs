/*
 * Button for an item already chosen: RetirerTheme puts the item back in the usable list once,
 * drops it from the used list and destroys the button itself. majItem must run first, as it sets
 * the item and the search.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoutonRetirerItem : MonoBehaviour
{
    public Text afficheurNomItem;

    private string localItem;
    private RechercheAutocompletion autocompletion;

    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void majItem(string inItem, RechercheAutocompletion inAutocompletion)
    {
        afficheurNomItem.text = inItem;
        localItem = inItem;
        autocompletion = inAutocompletion;
    }

    public void RetirerTheme()
    {
        if (!autocompletion.listItemUtilisable.Contains(localItem))
        {
            autocompletion.listItemUtilisable.Add(localItem);
        }

        // Unlike BoutonItem, no nouveauItemSelectionne call follows.
        autocompletion.listItemUtilises.Remove(localItem);
        Destroy(gameObject);
    }
}
