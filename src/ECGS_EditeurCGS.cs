/*
 * Edits the CGS held in the static cgsEnCoursEdition, which must be set before this scene starts
 * because Start reads it at once. init copies its fields into the form and clones one mini-page
 * display per page into the static listAfficheurMiniPage. On save, the form and the displays are
 * read back into the same object. That object is serialized to JSON and written through an
 * AjouterCaseBDD component. Success loads the CGS_ChoixCGS scene, and failure offers a retry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ECGS_EditeurCGS : MonoBehaviour
{
    public Text affichID;
    public InputField affichNom;
    public InputField affichVersion;
    public InputField affichLienPDF;
    public Toggle checkActif;
    public GameObject afficheurMiniPage;
    public GameObject supportAfficheurMiniPage;
    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Shared display list; init clears it so that displays left from an earlier visit to the scene
    /// are dropped before new ones are added.
    /// </summary>
    public static List<ECGS_AfficheurMiniPage> listAfficheurMiniPage = new List<ECGS_AfficheurMiniPage>();
    public static CGS cgsEnCoursEdition;

    void Awake()
    {
        // Hides the template so that only the active clones made by afficherPage appear.
        afficheurMiniPage.SetActive(false);
    }

    void Start()
    {
        init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init()
    {
        affichID.text = cgsEnCoursEdition.ID.ToString();
        affichNom.text = cgsEnCoursEdition.nom;
        affichVersion.text = cgsEnCoursEdition.version.ToString();
        affichLienPDF.text = cgsEnCoursEdition.lienPDF;
        checkActif.isOn = cgsEnCoursEdition.actif;

        listAfficheurMiniPage.Clear();
        for (int i = 0; i < cgsEnCoursEdition.listPages.Count; i++)
        {
            afficherPage(cgsEnCoursEdition.listPages[i]);
        }
    }

    public void clicAjouterUneNouvellePage()
    {
        afficherPage();
        // The page just added is last in the list, so its editor opens straight away.
        listAfficheurMiniPage[listAfficheurMiniPage.Count - 1].clicEdit();
    }

    public void afficherPage(string inTextePage = "")
    {
        GameObject tempAfficheurMiniPage = Instantiate(afficheurMiniPage, supportAfficheurMiniPage.transform) as GameObject;
        tempAfficheurMiniPage.SetActive(true);
        listAfficheurMiniPage.Add(tempAfficheurMiniPage.GetComponent<ECGS_AfficheurMiniPage>());
        // Pages are numbered from 1: the third display added gets 3, which is the list count right
        // after its Add.
        listAfficheurMiniPage[listAfficheurMiniPage.Count - 1].init(inTextePage, listAfficheurMiniPage.Count);
    }

    private void recuperationModification()
    {
        cgsEnCoursEdition.nom = affichNom.text;
        cgsEnCoursEdition.version = int.Parse(affichVersion.text);
        cgsEnCoursEdition.lienPDF = affichLienPDF.text;
        cgsEnCoursEdition.actif = checkActif.isOn;
        cgsEnCoursEdition.listPages.Clear();
        for (int i = 0; i < listAfficheurMiniPage.Count; i++)
        {
            // The Unity null check skips destroyed displays, and blank pages are dropped, so
            // removed or empty pages leave listPages while the order of the rest is kept.
            if (listAfficheurMiniPage[i] != null && listAfficheurMiniPage[i].textePageChoisi != "")
            {
                cgsEnCoursEdition.listPages.Add(listAfficheurMiniPage[i].textePageChoisi);
            }
        }
    }

    public void clicEnregistrerModification()
    {
        recuperationModification();

        StartCoroutine(enregistrementCGS());
    }

    private IEnumerator enregistrementCGS()
    {
        AjouterCaseBDD ajoutCaseBdd = (this.gameObject.AddComponent(typeof(AjouterCaseBDD)) as AjouterCaseBDD);
        // Gives the newly added component one frame before ecrireDansBDD is called on it.
        yield return null;

        yield return StartCoroutine(ajoutCaseBdd.ecrireDansBDD("cgs_pelradex", cgsEnCoursEdition.ID, JsonUtility.ToJson(cgsEnCoursEdition), cgsEnCoursEdition.version, cgsEnCoursEdition.actif, true, cgsEnCoursEdition.listPages.Count));
        if (ajoutCaseBdd.recupRetourPhp() == "Ajout reussi" || ajoutCaseBdd.recupRetourPhp() == "MAJ reussi!")
        {
            SceneControllerLauncher.loadByName("CGS_ChoixCGS");
        }
        else
        {
            popupChargement.ClosePanel();
            dialog.Open("Echec de l'enregistrement du défi...", () => { StartCoroutine(enregistrementCGS()); }, "Réessayer", () => { }, "Abandonner");
        }
    }

    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("CGS_ChoixCGS");
    }
}
