/*
 * Loads the animation catalogue and, only when it is not already cached, the establishment list.
 * It then fills the form from DefiPelradex.defiEnCours and merges in any pending picks. Each
 * animation and participant is shown by cloning a hidden template, and saving writes back the
 * resulting displayer lists rather than the lists in defiEnCours. Leaving for another scene first
 * copies the title, thumbnail message, dates and active flag into defiEnCours so that init can
 * restore them on return. Saving re-reads an already stored challenge, copies the form over it,
 * creates a dedicated table when none is named yet, then writes the record and returns to the
 * challenge list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Networking;
using System;

/// <summary>
/// Editor for the challenge held in DefiPelradex.defiEnCours, which is shared state that survives
/// scene loads. The catalogue and home-choice scenes hand their picks back through the static
/// fields below.
/// </summary>
public class DW_EditionDefi : MonoBehaviour
{
    /// <summary>
    /// Set true just before leaving for the catalogue or establishment scene, and reset to false in
    /// Start.
    /// </summary>
    public static bool enCoursDeditionDeDefi = false;
    /// <summary>
    /// Pending establishment IDs. init merges them into the participants and then clears the list;
    /// a pick that already participates is not added a second time.
    /// </summary>
    public static List<int> listEtablissementAajouter = new List<int>();
    /// <summary>
    /// -1 means no pending animation. init appends any other value to listIdAnimation and then
    /// resets it to -1.
    /// </summary>
    public static int idAnimationAajouter = -1;

    //interface
    public InputField entreeTitre;//le titre de mon jeu
    public InputField entreeMessageVignette;//message de titre sur la vignette

    //afficheur animation
    public GameObject afficheurAnimation;//affichage des objets list
    public GameObject supportAfficheurAnimation;//l'endroit ou je clone les affichages

    /// <summary>
    /// Every displayer cloned for an animation; enregistrementDuDefi rebuilds listIdAnimation from
    /// this list.
    /// </summary>
    List<DW_AfficheurAnimation> listAfficheurAnimation = new List<DW_AfficheurAnimation>();

    //afficheur etablissement
    public GameObject afficheurEtablissement;//affichage des objets list
    public GameObject supportAfficheurEtablissement;//l'endroit ou je clone les affichages

    /// <summary>
    /// Every displayer cloned for a participant; saving rebuilds listParticipant from it.
    /// </summary>
    List<DW_AfficheurEtablissement> listAfficheurEtablissement = new List<DW_AfficheurEtablissement>();

    public ChoixDate choixDateApparition;
    public ChoixDate choixDateDebut;
    public ChoixDate choixDateFin;
    public Toggle choixActif;

    public GameObject ensembleParrainage;
    public InputField choixBoutonParrainage;
    public InputField choixTitreParrainage;
    public InputField choixMessageParrainage;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    // Start is called before the first frame update
    void Start()
    {
        enCoursDeditionDeDefi = false;

        // The templates stay hidden, and only the clones made by afficherAnimation and
        // afficherEtablissement are shown.
        afficheurAnimation.SetActive(false);
        afficheurEtablissement.SetActive(false);

        // The popup stays open through init, which closes it once the form is filled.
        popupChargement.Open();

        StartCoroutine(init());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator init()
    {
        //recup des anim
        LectureBDD lireEnsembleAnimation = gameObject.AddComponent<LectureBDD>();
        // Waiting one frame before the read lets the newly added component's Start run first.
        yield return null;
        yield return StartCoroutine(lireEnsembleAnimation.lancerLecture("anim_automate", false));
        // On failure only a log line is written and the form still loads; animations absent from
        // AnimationAutomate.listPreCharge are then simply not shown.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<AnimationAutomate>("Animation", lireEnsembleAnimation.recupTableauJson(), AnimationAutomate.listPreCharge, dialog, popupChargement))
        {
            FonctionDebug.Log("erreur chargement des animations");
        }

        // Reopened after the animation step, which is handed this same popup.
        popupChargement.Open();
        //recup du defi en cours arrive par la class static
        //on recupere tous les objets
        if (Etablissement.listPreCharge.Count == 0)
        {
            // The establishment list is fetched only when the static cache is empty, so a list
            // loaded earlier in the session is reused as it is.
            LectureBDD lectureEtablissement = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(lectureEtablissement.lancerLecture("etablissement", true));
            Etablissement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lectureEtablissement.recupTableauJson());
        }

        //nom du defi
        entreeTitre.text = DefiPelradex.defiEnCours.nom;
        entreeMessageVignette.text = DefiPelradex.defiEnCours.messageVignette;
        //j'ajoute potentiellement ce que le moderateur viens de me donner depuis la page choix anim
        if (idAnimationAajouter != -1)
        {
            // The pending pick is consumed here, so coming back to this scene again does not
            // append it a second time.
            DefiPelradex.defiEnCours.listIdAnimation.Add(idAnimationAajouter);
            idAnimationAajouter = -1;
        }

        //je charge la liste des animations (eveite tous les doublons)
        List<int> localListIdAnim = new List<int>();
        for (int i = 0; i < DefiPelradex.defiEnCours.listIdAnimation.Count; i++)
        {
            if (!localListIdAnim.Contains(DefiPelradex.defiEnCours.listIdAnimation[i]))
            {
                // An ID with no matching preloaded animation stays in listIdAnimation but gets no
                // displayer, so it is dropped the next time the challenge is saved.
                AnimationAutomate animADansDefi = AnimationAutomate.recupAnimationAutomatePrecharge(DefiPelradex.defiEnCours.listIdAnimation[i]);

                if(animADansDefi != null)
                {
                    afficherAnimation(animADansDefi);
                }
            }
            else
            {
                // Stepping i back after RemoveAt keeps the element that shifted into slot i from
                // being skipped.
                DefiPelradex.defiEnCours.listIdAnimation.RemoveAt(i);
                i--;
            }
        }

        //j'ajoute potentiellement ce que le moderateur viens de me donner depuis la page choix etablissement
        if(listEtablissementAajouter.Count > 0)
        {
            for (int i = 0; i < listEtablissementAajouter.Count; i++)
            {
                if (!ParticipantDefi.etablissementParticipe(listEtablissementAajouter[i], DefiPelradex.defiEnCours))
                {
                    DefiPelradex.defiEnCours.listParticipant.Add(new ParticipantDefi(listEtablissementAajouter[i]));
                }
            }

            listEtablissementAajouter.Clear();
        }

        for (int i = 0; i < DefiPelradex.defiEnCours.listParticipant.Count; i++)
        {
            // A participant whose establishment is not in the preloaded list gets no displayer, so
            // it is left out of listParticipant on the next save.
            Etablissement participant = Etablissement.recupEtablissementPrecharge(DefiPelradex.defiEnCours.listParticipant[i].idEtablissement);

            if (participant != null)
            {
                afficherEtablissement(participant);
            }
        }

        // Dates and the active flag come from defiEnCours, which recuperationTitreDate filled
        // before any scene change.
        choixDateApparition.init(DefiPelradex.defiEnCours.dateApparition);
        choixDateDebut.init(DefiPelradex.defiEnCours.dateDebut);
        choixDateFin.init(DefiPelradex.defiEnCours.dateFin);
        choixActif.isOn = DefiPelradex.defiEnCours.actif;

        // The sponsorship panel starts hidden until clicParrainage shows it. Its three fields are
        // filled now, so saving keeps their values even if the panel is never opened.
        ensembleParrainage.SetActive(false);
        choixBoutonParrainage.text = DefiPelradex.defiEnCours.textBoutonParrainage;
        choixTitreParrainage.text = DefiPelradex.defiEnCours.titreParrainage;
        choixMessageParrainage.text = DefiPelradex.defiEnCours.messageParrainage;

        popupChargement.ClosePanel();
    }

    //afficher une animation
    void afficherAnimation(AnimationAutomate inAnimation)
    {
        // Each clone is parented under the support object and activated, because the template is
        // inactive. It is registered in listAfficheurAnimation before init receives this editor.
        GameObject instanceInteraction = Instantiate(afficheurAnimation, supportAfficheurAnimation.transform) as GameObject;
        instanceInteraction.SetActive(true);
        listAfficheurAnimation.Add(instanceInteraction.GetComponent<DW_AfficheurAnimation>());
        listAfficheurAnimation[listAfficheurAnimation.Count - 1].init(inAnimation, this);
    }

    //afficher un etablissement
    void afficherEtablissement(Etablissement inEtablissement)
    {
        GameObject instanceInteraction = Instantiate(afficheurEtablissement, supportAfficheurEtablissement.transform) as GameObject;
        instanceInteraction.SetActive(true);
        listAfficheurEtablissement.Add(instanceInteraction.GetComponent<DW_AfficheurEtablissement>());
        listAfficheurEtablissement[listAfficheurEtablissement.Count - 1].init(inEtablissement, this);
    }

    //gestion des clics
    public void clicValiderCreationDefi()
    {
        // A challenge still being edited gets a three-way choice: finalize (true), save as a draft
        // (false) or cancel. A challenge that is already finalized is saved directly with
        // finalization true, so it stays out of editing.
        if(DefiPelradex.defiEnCours.enCoursDedition)
        {
            dialog.Open("Etes-vous sûr de vouloir valider le défi ? Il pourra être visible pour les établissements que vous avez selectionnés.", () =>
            {
                popupChargement.Open();
                StartCoroutine(enregistrementDuDefi(true));
            
            }, "Oui", () =>
            {
                popupChargement.Open();
                StartCoroutine(enregistrementDuDefi(false));

            }, "Sauvegarder le projet", () =>
            {
                return;

            }, "Annuler");
        }
        else
        {
            popupChargement.Open();
            StartCoroutine(enregistrementDuDefi(true));
        }
    }
    public void clicQuitter()
    {
        dialog.Open("Etes-vous certains de vouloir quitter sans sauvegarder ?", () =>
        {
            // Unsaved form changes are discarded, although defiEnCours keeps whatever
            // recuperationTitreDate last copied into it.
            SceneControllerLauncher.loadByName("DW_ChoixDefiPelradex");

        }, "Quitter", () =>
        {
            return;

        }, "Rester");

    }

    public void clicChoisirUneAnimation()
    {
        // Pending picks from an earlier visit are cleared and the form is copied into defiEnCours.
        // init on return then rebuilds the screen from defiEnCours plus only the new pick.
        enCoursDeditionDeDefi = true;
        //clear liste etablissement et anim en attente
        listEtablissementAajouter.Clear();
        idAnimationAajouter = -1;

        //sauvegarde titre et dates dans static
        recuperationTitreDate();

        //loader page choix activite
        SceneControllerLauncher.loadByName("Ca_Catalogue");
    }

    public void clicCreerUneAnimation()
    {
        dialog.Open("Cette fonctionnalité n'est pas disponible pour le moment. Vous pouvez moderer une animation et utiliser 'Choisir une animation'", () =>
        {
            return;
        });
    }

    public void clicAjouterParticipants()
    {
        // Same preparation as clicChoisirUneAnimation before opening the establishment scene.
        enCoursDeditionDeDefi = true;
        //clear liste etablissement et anim en attente
        listEtablissementAajouter.Clear();
        idAnimationAajouter = -1;

        //sauvegarde titre et dates dans static
        recuperationTitreDate();

        //loader page choix etablissement
        SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
    }

    public void clicSauvegarderProjetDeDefi()
    {
        popupChargement.Open();
        // Saves as a draft, leaving enCoursDedition as it is.
        StartCoroutine(enregistrementDuDefi(false));
    }

    public void clicParrainage()
    {
        ensembleParrainage.SetActive(true);
    }

    IEnumerator enregistrementDuDefi(bool inFinalisation)
    {
        popupChargement.Open("Création défi lancée...");

        yield return null;

        // A positive ID means the challenge is already stored, so it is read again and fields this
        // screen does not edit come from the stored copy. This read must come before
        // recuperationTitreDate, which then writes the form over the fresh copy.
        if (DefiPelradex.defiEnCours.ID > 0)
        {
            //je refresh le defi au cas ou (eviter de supprimer certaines actions des joueurs)
            LectureListBDD lectureBddDefi = gameObject.AddComponent<LectureListBDD>();
            yield return null;
            yield return StartCoroutine(lectureBddDefi.lancerLecture("defi_pelradex", DefiPelradex.defiEnCours.ID.ToString(), false));
            DefiPelradex.defiEnCours = JsonUtility.FromJson<DefiPelradex>(lectureBddDefi.recupTableauJson()[0]);
        }

        recuperationTitreDate();

        //recupere le titre des organisteurs
        if (InfoGeneral.enModeration)
        {
            //defi pour etablissement
            DefiPelradex.defiEnCours.nomOrganisteur = Etablissement.recupEtablissementPrecharge(InfoOM.moderateurActuel.idEtablissement).raisonSocial;
            // In moderation mode, idGroupe is set to -1 and the moderator's establishment and user
            // ID are recorded. In group-admin mode, the current group and its admin establishment
            // are used instead. If neither mode holds, the organizer fields keep their refreshed
            // or previous values.
            DefiPelradex.defiEnCours.idGroupe = -1;
            DefiPelradex.defiEnCours.idEtablissement = InfoOM.moderateurActuel.idEtablissement;
            DefiPelradex.defiEnCours.idUtilisateur = InfoOM.moderateurActuel.ID;
        }
        else if (AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            //defi pour groupement
            DefiPelradex.defiEnCours.nomOrganisteur = Etablissement.recupEtablissementPrecharge(Groupement.groupementActuel.idAdmin).raisonSocial;
            DefiPelradex.defiEnCours.idGroupe = Groupement.groupementActuel.ID;
            DefiPelradex.defiEnCours.idEtablissement = Groupement.groupementActuel.idAdmin;
            DefiPelradex.defiEnCours.idUtilisateur = AG_AccueilAdminGroupement.idAdmin;
        }

        //j'ajoute les idAnimation de la liste d'affichage
        DefiPelradex.defiEnCours.listIdAnimation.Clear();
        // listIdAnimation is rebuilt from the live displayers. Destroyed ones fail Unity's null
        // check, and IDs of 0 or less or already listed are skipped.
        for (int i = 0; i < listAfficheurAnimation.Count; i++)
        {
            if(listAfficheurAnimation[i] != null && listAfficheurAnimation[i].gameObject != null)
            {
                if (listAfficheurAnimation[i].recupIdAnimation() > 0 && !DefiPelradex.defiEnCours.listIdAnimation.Contains(listAfficheurAnimation[i].recupIdAnimation()))
                {
                    DefiPelradex.defiEnCours.listIdAnimation.Add(listAfficheurAnimation[i].recupIdAnimation());
                }
            }
        }

        //idem avec les etablissements
        DefiPelradex.defiEnCours.listParticipant.Clear();
        // Participants are rebuilt the same way, and each takes its nomParticipant from the
        // displayer's name text.
        for (int i = 0; i < listAfficheurEtablissement.Count; i++)
        {
            if (listAfficheurEtablissement[i] != null && listAfficheurEtablissement[i].gameObject != null)
            {
                int localIdEtablissement = listAfficheurEtablissement[i].recupIdEtablissement();
                if (localIdEtablissement > 0 && !ParticipantDefi.etablissementParticipe(localIdEtablissement, DefiPelradex.defiEnCours))
                {
                    DefiPelradex.defiEnCours.listParticipant.Add(new ParticipantDefi(localIdEtablissement));
                    DefiPelradex.defiEnCours.listParticipant[DefiPelradex.defiEnCours.listParticipant.Count-1].nomParticipant = listAfficheurEtablissement[i].nomEtablissement.text;
                }
            }
        }

        if (inFinalisation)
        {
            // Finalizing only ever clears enCoursDedition; a draft save never sets it back to
            // true.
            DefiPelradex.defiEnCours.enCoursDedition = false;
        }

        // Sponsorship texts are copied here rather than in recuperationTitreDate, so only a save
        // stores them.
        DefiPelradex.defiEnCours.textBoutonParrainage = choixBoutonParrainage.text;
        DefiPelradex.defiEnCours.titreParrainage = choixTitreParrainage.text;
        DefiPelradex.defiEnCours.messageParrainage = choixMessageParrainage.text;

        //je lance la creation de la table sur la BDD
        if (DefiPelradex.defiEnCours.nomTableBDD == "")
        {
            // An empty nomTableBDD means no table exists yet for this challenge.
            popupChargement.Open("Création table BDD...");
            yield return null;
            //le nom de la BDD correspond au titre du defi, majuscule, sans accent, sans _ et avec la date
            string localNomDeLaBDD = fonctionGeneral.majusculeSansAccents(DefiPelradex.defiEnCours.nom).Replace(" ", "").Replace(",", "").Replace(".", "");

            //j'enleve les caracteres pas possible dans nom de table
            for (int i = 0; i < localNomDeLaBDD.Length; i++)
            {
                // Replace removes every occurrence of a rejected character at once, and i--
                // rechecks whatever moved into position i. For example, if x is rejected, "AxBx"
                // becomes "AB" on the first hit.
                if (!AffichageLettreQuestionOuverte.lettrePossible.Contains(localNomDeLaBDD[i].ToString()))
                {
                    //la lettre n'est pas reconnu
                    localNomDeLaBDD = localNomDeLaBDD.Replace(localNomDeLaBDD[i].ToString(), "");
                    i--;
                }
            }

            //ajout date
            localNomDeLaBDD = localNomDeLaBDD + DateTime.UtcNow.Year.ToString() + DateTime.UtcNow.Month.ToString() + DateTime.UtcNow.Day.ToString() + DateTime.UtcNow.Hour.ToString() + DateTime.UtcNow.Minute.ToString() + DateTime.UtcNow.Second.ToString() + DateTime.UtcNow.Millisecond.ToString();

            // UTC year, month, day, hour, minute, second and millisecond are appended without
            // padding, so month 3 adds "3" and millisecond 7 adds "7".
            FonctionDebug.Log("creation de la BDD" + localNomDeLaBDD);
            //je lance dupliquage de ma table
            AjouterTableBDD ajoutTableBdd = gameObject.AddComponent<AjouterTableBDD>();
            yield return null;
            // The new table is created as a duplicate of list_utilisations_recentes under the
            // computed name.
            yield return StartCoroutine(ajoutTableBdd.dupliquerDansBDD(localNomDeLaBDD, "list_utilisations_recentes"));

            // The name is kept only on the exact reply "Ajout reussi". Any other reply leaves
            // nomTableBDD empty, which sends control to the storage error dialog below.
            if (ajoutTableBdd.recupRetourPhp() == "Ajout reussi")
            {
                //ajout reussi
                DefiPelradex.defiEnCours.nomTableBDD = localNomDeLaBDD;
            }
        }

        //on ajoute le defi a la BDD
        if (DefiPelradex.defiEnCours.nomTableBDD != "")
        {
            AjouterCaseBDD ajoutCaseBdd = gameObject.AddComponent<AjouterCaseBDD>();
            yield return null;
            // The whole challenge is written as JSON under DefiPelradex.defiEnCours.ID, together
            // with its group, active, editing, establishment and user values.
            yield return StartCoroutine(ajoutCaseBdd.ecrireDansBDD("defi_pelradex", DefiPelradex.defiEnCours.ID, JsonUtility.ToJson(DefiPelradex.defiEnCours), DefiPelradex.defiEnCours.idGroupe, DefiPelradex.defiEnCours.actif, DefiPelradex.defiEnCours.enCoursDedition, DefiPelradex.defiEnCours.idEtablissement, DefiPelradex.defiEnCours.idUtilisateur));

            // Either reply counts as success and returns to the challenge list. On any other
            // reply, "Réessayer" reruns this whole coroutine, refresh included, with the same
            // finalization flag.
            if (ajoutCaseBdd.recupRetourPhp() == "Ajout reussi" || ajoutCaseBdd.recupRetourPhp() == "MAJ reussi!")
            {
                SceneControllerLauncher.loadByName("DW_ChoixDefiPelradex");
            }
            else
            {
                popupChargement.ClosePanel();
                dialog.Open("Echec de l'enregistrement du défi...", () =>
                {
                    StartCoroutine(enregistrementDuDefi(inFinalisation));

                }, "Réessayer", () =>
                {
                    return;

                }, "Abandonner");
            }
        }
        else
        {
            // The loading popup closes only once this dialog is acknowledged.
            dialog.Open("Impossible de créer l'espace de stockage pour ce défi. Vous pouvez réessayer d'enregistrer. Si le problème persiste, veuillez contacter l'équipe Pelradex.", () =>
            {
                popupChargement.ClosePanel();

            });
        }
    }

    void recuperationTitreDate()
    {
        // Copies only the title, thumbnail message, the three dates and the active flag;
        // animations, participants and sponsorship texts are left untouched.
        DefiPelradex.defiEnCours.nom = entreeTitre.text;
        DefiPelradex.defiEnCours.messageVignette = entreeMessageVignette.text;
        DefiPelradex.defiEnCours.dateApparition = choixDateApparition.recupDate();
        DefiPelradex.defiEnCours.dateDebut = choixDateDebut.recupDate();
        DefiPelradex.defiEnCours.dateFin = choixDateFin.recupDate();
        DefiPelradex.defiEnCours.actif = choixActif.isOn;
    }

    
}
