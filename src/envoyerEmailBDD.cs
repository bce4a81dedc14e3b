/*
 * Sends email requests to server-side scripts. Each coroutine packs its arguments into a WWWForm,
 * posts it to InfoGeneral.adresseServer plus a relative script path, waits for the reply and logs
 * the response text. The methods must be started with StartCoroutine on an active MonoBehaviour,
 * because the code after yield return, including the log, runs only when Unity resumes the
 * coroutine once the request is done. No method returns the reply or checks it, so the log is the
 * only trace of the outcome.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;


public class envoyerEmailBDD : MonoBehaviour
{

    /// <summary>
    /// Static, so one value is shared by every instance and can be read without a reference to the
    /// component.
    /// </summary>
    public static string emailClient = "";   // email du client

    /// <summary>
    /// These paths have no leading separator and are appended directly to
    /// InfoGeneral.adresseServer, so that prefix must end with one for the URL to be well formed.
    /// </summary>
    private const string scriptEnvoyerEmailDemandeDocument = "ModuleDeConnexion/scriptPhp/nouveauDemandeDocumentParMailBDD.php";
    private const string scriptEnvoyerEmailReponseCommentairePelradex = "ModuleDeConnexion/scriptPhp/reponsePelradexCommentaireParMailBDD.php";
    private const string scriptEnvoyerEmailParrainagePelradex = "scriptEnvoiMail/EnvoiDemandeParrainageParMailBDD.php";
    private const string scriptEnvoyerEmailParrainageDefiPelradex = "scriptEnvoiMail/EnvoiDemandeParrainageDefiParMailBDD.php";

    // Initialisation
    void Start()
    {
    }

    // Update: appelé chaque frame
    void Update()
    {
    }

    /// <summary>
    /// Posts a document request carrying both addresses, a subject and a message.
    /// </summary>
    public IEnumerator envoyerEmailDemandeDocument(string inEmailClient, string inEmailPelradex, string inSujet, string inMessage)
    {
        // Creation du formulaire
        WWWForm form = new WWWForm();
        // The keys are the names the server script receives in the POST body, so renaming one here
        // breaks the matching read on the server.
        form.AddField("EMAIL_CLIENT", inEmailClient);
        form.AddField("EMAIL_PELRADEX", inEmailPelradex);
        // Only the subject goes through fonctionGeneral.majusculeSansAccents; every other field is
        // sent exactly as given.
        form.AddField("SUJET", fonctionGeneral.majusculeSansAccents(inSujet));
        form.AddField("MESSAGE", inMessage);

        FonctionDebug.Log("envoi email sur " + inEmailClient);

        // ajout email BDD
        WWW w = new WWW(InfoGeneral.adresseServer + scriptEnvoyerEmailDemandeDocument, form);

        // Yielding the WWW suspends the coroutine until the request finishes, whether it succeeded
        // or failed.
        yield return w;

        // The reply is only logged, and the caller gets nothing back that tells whether the mail
        // was queued.
        FonctionDebug.Log(w.text);

    }

    // fonction qui permet d'envoyer un email client sur l'emplacement réponse commentaire (utilisé quand on poste un commentaire dans la section "postez ici votre avis sur les animations" par exemple)
    public IEnumerator envoyerEmailReponseCommentairePelradex(
        string inNomAnimation,
        string inDateCommentaire,
        string inEmailClient,
        string inNoteClient,
        string inCommentaireClient,
        string inEmailPelradex,
        string inReponsePelradex
        )
    {
        // Creation du formulaire
        WWWForm form = new WWWForm();
        // Every value, including the note and the date, is a string here, so any number or date
        // formatting must be done by the caller before this call.
        form.AddField("NOM_ANIMATION", inNomAnimation);
        form.AddField("DATE_COMMENTAIRE", inDateCommentaire);
        form.AddField("EMAIL_CLIENT", inEmailClient);
        form.AddField("NOTE_CLIENT", inNoteClient);
        form.AddField("COMMENTAIRE_CLIENT", inCommentaireClient);
        form.AddField("EMAIL_PELRADEX", inEmailPelradex);
        form.AddField("REPONSE_PELRADEX", inReponsePelradex);

        FonctionDebug.Log("envoi email sur " + inEmailClient);

        // ajout email BDD
        WWW w = new WWW(InfoGeneral.adresseServer + scriptEnvoyerEmailReponseCommentairePelradex, form);

        yield return w;

        FonctionDebug.Log(w.text);

    }

    // fonction qui permet d'envoyer un email de demande de parrainage classique au filleul
    public IEnumerator envoyerEmailParrainageClassique(
        string inNomPrenomFilleul,
        string inEmailFilleul,
        string inEmailParrain,
        string inCodeParrainage,
        string inNomParrain,
        string inEtablissementFilleul,
        string inVilleEtablissementFilleul,
        string inEtablissementParrain
        )
    {
        // Creation du formulaire
        WWWForm form = new WWWForm();
        // Fields are matched by key, so adding the parrain establishment before the filleul fields
        // does not change what the script reads.
        form.AddField("NOM_PRENOM_FILLEUL", inNomPrenomFilleul);
        form.AddField("EMAIL_FILLEUL", inEmailFilleul);
        form.AddField("EMAIL_PARRAIN", inEmailParrain);
        form.AddField("CODE_PARRAINAGE", inCodeParrainage);
        form.AddField("NOM_PARRAIN", inNomParrain);
        form.AddField("ETABLISSEMENT_PARRAIN", inEtablissementParrain);
        form.AddField("ETABLISSEMENT_FILLEUL", inEtablissementFilleul);
        form.AddField("VILLE_ETABLISSEMENT_FILLEUL", inVilleEtablissementFilleul);

        // The log names the filleul address, which is the recipient in both sponsorship requests.
        FonctionDebug.Log("envoi email sur " + inEmailFilleul);

        // ajout email BDD
        WWW w = new WWW(InfoGeneral.adresseServer + scriptEnvoyerEmailParrainagePelradex, form);

        yield return w;

        FonctionDebug.Log(w.text);

    }

    // fonction qui permet d'envoyer un email de demande de parrainage défi au filleul
    public IEnumerator envoyerEmailParrainageDefi(
        string inNomPrenomFilleul,
        string inEmailFilleul,
        string inEmailParrain,
        string inCodeParrainage,
        string inNomParrain,
        string inEtablissementFilleul,
        string inVilleEtablissementFilleul,
        string inEtablissementParrain
        )
    {
        // Creation du formulaire
        WWWForm form = new WWWForm();
        // These are the same fields as in envoyerEmailParrainageClassique; only the target script
        // differs, so any difference between a défi and a classic request is decided on the
        // server.
        form.AddField("NOM_PRENOM_FILLEUL", inNomPrenomFilleul);
        form.AddField("EMAIL_FILLEUL", inEmailFilleul);
        form.AddField("EMAIL_PARRAIN", inEmailParrain);
        form.AddField("CODE_PARRAINAGE", inCodeParrainage);
        form.AddField("NOM_PARRAIN", inNomParrain);
        form.AddField("ETABLISSEMENT_PARRAIN", inEtablissementParrain);
        form.AddField("ETABLISSEMENT_FILLEUL", inEtablissementFilleul);
        form.AddField("VILLE_ETABLISSEMENT_FILLEUL", inVilleEtablissementFilleul);

        FonctionDebug.Log("envoi email sur " + inEmailFilleul);

        // ajout email BDD
        WWW w = new WWW(InfoGeneral.adresseServer + scriptEnvoyerEmailParrainageDefiPelradex, form);

        yield return w;

        FonctionDebug.Log(w.text);

    }


    // fonction qui permet d'envoyer un email client standard
    public IEnumerator envoyerEmailStandard(
        string inEmailDestinataire,
        string inListeEmailCopie,
        string inEmailPelradex,
        string inSujetEmail,
        string inCorpEmail
        )
    {
        // Creation du formulaire
        WWWForm form = new WWWForm();
        form.AddField("EMAIL_DESTINATAIRE", inEmailDestinataire);
        // The copy list is sent as one string, and any splitting into several addresses is left to
        // the receiving script.
        form.AddField("LISTE_EMAIL_COPIE", inListeEmailCopie);
        form.AddField("EMAIL_PELRADEX", inEmailPelradex);
        form.AddField("SUJET_EMAIL", inSujetEmail);
        form.AddField("CORP_EMAIL", inCorpEmail);

        // Only the main recipient is logged; the copy list does not appear in the log.
        FonctionDebug.Log("envoi email sur " + inEmailDestinataire);

        // ajout email BDD
        WWW w = new WWW(InfoGeneral.adresseServer + scriptEnvoyerEmailParrainagePelradex, form);

        yield return w;

        FonctionDebug.Log(w.text);

    }

}
