using System.Collections;
using UnityEngine;

public class OuvirOuEnvoyerLien : MonoBehaviour
{
    DialogueModaleLauncher dialog;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// An empty inMail opens inLien in the browser. Otherwise the document is requested by email
    /// and inLien is sent as the message body.
    /// </summary>
    public void init(string inLien, DialogueModaleLauncher inDialog, string inMail = "", string inSujet = "")
    {
        dialog = inDialog;
        // si pas d email on ouvre le navigateur
        if (inMail =="")
        {
            FonctionDebug.Log("ouverture lien");
            StartCoroutine(ouvrirLienNavigateur(inLien));
        }
        // si email on ouvre un email pret a etre envoyer avec les parametres inseré ex USER
        else
        {
            FonctionDebug.Log("Envoi email");
            StartCoroutine(envoyerEmail(inMail, "document@editeur.example", inSujet,inLien));
            
        }
    }

    /// <summary>
    /// Each yield leaves a frame for the dialog to draw before OpenURL, which can move the app to
    /// the background.
    /// </summary>
    IEnumerator ouvrirLienNavigateur(string inLien)
    {

        yield return null;
        dialog.Open("Ouverture du document en cours...", delegate () { return; });
        yield return null;
        // ouverture du lien
        Application.OpenURL(inLien);
        yield return null;
        dialog.OpenMessageOuvertureNavigateur();
    }

    /// <summary>
    /// The confirmation dialog is shown only after the send coroutine finishes. The added
    /// envoyerEmailBDD component stays on this GameObject, so each request adds one more.
    /// </summary>
    IEnumerator envoyerEmail(string inEmailClient, string inEmailPelradex, string inSujet, string inMessage)
    {
        yield return 0;
        dialog.Open("Envoi de l'email en cours...");
        yield return 0;
        envoyerEmailBDD scriptEnvoiMail = gameObject.AddComponent<envoyerEmailBDD>();
        yield return 0;
        yield return StartCoroutine(scriptEnvoiMail.envoyerEmailDemandeDocument(inEmailClient, inEmailPelradex, inSujet, inMessage));
        dialog.Open("L'email a été envoyé sur " + inEmailClient
            + "\nCe mail peut mettre quelques minutes à arriver (il peut aussi être bloqué par le parefeu de votre résidence).",
            delegate () { return; });
    }
}
