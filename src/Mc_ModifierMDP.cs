using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;//Pour To call UI element
using UnityEngine.SceneManagement; //Pour pouvoir utiliser les scenes suivantes .sceneCount //  .GetSceneByBuildIndex(i)

using UnityEngine.EventSystems; //Pour pouvoir utilisé la touche tab (pour passé d'une texbox à l'autre)

/// <summary>
/// Password change screen: checks the new password and its confirmation, sends it to the server and
/// shows the result.
/// </summary>
public class Mc_ModifierMDP : MonoBehaviour
{

    private Mc_ModifierMdpUtilisateurBDD modifierMdpUtilisateur;

    private EventSystem system; //Pour passé d'une saisies à l'autre


    public InputField txtNouveauMdp;
    public InputField txtConfNouveauMdp;
    public Text labErrNouveauMdp;
    public Text labConfNouveauMdp;
    public Text labAutresErreur;
    public Text labMdpchange;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;




    private bool deuxMDPTeste;

    // Start is called before the first frame update
    void Start()
    {
        // Added at runtime, so the scene needs no instance of it.
        modifierMdpUtilisateur = gameObject.AddComponent<Mc_ModifierMdpUtilisateurBDD>();
        system = EventSystem.current;


        reinitialisation();

    }

    // Update is called once per frame
    void Update()
    {
        tabulation();//Avec la touche tab on peut passé d'un input value à un autre
    }



    public void btnModifMdp_Click()
    {

        string ctrlNouveauMdp = InfoMC.CONTROLE_SAISIE.ctrl_Saisie_mdp(txtNouveauMdp.text);
        string ctrlConfNouveauMdp = InfoMC.CONTROLE_SAISIE.ctrl_Saisie_confmdp(txtConfNouveauMdp.text, txtNouveauMdp.text);

        labErrNouveauMdp.text = ctrlNouveauMdp;
        labConfNouveauMdp.text = ctrlConfNouveauMdp;// On place l'erreur dans le label approprié:


        // The request is sent only when both checks return no message.
        if (ctrlNouveauMdp == "" && ctrlConfNouveauMdp == "")//Si les deux saisies répondent au Regex
        {
            deuxMDPTeste = false;
            StartCoroutine(modifMdpUtilisateur());
        }
    }




    IEnumerator modifMdpUtilisateur()
    {
        // The popup is closed at the end whatever the answer, so every branch below must reach
        // ClosePanel.
        popupChargement.Open("Modification du mot de passe en cours...");


        // Clears the messages of a previous attempt before sending.
        reinitialisation();
        //                              email login                  mdp actuelle connu                                                                          nouveau Mdp
        Mc_ObjetLogin myReceptLogin = new Mc_ObjetLogin(Utilisateur.utilisateurActuel.contact.email, Utilisateur.utilisateurActuel.contact.motDePasse, Cryptage.hashMDP(txtNouveauMdp.text));

        // Only the new password is hashed here; the e-mail and the current password are taken as
        // stored on the current user.
        yield return modifierMdpUtilisateur.envoyerNouveauMdpUtilisateur(myReceptLogin, "utilisateur");   //transmet les données du formulaire au serveur


        // Null means no answer came back. Success is recognised by its exact text, which is also
        // the text shown to the user.
        if (InfoMC.retourServer == null)
        {
            labAutresErreur.text = "Aucune suite à votre demande.";
        }
        else if (InfoMC.retourServer == "Modification effectuée avec succès.")
        {
            labMdpchange.text = InfoMC.retourServer;
            dialog.Open(InfoMC.retourServer, () =>
            {
                SceneControllerLauncher.loadByName("Mc_Login");
            });
        }
        else
        {
            labAutresErreur.text = "Nous avons rencontré un problème lors du traitement de votre demande. Toute nos excuses.";
        }
        popupChargement.ClosePanel();
    }


    // Permet de passé d'un input field à l'autre avec la touche tabulation (le comportement des input fild est défini ici alors que les boutons on déjà leur comportement via l'inspecteur - PB: Avec les boutons la touche taubulation inspecte les boutons par ordre dans lequel ils ont été créé dans inspector),Car si 1e prénom et le nom en pasobligatoire ils ('est à dire présalablement placé à '') et on appuit sur la touche taubulation on reste là ou bien casser en rajoutent dans la condition if: 
    public void tabulation()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            GameObject selection = system.currentSelectedGameObject;
            Selectable courant = selection != null ? selection.GetComponent<Selectable>() : null;
            Selectable next = courant != null ? courant.FindSelectableOnDown() : null;
            if (next != null)
            {
                InputField inputfield = next.GetComponent<InputField>();
                if (inputfield != null)
                {
                    inputfield.OnPointerClick(new PointerEventData(system)); //if it's an input field, also set the text caret
                }
                system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
            }
            else
            {
                txtNouveauMdp.ActivateInputField();
            }
        }
    }


    public void clicRetour()
    {
        // A user who must change the password goes back to login; otherwise back to the personal
        // space.
        if (Utilisateur.utilisateurActuel.motsDePasseAmodifier)
        {
            SceneControllerLauncher.loadByName("Mc_Login");
        }
        else
        {
            SceneControllerLauncher.loadByName("Mc_espacepersonnel");
        }
    }

    /// <summary>
    /// Empties every message label; called at start and before each request.
    /// </summary>
    public void reinitialisation()
    {
        labErrNouveauMdp.text = "";
        labConfNouveauMdp.text = "";
        labAutresErreur.text = "";
        labMdpchange.text = "";
    }
}
