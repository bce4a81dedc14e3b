/*
 * Panel that lets the user reuse any image already placed in this establishment's gazettes.
 * Opening it gathers the distinct image names from every preloaded gazette of the current
 * establishment. It then clears earlier tiles and clones the hidden template tile once per name,
 * loading each image in turn. A tile click comes back through clicChoixImage, which hands the name
 * and storage directory to the viewer that opened the panel, then hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EGE_ChoixImageEtablissement : MonoBehaviour
{
    public GameObject ensembleVisible;
 
    public GameObject afficheurImage;

    public GameObject supportAfficheurImage;

    private EGE_VisualisationImageArticleGazette scriptVisuImage;

    /// <summary>
    /// Tiles cloned for the current listing; they are destroyed the next time the panel opens.
    /// </summary>
    private List<GameObject> listObjetAffiche = new List<GameObject>();

    private void Awake()
    {
        // The template tile starts hidden so that only its clones are shown.
        ensembleVisible.SetActive(false);
        afficheurImage.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicRechercherImageEtablissement(EGE_VisualisationImageArticleGazette inVisualisationImage)
    {
        ensembleVisible.SetActive(true);
        scriptVisuImage = inVisualisationImage;
        StartCoroutine(affichageDesImagesEtablissement(recupListImageEtablissement()));
    }

    IEnumerator affichageDesImagesEtablissement(List<string> inListNomImage)
    {
        //on vide déjà ce qui était affiché
        for (int i = 0; i < listObjetAffiche.Count; i++)
        {
            Destroy(listObjetAffiche[i]);
        }
        listObjetAffiche.Clear();

        for (int i = 0; i < inListNomImage.Count; i++)
        {
            // Each clone is activated and fully loaded before the next one is made, so the images
            // appear one after another.
            GameObject objInstancie = Instantiate(afficheurImage, supportAfficheurImage.transform);
            objInstancie.SetActive(true);
            listObjetAffiche.Add(objInstancie);

            yield return StartCoroutine(objInstancie.GetComponent<EGE_AfficheurImageEtablissement>().init(inListNomImage[i], this));
        }
    }

    /// <summary>
    /// Walks gazettes, then pages, then articles, then images, skipping null gazettes and empty
    /// names. Example: two gazettes of the establishment that use the same image name give a single
    /// entry, and gazettes of other establishments are ignored.
    /// </summary>
    public List<string> recupListImageEtablissement()
    {
        List<string> listLocaleNomImage = new List<string>();
        for (int j = 0; j < GazetteEtablissement.listPreCharge.Count; j++)
        {
            if (GazetteEtablissement.listPreCharge[j] != null)
            {
                if (GazetteEtablissement.listPreCharge[j].IDetablissement == Etablissement.etablissementActuel.ID)
                {
                    for (int k = 0; k < GazetteEtablissement.listPreCharge[j].listePages.Count; k++)
                    {
                        for (int l = 0; l < GazetteEtablissement.listPreCharge[j].listePages[k].listeArticle.Count; l++)
                        {
                            for (int m = 0; m < GazetteEtablissement.listPreCharge[j].listePages[k].listeArticle[l].listImages.Count; m++)
                            {
                                if(GazetteEtablissement.listPreCharge[j].listePages[k].listeArticle[l].listImages[m] != "")
                                {
                                    if (!listLocaleNomImage.Contains(GazetteEtablissement.listPreCharge[j].listePages[k].listeArticle[l].listImages[m]))
                                    {
                                        listLocaleNomImage.Add(GazetteEtablissement.listPreCharge[j].listePages[k].listeArticle[l].listImages[m]);
                                    }
                                }                        
                            }
                        }
                    }
                }
            }
        }

        return listLocaleNomImage;
    }

    public void clicChoixImage(string inNomImage)
    {
        // scriptVisuImage is the viewer passed to clicRechercherImageEtablissement, so that method
        // must have run first.
        scriptVisuImage.majAvecLiensDirect(inNomImage, GazetteEtablissement.recupRepertoireEnregistrementEtablissement());
        ensembleVisible.SetActive(false);
    }

}
