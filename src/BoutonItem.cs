/*
 * One suggestion button for RechercheAutocompletion: majItem shows an item and binds the search,
 * and utiliserItem moves that item to the used list and notifies the search.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoutonItem : MonoBehaviour
{
    public string item;
    public Text afficheurNomItem;
    public RechercheAutocompletion autocompletion;
    public JB_NewAffichageItemAutocompletion scriptAffichageItemAutocompletionJukebox;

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
        autocompletion = inAutocompletion;
        afficheurNomItem.text = inItem;
        item = inItem;

        // The jukebox display is optional and filled only when assigned.
        if (scriptAffichageItemAutocompletionJukebox != null)
        {
            scriptAffichageItemAutocompletionJukebox.init(inItem);
        }
    }

    public void utiliserItem()
    {
        // The check keeps the used list free of duplicates.
        if (!autocompletion.listItemUtilises.Contains(item))
        {
            autocompletion.listItemUtilises.Add(item);
        }

        // The item leaves the usable list only when contentItemUtilise is set.
        if (autocompletion.contentItemUtilise != null)
        {
            autocompletion.listItemUtilisable.Remove(item);
        }

        autocompletion.nouveauItemSelectionne();
    }
}
