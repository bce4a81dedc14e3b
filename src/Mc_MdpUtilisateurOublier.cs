using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;//Pour To call UI element
using UnityEngine.SceneManagement; //Pour pouvoir utiliser les scenes suivantes .sceneCount //  .GetSceneByBuildIndex(i)

//AddComponent pour instancier Mc_MdpUtilisateurOublierBDD
using UnityEngine.EventSystems; //Pour pouvoir utilisé la touche tab (pour passé d'une texbox à l'autre)

/// <summary>
/// Forgotten-password screen: checks the e-mail, asks the server for a reset and shows its answer.
/// </summary>
public class Mc_MdpUtilisateurOublier : MonoBehaviour
{

    private Mc_MdpUtilisateurOublierBDD reititMdpUtilisatOublier;//Voir dans le start
    private EventSystem system; //Pour passé d'une saisies à l'autre

    public InputField txtEmailRecup;
    public Text labEmailErr;
    public Text labAutresErreur;

    public DialogueModaleLauncher dialog;



    // Start is called before the first frame update
    void Start()
    {
        // Added at runtime, so the scene needs no instance of it.
        reititMdpUtilisatOublier = gameObject.AddComponent<Mc_MdpUtilisateurOublierBDD>();
        system = EventSystem.current;

        labEmailErr.text = "";
        labAutresErreur.text = "";
        // Prefilled with the current user's e-mail, which the user can still edit before sending.
        txtEmailRecup.text = InfoEU.espaceUtilisateur.utilisateurActuel.contact.email;
    }

    // Update is called once per frame
    void Update()
    {
        tabulation(); //Avec la touche tab on peut passé d'un input value à un autre
    }

    public void btnReinitMdp_Click()
    {
        string ctrlEmail = InfoMC.CONTROLE_SAISIE.ctrl_Saisie_email(txtEmailRecup.text);
        labEmailErr.text = ctrlEmail;

        // The request is sent only when the e-mail passes the check.
        if (ctrlEmail == "")//Si la saisie répond au Regex
        {
            StartCoroutine(reititMdp());
        }
    }

    IEnumerator reititMdp()
    {
        labEmailErr.text = "";
        labAutresErreur.text = "";

        Mc_ObjetLogin myReceptLogin = new Mc_ObjetLogin(txtEmailRecup.text, "", "");


        // Waiting for the nested coroutine makes sure InfoMC.retourServer holds this request's
        // answer before it is read below.
        yield return StartCoroutine(reititMdpUtilisatOublier.envoyerEmailUtilisateur(myReceptLogin, InfoGeneral.adresseServer + "ModuleDeConnexion/scriptPhp/reinitMdpUtilisateurBDD.php")); //Envoie la requete au serveur


        // Null means no answer came back. The other answers are compared as exact strings, so they
        // must match the server text word for word.
        if (InfoMC.retourServer == null)//Si on n'atteint pas le serveur
        {
            labAutresErreur.text = "Aucune suite à votre demande.";
        }
        else if (InfoMC.retourServer == "mail non trouvé")
        {
            //On place l'erreur dans le label approprié:
            labEmailErr.text = "Aucun compte n'est associé à cette adresse e-mail. Vérifie que vous avez bien saisie votre adresse mail.";

        }
        else if (InfoMC.retourServer == "mail envoyé")
        {
            dialog.Open("Un email comportant votre nouveau mot de passe vous a été envoyé. Si vous ne le recevez pas immédiatement, veuillez patienter quelques minutes et vérifier vos courriers indésirables.", () =>
             {
                 // Runs when the dialog is closed and sends the user back to the login screen.
                 SceneControllerLauncher.loadByName("Mc_Login");
             });
        }
        else
        {
            FonctionDebug.Log("Retour serveur = " + InfoMC.retourServer);
            labAutresErreur.text = "Nous avons rencontré un problème lors du traitement de votre demande. Toute nos excuses.";
        }
    }

    // Permet de passé d'un input field à l'autre avec la touche tabulation (le comportement des input fild est défini ici alors que les boutons on déjà leur comportement via l'inspecteur - PB: Avec les boutons la touche taubulation inspecte les boutons par ordre dans lequel ils ont été créé dans inspector),Car si 1e prénom et le nom en pasobligatoire ils ('est à dire présalablement placé à '') et on appuit sur la touche taubulation on reste là ou bien casser en rajoutent dans la condition if: 
    public void tabulation()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            GameObject selection = system.currentSelectedGameObject;
            Selectable courant = selection != null ? selection.GetComponent<Selectable>() : null;
            // Tab follows the downward navigation set on the selected element.
            Selectable next = courant != null ? courant.FindSelectableOnDown() : null;

            if (next != null)
            {
                InputField inputfield = next.GetComponent<InputField>();
                if (inputfield != null)
                {
                    // The simulated click also places the text caret in the field.
                    inputfield.OnPointerClick(new PointerEventData(system)); //if it's an input field, also set the text caret
                }
                system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
            }
            else
            {
                // With nothing selected or nothing below, Tab goes back to the e-mail field.
                txtEmailRecup.ActivateInputField();
            }
        }
    }

    public void clicRetour(){
        SceneControllerLauncher.loadByName("Mc_Login");
    }

}
