/*
 * Edits one communication element held in the static ElementCommunication.elementCommEnEdition.
 * init copies its fields into the form and lists its target establishments. The validate button
 * checks the required fields, asks for confirmation when the element is active, writes the form
 * back into the element and saves it as JSON to the element_communication table. Adding
 * establishments first saves the form into the static element, then leaves for the
 * OM_ChoixEtablissement scene. On return, the IDs found in the static listEtablissementAajouter
 * are merged into the targets, since both statics outlive scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Co_EditionElementCommunication : MonoBehaviour
{
    public Text afficheurId;
    public InputField entreeNom;
    public InputField description;
    public InputField entreeLienUrlExterne;
    public InputField entreeNomUrl;
    public RechercherImagePC rechercheImage;
    public GameObject afficheurEtablissementCible;
    public GameObject supportAfficheurEtablissementCible;
    /// <summary>
    /// Holds one row per displayed target. Rows deleted by the user become Unity-null and are
    /// skipped at save, so at save time the targets come from this list rather than from
    /// listIdEtablissementCible.
    /// </summary>
    List<Co_AfficheurEtablissement> listAfficheurEtablissementCible = new List<Co_AfficheurEtablissement>();
    public ChoixDate choixDateApparition;
    public ChoixDate choixDateDisparition;
    public InputField versionLogicielMin;
    public InputField versionLogicielMax;
    public Toggle choixPourEhpad;
    public Toggle choixPourResidenceService;
    public Toggle choixActif;
    public Toggle choixPlanning3mois;
    // dialog 
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    /// <summary>
    /// Static so it survives the scene change to establishment choice. It is cleared before leaving
    /// and again after merging into the targets.
    /// </summary>
    public static List<int> listEtablissementAajouter = new List<int>() ;
    /// <summary>
    /// Set true only while away picking establishments; Awake resets it on every load of this
    /// scene.
    /// </summary>
    public static bool enCoursDedition = false;


    private void Awake()
    {
        afficheurEtablissementCible.SetActive(false);
        enCoursDedition = false;

    }
    // Start is called before the first frame update
    void Start()
    {
        // The popup is closed at the end of init, including when no element is in edition.
        popupChargement.Open();
        StartCoroutine(init());
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator init() {
        // recup etablissemnt concernés:

        if (ElementCommunication.elementCommEnEdition != null) {
            afficheurId.text = ElementCommunication.elementCommEnEdition.ID.ToString();
            entreeNom.text = ElementCommunication.elementCommEnEdition.nom;
            description.text = ElementCommunication.elementCommEnEdition.description;
            entreeLienUrlExterne.text = ElementCommunication.elementCommEnEdition.urlExterne;
            entreeNomUrl.text = ElementCommunication.elementCommEnEdition.nomURL;
            rechercheImage.initialisation(ElementCommunication.elementCommEnEdition.idImage, ElementCommunication.elementCommEnEdition.lienImage, "upload/Image/Notifications/");

            choixDateApparition.init(ElementCommunication.elementCommEnEdition.dateApparation);
            choixDateDisparition.init(ElementCommunication.elementCommEnEdition.dateDisparition);
            versionLogicielMin.text = ElementCommunication.elementCommEnEdition.versionLogicielMinimumInclus.ToString();
            versionLogicielMax.text = ElementCommunication.elementCommEnEdition.versionLogicielMaximumInclus.ToString();
            choixPourEhpad.isOn = ElementCommunication.elementCommEnEdition.pourEhpad;
            choixPourResidenceService.isOn = ElementCommunication.elementCommEnEdition.pourResidenceService;
            choixActif.isOn = ElementCommunication.elementCommEnEdition.actif;
            choixPlanning3mois.isOn = ElementCommunication.elementCommEnEdition.planning3mois;
            // verif si etablissement ajouter !
            if (listEtablissementAajouter.Count > 0)
            {
                for (int i = 0; i < listEtablissementAajouter.Count; i++)
                {
                    if (!ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Contains(listEtablissementAajouter[i]))
                    {
                        ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Add(listEtablissementAajouter[i]);

                    }
                }
                listEtablissementAajouter.Clear();
            }


            for (int i = 0; i < ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Count; i++)
            {
                // An ID with no preloaded establishment gets no row, so it drops out of the
                // targets at the next save.
                Etablissement etablissement = Etablissement.recupEtablissementPrecharge(ElementCommunication.elementCommEnEdition.listIdEtablissementCible[i]);
                if (etablissement != null)
                {
                    afficherEtablissement(etablissement);
                }
            }


        }
        popupChargement.ClosePanel();
        yield break;
    }
    void afficherEtablissement(Etablissement inEtablissement) {
        GameObject newDynScoreScoreGo = Instantiate(afficheurEtablissementCible, supportAfficheurEtablissementCible.transform);
        newDynScoreScoreGo.SetActive(true);
        listAfficheurEtablissementCible.Add(newDynScoreScoreGo.GetComponent<Co_AfficheurEtablissement>()); // obligatoire pour qu'on puisse le supprimer
        listAfficheurEtablissementCible[listAfficheurEtablissementCible.Count - 1].init(inEtablissement, this);
    }

  
    public void clicValiderCreationElementCommunication() {
        // Saving starts only when every check passes. An active element first needs confirmation
        // through the dialog; Annuler does nothing and leaves the form as it is.
        if (verificationChamp()){
            // on recup l'element uniquement si tous les champs sont bons.
            if (choixActif.isOn) {
                dialog.Open("Attention ! Cette communication sera visible pour les clients ! ", delegate {
                    popupChargement.Open();
                    StartCoroutine(enregistrementElementCommunication());
                },"Valider",delegate {
                }, "Annuler");
                
            }
            else
            {
                popupChargement.Open();
                StartCoroutine(enregistrementElementCommunication());
            }
        }
    }


    public void clicAjouterParticipants() {
        enCoursDedition = true;
        // Cleared so that only IDs chosen during this trip are merged back by init.
        listEtablissementAajouter.Clear();

        recuperationElementSaufParticipant();// si une fois la scène chargée des données de l'element sont modifiée on les restorera à l'initialisation de la scène.
        SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
    }


    public void clicAnnuler()
    {
        dialog.Open("Êtes-vous sûr de vouloir annuler votre création ?", delegate {
            // Confirming leaves for the list scene without writing anything to the server.
            SceneControllerLauncher.loadByName("Co_ChoixBandeauCommunication");
        },delegate {
        }); ;
        

    }

    /// <summary>
    /// on verif le suivant : 
    /// nom, description, date d'apparition, versions logiciel
    /// </summary>
    /// <returns></returns>
    public bool verificationChamp() {
        // Checks run in order and stop at the first failure, so only one message shows at a time.
        if (entreeNom.text == "")
        {
            dialog.Open("Veuillez entrer un nom", delegate {
            });
            return false;
        }
        if (description.text == "")
        {
            dialog.Open("Veuillez entrer une description", delegate {
            });
            return false;
            
        }
        // pas besoin de verif si une image est choisie.
        // lien url : on peut laisser vide ou noturl! pas de verif
        // onverif les autres dates
        if (!DateFiltre.verifDateChoisi(choixDateApparition.recupDate()))
        {
            dialog.Open("Veuillez entrer une date", delegate {
            });
            return false;
            
        }
        // Only emptiness is tested here. The text is parsed as an integer when the form is copied
        // into the element, with -1 as the value the message offers for ignoring a bound.
        if (versionLogicielMin.text == "" || versionLogicielMax.text == "")
        {
            dialog.Open("Veuillez choisir les versions logiciels concernées (mettre -1 pour ignorer)", delegate {
            });
            return false;
        }
        return true;
    }


    IEnumerator enregistrementElementCommunication()
    {
        popupChargement.Open("Création element communication...");
        // Waits a frame so the popup change can be drawn before the copy and upload.
        yield return null;
        // recupe tout les elements sauf particiapants a ehpad et image envoyé
        recuperationElementSaufParticipant();
        // recup établissement ciblés:
        ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Clear();
        // Targets are rebuilt from the surviving rows. Deleted rows compare equal to null, IDs of
        // 0 or less are dropped, and duplicates are added once: for example, rows with IDs 4 and 4
        // plus a deleted row with ID 6 give [4].
        for (int i = 0; i < listAfficheurEtablissementCible.Count; i++)
        {
            if (listAfficheurEtablissementCible[i] != null)
            {
                int idEtbMemo = listAfficheurEtablissementCible[i].recupIdEtablissement();
                if (idEtbMemo > 0 && !ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Contains(idEtbMemo))
                {
                    ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Add(idEtbMemo);
                }
            }
        }
        // ecriture sur le serveur
        AjouterCaseBDD ajoutCaseBdd = gameObject.AddComponent<AjouterCaseBDD>();
        yield return 0;
        // The whole element is sent as JsonUtility JSON, with its ID, active flag and pourEhpad
        // flag passed alongside.
        yield return StartCoroutine(ajoutCaseBdd.ecrireDansBDD("element_communication", ElementCommunication.elementCommEnEdition.ID, JsonUtility.ToJson(ElementCommunication.elementCommEnEdition), 0, 
            ElementCommunication.elementCommEnEdition.actif,
            ElementCommunication.elementCommEnEdition.pourEhpad,
            -1, -1
        ));
        
        // attendre la fin et si erreur afficher dialog, sinon

        if (ajoutCaseBdd.recupRetourPhp() == "Ajout reussi" || ajoutCaseBdd.recupRetourPhp() == "MAJ reussi!")
        {
            // ecriture réussi.
            SceneControllerLauncher.loadByName("Co_ChoixBandeauCommunication");
        }
        else
        {
            // Any reply other than the two exact success strings counts as a failure. Réessayer
            // reruns the whole coroutine, which re-reads the form; Abandonner leaves the user on
            // the form.
            popupChargement.ClosePanel();
            dialog.Open("Echec de l'enregistrement de l'element de communication...", delegate {
                StartCoroutine(enregistrementElementCommunication());

            }, "Réessayer", delegate {
            }, "Abandonner");
        }

    }
    /// <summary>
    /// Copies every form field into the static element except the target establishments; the image
    /// is taken as rechercheImage.idDonneeImage only. It is called both before leaving for
    /// establishment choice and at save. Both version fields must hold integer text, since
    /// int.Parse throws otherwise.
    /// </summary>
    void recuperationElementSaufParticipant() {
        ElementCommunication.elementCommEnEdition.nom = entreeNom.text;
        ElementCommunication.elementCommEnEdition.description = description.text;

        ElementCommunication.elementCommEnEdition.urlExterne = entreeLienUrlExterne.text;
        ElementCommunication.elementCommEnEdition.nomURL = entreeNomUrl.text;

        ElementCommunication.elementCommEnEdition.idImage = rechercheImage.idDonneeImage;



        ElementCommunication.elementCommEnEdition.dateApparation = choixDateApparition.recupDate();
        ElementCommunication.elementCommEnEdition.dateDisparition = choixDateDisparition.recupDate();

        ElementCommunication.elementCommEnEdition.versionLogicielMinimumInclus = int.Parse(versionLogicielMin.text);
        ElementCommunication.elementCommEnEdition.versionLogicielMaximumInclus = int.Parse(versionLogicielMax.text);

        ElementCommunication.elementCommEnEdition.pourEhpad = choixPourEhpad.isOn;
        ElementCommunication.elementCommEnEdition.pourResidenceService = choixPourResidenceService.isOn;
        ElementCommunication.elementCommEnEdition.actif = choixActif.isOn;
        ElementCommunication.elementCommEnEdition.planning3mois = choixPlanning3mois.isOn;

    }
}
