/*
 * Fills text fields with one user's contact details, creation date and establishment name, and
 * turns on at most one of two flag objects according to that user's place in the establishment.
 * `init` must run before `clicModererUtilisateur`, because the click handler reads the user and
 * establishment that `init` stored and publishes them as the current ones before loading the
 * personal space scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurChoixUtilisateur : MonoBehaviour
{
    public Text afficheurPseudo;
    public Text afficherPrenom;
    public Text afficheurNom;
    public Text afficheurMail;
    public Text afficheurDateCreation;
    public Text afficheurEtablissement;
    public GameObject flagAdmin;
    public GameObject flagPayant;

    Utilisateur localUtilisateur;
    Etablissement localEtablissement;
    DialogueModaleLauncher dialog;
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
    public void init(Utilisateur inUtilisateur, DialogueModaleLauncher inDialog)
    {
        dialog = inDialog;
        localUtilisateur = inUtilisateur;
        // The establishment is looked up in the preloaded list by the user's `idEtablissement` and
        // may be null, in which case the name field is blanked and both flags are turned off.
        localEtablissement = Etablissement.recupEtablissementPrecharge(inUtilisateur.idEtablissement);
        afficheurPseudo.text = localUtilisateur.contact.pseudo;
        afficherPrenom.text = localUtilisateur.contact.prenom;
        afficheurNom.text = localUtilisateur.contact.nom;
        afficheurMail.text = localUtilisateur.contact.email;

        afficheurDateCreation.text = localUtilisateur.dateCreation;
        if (localEtablissement != null)
        {
            afficheurEtablissement.text = localEtablissement.raisonSocial;
        }
        else
        {
            afficheurEtablissement.text = "";
        }

        // Admin wins over membership: a user who is both `idAdmin` and in `listIdUtilisateur` gets
        // only `flagAdmin`. Both flagged cases also need `niveauUtilisateur()` above zero,
        // otherwise neither flag shows.
        if (localEtablissement != null && localEtablissement.niveauUtilisateur() > 0 && localEtablissement.idAdmin == localUtilisateur.ID)
        {
            flagAdmin.SetActive(true);
            flagPayant.SetActive(false);
        }
        else if (localEtablissement != null && localEtablissement.niveauUtilisateur() > 0 && localEtablissement.listIdUtilisateur.Contains(localUtilisateur.ID))
        {
            flagAdmin.SetActive(false);
            flagPayant.SetActive(true);
        }
        else
        {
            flagAdmin.SetActive(false);
            flagPayant.SetActive(false);
        }

    }
    public void clicModererUtilisateur()
    {
        Utilisateur.utilisateurActuel = localUtilisateur;
        Etablissement.etablissementActuel = localEtablissement;
        SceneControllerLauncher.loadByName("Mc_espacepersonnel");
    }

}
