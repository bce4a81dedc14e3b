/*
 * Drives the editing screen for the remue-méninge record held in the static
 * RemueMeninge.remueMeningeHorsLigne. Start fills the moderation dropdown and starts init. init
 * preloads animations if the static cache is empty, loads both version editors, appends any id
 * left in idAnimationAajouter, and creates one RMM_AfficheurAnimation per distinct id. Saving
 * copies the editors and the remaining animation displays back into that static record and writes
 * it as JSON to the remue_meninge table; on success the dialog callback returns to
 * RMM_choixRemueMeninge. clicChoisirUneAnimation stores the editor fields in the record before
 * leaving, so init can restore them when this screen opens again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RMM_EditionRemueMeninge : MonoBehaviour
{
    /// <summary>
    /// Editors for the current and next version; init fills them from the static record, and
    /// recuperationEntreeSaufAnimation reads them back.
    /// </summary>
    public RMM_EditionVersion entreeVersionActuel;
    public RMM_EditionVersion entreeVersionSuivante;

    /// <summary>
    /// Animation id to append on the next init, where -1 means none; init resets it to -1 after
    /// adding it, so the id is added only once.
    /// </summary>
    public static int idAnimationAajouter = -1;

    /// <summary>
    /// Template row, hidden in Start and cloned under supportAfficheurAnimation by
    /// afficherAnimation.
    /// </summary>
    public GameObject afficheurAnimation;

    public GameObject supportAfficheurAnimation;

    public Dropdown choixEtatModeration;

    /// <summary>
    /// Set to true by clicChoisirUneAnimation before it leaves for the animation chooser; nothing
    /// in this class sets it back to false.
    /// </summary>
    public static bool enCoursEditionRemueMeninge = false;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    /// <summary>
    /// One entry per created animation display; the save rebuilds listIdAnimation from this list.
    /// </summary>
    private List<RMM_AfficheurAnimation> listAfficheurAnimation = new List<RMM_AfficheurAnimation>();

    // Start is called before the first frame update
    void Start()
    {
        afficheurAnimation.SetActive(false);
        popupChargement.Open();

        // Options are rebuilt from RemueMeninge.tableauEtatModeration, so dropdown index i matches
        // state i; init sets the value straight from etat_moderation, and saving stores the index
        // back as an int.
        choixEtatModeration.ClearOptions();
        List<Dropdown.OptionData> menuOptions = new List<Dropdown.OptionData>();
        for (int i = 0; i < RemueMeninge.tableauEtatModeration.Length; i++)
        {
            menuOptions.Add(new Dropdown.OptionData(RemueMeninge.tableauEtatModeration[i]));
        }
        choixEtatModeration.AddOptions(menuOptions);

        StartCoroutine(init());
    }

    private void Update()
    {
        
    }

    IEnumerator init()
    {
        // The full animation list is read only when the cache is empty; the method waits one frame
        // after adding the LectureBDD component before starting its read.
        if (AnimationAutomate.listPreCharge.Count == 0)
        {
            LectureBDD lireEnsembleAnimation = this.gameObject.AddComponent<LectureBDD>();
            yield return 0;
            yield return StartCoroutine(lireEnsembleAnimation.lancerLecture("anim_automate", false, ""));
            // A failed load is only logged and init continues; ids missing from the cache are then
            // skipped by the null check below.
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList("Animation", lireEnsembleAnimation.recupTableauJson(), AnimationAutomate.listPreCharge, dialog, popupChargement))
            {
                FonctionDebug.Log("erreur chargement des animations");
            }
        }
        popupChargement.Open();

        //créer le remue méningde pour permettre l'affichage

        entreeVersionActuel.init(RemueMeninge.remueMeningeHorsLigne.versionActuel);
        entreeVersionSuivante.init(RemueMeninge.remueMeningeHorsLigne.prochaineVersion);

        if (idAnimationAajouter != -1)
        {
            RemueMeninge.remueMeningeHorsLigne.listIdAnimation.Add(idAnimationAajouter);
            idAnimationAajouter = -1;
        }

        // Duplicates are removed in place: the first occurrence is shown and recorded, later ones
        // are deleted, and i steps back so the shifted element is not skipped. For ids [3, 7, 3],
        // the 3 at index 2 is removed, leaving [3, 7]. An id not found in the cache is neither
        // shown nor recorded, so that id and any repeat of it stay in the list.
        List<int> listIdAnimationDejaAfficher = new List<int>();
        for (int i = 0; i < RemueMeninge.remueMeningeHorsLigne.listIdAnimation.Count; i++)
        {
            if (!listIdAnimationDejaAfficher.Contains(RemueMeninge.remueMeningeHorsLigne.listIdAnimation[i]))
            {
                AnimationAutomate localAnimationAProduire = AnimationAutomate.recupAnimationAutomatePrecharge(RemueMeninge.remueMeningeHorsLigne.listIdAnimation[i]);
                if (localAnimationAProduire != null)
                {
                    afficherAnimation(localAnimationAProduire);
                    listIdAnimationDejaAfficher.Add(RemueMeninge.remueMeningeHorsLigne.listIdAnimation[i]);
                }
            }
            else
            {
                RemueMeninge.remueMeningeHorsLigne.listIdAnimation.RemoveAt(i);
                i--;
            }
        }

        // This runs after Start has added the options, so the index refers to the rebuilt list.
        choixEtatModeration.value = RemueMeninge.remueMeningeHorsLigne.etat_moderation;
        popupChargement.ClosePanel();
    }

    void afficherAnimation(AnimationAutomate inAnimation)
    {
        // Each clone is activated, because the template was hidden. The display gets this editor
        // as its second init argument.
        GameObject localAfficheurAnimation = Instantiate(afficheurAnimation, supportAfficheurAnimation.transform);
        localAfficheurAnimation.SetActive(true);

        listAfficheurAnimation.Add(localAfficheurAnimation.GetComponent<RMM_AfficheurAnimation>());
        listAfficheurAnimation[listAfficheurAnimation.Count - 1].init(inAnimation, this);
    }

    public void clicValiderCreationRemueMeninge()
    {
        
        // Dropdown index 5 asks for confirmation first, and any other state saves at once; both
        // paths open the loading popup before starting the save coroutine.
        if (choixEtatModeration.value == 5)
        {
            dialog.Open("Etes-vous sûr de vouloir valider le remue méninge ? Il pourra être visible par les clients (n'oubliez de désactiver l'ancien remue méninge).",
                delegate {
                    //lancer l'enregistrement coté client
                    popupChargement.Open();
                    StartCoroutine(enregistrementDuRemueMeninge());
                },
                "Oui",
                delegate {
                    
                },
                "Annuler");
        }
        else
        {
            popupChargement.Open();
            StartCoroutine(enregistrementDuRemueMeninge());
        }
    }

    IEnumerator enregistrementDuRemueMeninge()
    {
        popupChargement.Open("Création remue méninge...");
        yield return 0;

        // For an existing record (ID > 0), the stored row is read again first, so fields not
        // edited on this screen come from the database before the editor values and the animation
        // list are laid over it.
        if (RemueMeninge.remueMeningeHorsLigne.ID > 0)
        {
            LectureListBDD lectureBddRemueMeninge = this.gameObject.AddComponent<LectureListBDD>();
            yield return 0;
            yield return StartCoroutine(lectureBddRemueMeninge.lancerLecture("remue_meninge", RemueMeninge.remueMeningeHorsLigne.ID.ToString(), false, ""));
            RemueMeninge.remueMeningeHorsLigne = JsonUtility.FromJson<RemueMeninge>(lectureBddRemueMeninge.recupTableauJson()[0]);
        }

        recuperationEntreeSaufAnimation();

        // listIdAnimation is rebuilt from the live displays. Entries that are gone, have a
        // non-positive id or repeat an id are left out. Unity's null comparison also treats
        // destroyed components as null.
        RemueMeninge.remueMeningeHorsLigne.listIdAnimation.Clear();
        for (int i = 0; i < listAfficheurAnimation.Count; i++)
        {
            if(listAfficheurAnimation[i] != null && listAfficheurAnimation[i].gameObject != null && listAfficheurAnimation[i].recupIdAnimation() > 0 && !RemueMeninge.remueMeningeHorsLigne.listIdAnimation.Contains(listAfficheurAnimation[i].recupIdAnimation()))
            {
                RemueMeninge.remueMeningeHorsLigne.listIdAnimation.Add(listAfficheurAnimation[i].recupIdAnimation());
            }
        }
        AjouterCaseBDDretourObjet localAjoutModifCaseBDD = this.gameObject.AddComponent<AjouterCaseBDDretourObjet>();
        yield return StartCoroutine(localAjoutModifCaseBDD.ecrireDansBDD("remue_meninge", RemueMeninge.remueMeningeHorsLigne.ID, JsonUtility.ToJson(RemueMeninge.remueMeningeHorsLigne), 0, true, true, 0, 0));

        // True marks a failed save, which shows the error dialog with the PHP reply.
        bool partieRetourBDDokPourModif = false;

        // ID -1 marks a new record: the PHP reply is parsed as the created record, replaces the
        // static copy and is added to RemueMeninge.listPreCharge. A parse exception counts as a
        // failure. For other IDs, only enregistrementOK decides.
        if (RemueMeninge.remueMeningeHorsLigne.ID == -1)
        {
            try
            {
                RemueMeninge.remueMeningeHorsLigne = JsonUtility.FromJson<RemueMeninge>(localAjoutModifCaseBDD.recupRetourPhp());
                FonctionDebug.Log(RemueMeninge.remueMeningeHorsLigne.versionActuel.nom);

                RemueMeninge.listPreCharge.Add(RemueMeninge.remueMeningeHorsLigne);
            }
            catch (System.Exception)
            {
                partieRetourBDDokPourModif = true;
            }

        }
        else if (!localAjoutModifCaseBDD.enregistrementOK())
        {
            partieRetourBDDokPourModif = true;
        }

        if (partieRetourBDDokPourModif)
        {
            dialog.Open("erreur dans l'enregistrement : " + localAjoutModifCaseBDD.recupRetourPhp(), delegate {
                
            });
        }
        else
        {
            dialog.Open("Enregistrement réussi !", delegate {
                SceneControllerLauncher.loadByName("RMM_choixRemueMeninge");
            });
        }
    }

    /// <summary>
    /// Copies only the two versions and the moderation index into the static record;
    /// listIdAnimation is left as it is, which is why the save rebuilds it separately.
    /// </summary>
    void recuperationEntreeSaufAnimation()
    {
        RemueMeninge.remueMeningeHorsLigne.versionActuel = entreeVersionActuel.recupVersion();
        RemueMeninge.remueMeningeHorsLigne.prochaineVersion = entreeVersionSuivante.recupVersion();
        RemueMeninge.remueMeningeHorsLigne.etat_moderation = choixEtatModeration.value;

    }

    /// <summary>
    /// Stores the editor fields before the scene changes, then leaves only animation moderation
    /// active and clears the other editing states before loading OM_ChoixAnimation.
    /// </summary>
    public void clicChoisirUneAnimation()
    {
        enCoursEditionRemueMeninge = true;
        RMM_EditionRemueMeninge.idAnimationAajouter = -1;
        recuperationEntreeSaufAnimation();

        OM_AfficheurProblemeHorsLigne.problemeEnEdition = null;
        InfoOM.moderationAnimation = true;
        InfoOM.moderationQuestion = false;
        InfoOM.moderationEtablissement = false;
        InfoOM.moderationGroupement = false;
        InfoOM.moderationTheme = false;

        DW_EditionDefi.enCoursDeditionDeDefi = false;
        OM_GestionInscription.demandeInscriptionEnTraitement = null;

        SceneControllerLauncher.loadByName("OM_ChoixAnimation");
    }

    /// <summary>
    /// Leaves without saving; the static record keeps whatever earlier calls wrote into it.
    /// </summary>
    public void clicAnnulerEdition()
    {
        SceneControllerLauncher.loadByName("RMM_choixRemueMeninge");
    }
}
