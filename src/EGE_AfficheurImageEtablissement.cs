/*
 * One tile in the establishment image picker: init loads a stored image by name from the
 * establishment directory into its Image and remembers both the name and the picker, and a click
 * hands that name back to the picker's clicChoixImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EGE_AfficheurImageEtablissement : MonoBehaviour
{
    public Image afficheurImage;

    private string localNomImage = "";

    private EGE_ChoixImageEtablissement scriptChoixImageEtablissement;

    void Start()
    {

    }

    void Update()
    {

    }

    public IEnumerator init(string inNomImage, EGE_ChoixImageEtablissement inChoixImageEtablissement)
    {
        localNomImage = inNomImage;
        scriptChoixImageEtablissement = inChoixImageEtablissement;

        // A new loader component is added on each call to init.
        ChargementImage localChargementImage = gameObject.AddComponent<ChargementImage>();

        yield return StartCoroutine(localChargementImage.chargementImageEnLigne(GazetteEtablissement.recupRepertoireEnregistrementEtablissement(), inNomImage, null, null));

        afficheurImage.sprite = localChargementImage.spriteRecuperee;

        yield break;
    }

    public void clicSurImage()
    {
        scriptChoixImageEtablissement.clicChoixImage(localNomImage);
    }

}
