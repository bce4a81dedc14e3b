/*
 * Saves a QuestionEnLigne to the questions table through a PHP script and keeps the id the server
 * returns. ecrireQuestionEnCreationDansBDD first reshapes the question from shared static state:
 * moderation mode, a group-admin session, the selected group, and whether the edited question came
 * from a moderated public base. It may turn the question into a new copy by setting its ID to -1
 * and removing the old id from the sequence being edited, then recomputes its group and moderation
 * fields. It passes the result to ecrireQuestionDansBDD, which posts the question as JSON plus
 * separate columns. envoiObjetBDD then writes the returned id into both idRetourne and the
 * question object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class AjoutModifQuestionBDD : MonoBehaviour
{   
    /// <summary>
    /// Id returned by the last save, set to -1 at each call until a reply parses as an integer.
    /// </summary>
    public int                  idRetourne          = -1;
    /// <summary>
    /// Question being saved, kept in a field so envoiObjetBDD can write the new id back into the
    /// same object the caller passed in.
    /// </summary>
    private QuestionEnLigne     localQuestion;

    // Start is called before the first frame update
    void Start(){
        reinit();
    }

    // Update is called once per frame
    void Update(){
        
    }

    public void reinit()
    {
    }

    /// <summary>
    /// Overload that saves the shared question under creation held in InfoPCA.
    /// </summary>
    public IEnumerator ecrireQuestionEnCreationDansBDD()
    {
        yield return StartCoroutine(ecrireQuestionEnCreationDansBDD(InfoPCA.questionEnCreation));
    }

    public IEnumerator ecrireQuestionEnCreationDansBDD(QuestionEnLigne inQuestion)
    {
        localQuestion               = inQuestion;
        idRetourne                  = -1;
        // An ordinary user editing a question taken from moderated public content gets a private
        // copy instead of changing the original: the old id leaves the current sequence's list,
        // and ID is set to -1 until the server's reply replaces it.
        if(!InfoGeneral.enModeration && !AG_AccueilAdminGroupement.adminGroupementEnCours && PCA_CreationQuestion.questionBasePublicModeree){
            FonctionDebug.Log("creation nouvelle question prive");
            InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Remove(localQuestion.ID);
            localQuestion.ID            = -1;
            localQuestion.a_ete_moderee = false;
            localQuestion.est_publique  = false;
        }else if(AG_AccueilAdminGroupement.adminGroupementEnCours && PCA_CreationQuestion.questionBasePublicModeree && localQuestion.ID_groupement != Groupement.groupementActuel.ID
            || OM_ChoixAnimation.idGroupementSelectionne != -1 && PCA_CreationQuestion.questionBasePublicModeree && localQuestion.ID_groupement != OM_ChoixAnimation.idGroupementSelectionne){
            // Reached when a group admin, or anyone with a group selected in OM_ChoixAnimation,
            // saves a moderated public question belonging to another group; && binds tighter than
            // ||, so each side of the condition is checked on its own. The copy is owned by the
            // admin and marked moderated, public and active, with pourEhpad and
            // pourResidenceService set true.
            FonctionDebug.Log("creation nouvelle question admin (" + localQuestion.ID_groupement + ")");
            InfoPCA.animationEnCoursDeCreation.listSequences[InfoPCA.pointerSequenceEnEdition].listQuestions.Remove(localQuestion.ID);
            localQuestion.ID            = -1;
            localQuestion.ID_editeur    = AG_AccueilAdminGroupement.idAdmin;
            localQuestion.ID_moderateur = AG_AccueilAdminGroupement.idAdmin;
            localQuestion.a_ete_moderee = true;
            localQuestion.est_publique  = true;
            localQuestion.est_active  = true;
            localQuestion.pourEhpad = true;
            localQuestion.pourResidenceService = true;
        }else{
            // In every other case the question keeps its ID, so the save updates the existing row.
            FonctionDebug.Log("modif de la question / pas de double cree : " + AG_AccueilAdminGroupement.adminGroupementEnCours + " / " + PCA_CreationQuestion.questionBasePublicModeree + " / " + localQuestion.ID_groupement);
        }
        //redefinition de l'objet si mode moderation ou compte admin groupement
        if(AG_AccueilAdminGroupement.adminGroupementEnCours && Groupement.groupementActuel != null && Groupement.groupementActuel.exclusiviteContenus){
            localQuestion.ID_groupement = Groupement.groupementActuel.ID;
        }else if(InfoGeneral.enModeration && OM_ChoixAnimation.idGroupementSelectionne != -1){
            localQuestion.ID_groupement = OM_ChoixAnimation.idGroupementSelectionne;
        }else{
            localQuestion.ID_groupement = -1;
        }
        // These fields depend only on who is saving and override what the branches above set: a
        // moderator or group admin marks the question moderated under their own id, and anyone
        // else leaves it unmoderated with moderator -1.
        if(InfoGeneral.enModeration){
            localQuestion.ID_moderateur = InfoOM.moderateurActuel.ID;
            localQuestion.a_ete_moderee = true;
        }else if(AG_AccueilAdminGroupement.adminGroupementEnCours){
            localQuestion.ID_moderateur = AG_AccueilAdminGroupement.idAdmin;
            localQuestion.a_ete_moderee = true;
        }else{
            localQuestion.ID_moderateur = -1;
            localQuestion.a_ete_moderee = false;
        }
        FonctionDebug.Log("id groupement : " + localQuestion.ID_groupement);
        // Yielding the IEnumerator directly makes Unity run it as a nested coroutine and wait for
        // it to finish before this one ends.
        yield return ecrireQuestionDansBDD(localQuestion);
    }

    /// <summary>
    /// The whole object goes as JSON in UnityObject, and some fields are also sent as separate form
    /// values; booleans are sent as 0 or 1.
    /// </summary>
    public IEnumerator ecrireQuestionDansBDD(QuestionEnLigne inQuestion)
    {
        localQuestion               = inQuestion;
        idRetourne                  = -1;
        WWWForm form = new WWWForm();
        form.AddField("ID", localQuestion.ID.ToString());	
        form.AddField("UnityObject", JsonUtility.ToJson(localQuestion));	
        form.AddField("Jour", localQuestion.date.jour);
        form.AddField("Mois", localQuestion.date.mois);
        form.AddField("Annee", localQuestion.date.annee);
        // Only the type of the first element of each content list is sent, and an empty list sends
        // "0".
        if(localQuestion.question.Count > 0) form.AddField("TypeQuestion", localQuestion.question[0].type);
        else form.AddField("TypeQuestion", "0");
        if(localQuestion.reponses.Count > 0) form.AddField("TypeReponses", localQuestion.reponses[0].type);
        else form.AddField("TypeReponses", "0");
        if(localQuestion.astuce.Count > 0) form.AddField("TypeAstuce", localQuestion.astuce[0].type);
        else form.AddField("TypeAstuce", "0");
        if(localQuestion.indices.Count > 0) form.AddField("TypeIndices", localQuestion.indices[0].type);
        else form.AddField("TypeIndices", "0");
        form.AddField("Difficulte", localQuestion.niveau_de_difficulte);
        form.AddField("nomServeur", InfoGeneral.nomServerDb);
		form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
		form.AddField("motDePasse", InfoGeneral.mdpBdd);
		form.AddField("nomBdd", InfoGeneral.nomBdd);
		form.AddField("nomTable", "questions");
        
        form.AddField("Actif", System.Convert.ToInt32(localQuestion.est_active) );
        form.AddField("Public", System.Convert.ToInt32(localQuestion.est_publique) );
        form.AddField("Temps", localQuestion.temps.ToString());	
        form.AddField("Version", localQuestion.version.ToString());
        form.AddField("ID_USER", localQuestion.ID_editeur.ToString());
        form.AddField("estModeree", System.Convert.ToInt32(localQuestion.a_ete_moderee) );
        form.AddField("id_moderateur", localQuestion.ID_moderateur.ToString());
        form.AddField("ID_GROUPEMENT", localQuestion.ID_groupement.ToString());
        form.AddField("nbUtilisation", localQuestion.nbUtilisation.ToString());

        using (UnityWebRequest www = UnityWebRequest.Post(InfoGeneral.adresseServer + "scriptEditeurContenu/envoieQuestionGroupementBDD.php", form))
        {
            yield return www.SendWebRequest();
            yield return StartCoroutine(envoiObjetBDD(www));
        }
    }

    private IEnumerator envoiObjetBDD(UnityWebRequest w)
    {
        yield return w;
        if (w.result != UnityWebRequest.Result.Success){ FonctionDebug.Log("ERREUR PHP: " + w.error); }
        else if (w.downloadHandler.text == null){ FonctionDebug.Log("ERREUR PHP: pas de retour"); }
        else
        {
            try
            {
                // The reply is parsed twice; if it is not an integer the first Parse throws, so
                // the question's ID stays unchanged and idRetourne is -1.
                idRetourne = int.Parse(w.downloadHandler.text);
                localQuestion.ID = int.Parse(w.downloadHandler.text);
            }catch (System.Exception ex){
                idRetourne = -1;
                FonctionDebug.Log("ERREUR PHP: recup id objet pas entier : " + ex.ToString());
            }
        }
    }
}
