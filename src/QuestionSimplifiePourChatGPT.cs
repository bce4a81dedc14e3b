/*
 * Represents a question reduced to its text and correct answer, the form exchanged with ChatGPT,
 * and converts between it and the full QuestionEnLigne. creationVraiQuestionPelradex builds a new
 * QuestionEnLigne whose layout depends on the usage type ID. Two text helpers serialize questions
 * as JSON for prompts. The reply parser does the reverse, pulling question objects out of ChatGPT
 * text, and OAI_DialogAvecChatGPT.askChatGPT relies on it for its result.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Question envoyé ou récupéré pas chatGPT
/// </summary>
[System.Serializable]
public class QuestionSimplifiePourChatGPT 
{
    public string question = "";

    public string bonneReponse = "";

    public QuestionSimplifiePourChatGPT()
    {
        question = "";
        bonneReponse = "";
    }

    public QuestionSimplifiePourChatGPT(string inQuestion, string inReponse)
    {
        question = inQuestion;
        bonneReponse = inReponse;
    }

    public QuestionSimplifiePourChatGPT(QuestionEnLigne inQuestion)
    {
        question = inQuestion.recupQuestionTexte();
        bonneReponse = inQuestion.retourneBonneReponseTexte();
    }


    /// <summary>
    /// Creates a question owned by the current user and tagged with inIdTypeUsage, then places the
    /// two texts according to that ID. For 20 the answer becomes the question block and the
    /// question text is matched against the imposed hints. For 8 the answer becomes the question
    /// block. For 23 the answer is the only response, selected, and the question text becomes a
    /// hint. Any other ID puts the question text in the question block and builds the responses
    /// below.
    /// </summary>
    public static QuestionEnLigne creationVraiQuestionPelradex(QuestionSimplifiePourChatGPT inQuestionSimplifiePourChatGPT, int inIdTypeUsage)
    {
        QuestionEnLigne vLaQuestion = new QuestionEnLigne();
        vLaQuestion.ID_editeur = Utilisateur.utilisateurActuel.ID;

        vLaQuestion.listTypeUsage.Add(inIdTypeUsage);
        // Read from TypeUsage.listPrecharge. For every ID except 8 and 23, this entry must exist,
        // because its blocks are read below without null checks.
        TypeUsage leTypeUsage = TypeUsage.recupTypeUsageAvecId(inIdTypeUsage, TypeUsage.listPrecharge);


        if (inIdTypeUsage == 20) // type usage indice
        {
            vLaQuestion.question.Add(new DataBlock(inQuestionSimplifiePourChatGPT.bonneReponse));

            if (leTypeUsage.blocIndice.textImpose && leTypeUsage.blocIndice.listTextImpose.Count > 0)
            {
                for (int i2 = 0; i2 < leTypeUsage.blocIndice.listTextImpose.Count; i2++)
                {
                    vLaQuestion.indices.Add(new DataBlock(leTypeUsage.blocIndice.listTextImpose[i2]));

                    // Both sides go through FonctionGeneral.minusculeSansAccents before comparing.
                    // Each imposed hint equal to the question text is selected, so repeated
                    // matching hints are all selected, and nothing is selected when there is no
                    // match.
                    if (FonctionGeneral.minusculeSansAccents(inQuestionSimplifiePourChatGPT.question)
            == FonctionGeneral.minusculeSansAccents(leTypeUsage.blocIndice.listTextImpose[i2]))
                    {
                        vLaQuestion.indices[vLaQuestion.indices.Count - 1].selectionne = true;
                    }
                    else
                    {
                        vLaQuestion.indices[vLaQuestion.indices.Count - 1].selectionne = false;
                    }

                }
            }


        }
        else if(inIdTypeUsage == 8) // reponse date
        {
            vLaQuestion.question.Add(new DataBlock(inQuestionSimplifiePourChatGPT.bonneReponse));
        }
        else if (inIdTypeUsage == 23) // avec lacune
        {
            vLaQuestion.reponses.Add(new DataBlock(inQuestionSimplifiePourChatGPT.bonneReponse));
            vLaQuestion.reponses[0].selectionne = true;

            vLaQuestion.indices.Add(new DataBlock(inQuestionSimplifiePourChatGPT.question));
        }

        else // type usage question image
        {

           
            vLaQuestion.question.Add(new DataBlock(inQuestionSimplifiePourChatGPT.question));

            // When the type imposes response texts, every imposed text becomes a response and
            // those matching the answer are selected. The answer itself is not added, so an answer
            // outside the imposed list leaves nothing selected.
            if(leTypeUsage.blocReponse.textImpose && leTypeUsage.blocReponse.listTextImpose.Count > 0)
            {
                for(int i2 = 0;i2 < leTypeUsage.blocReponse.listTextImpose.Count; i2++)
                {
                    vLaQuestion.reponses.Add(new DataBlock(leTypeUsage.blocReponse.listTextImpose[i2]));

                    if (FonctionGeneral.minusculeSansAccents(inQuestionSimplifiePourChatGPT.bonneReponse)
            == FonctionGeneral.minusculeSansAccents(leTypeUsage.blocReponse.listTextImpose[i2]))
                    {
                        vLaQuestion.reponses[vLaQuestion.reponses.Count - 1].selectionne = true;
                    }
                    else
                    {
                        vLaQuestion.reponses[vLaQuestion.reponses.Count - 1].selectionne = false;
                    }
                }
            }
            else
            {
                // For IDs 1, 9 and 55 the answer becomes the first response, selected, followed by
                // three empty responses: four in all.
                if (inIdTypeUsage == 1 || inIdTypeUsage == 9 || inIdTypeUsage == 55)
                {
                    vLaQuestion.reponses.Add(new DataBlock(inQuestionSimplifiePourChatGPT.bonneReponse));
                    vLaQuestion.reponses[0].selectionne = true;
                    vLaQuestion.reponses.Add(new DataBlock());
                    vLaQuestion.reponses.Add(new DataBlock());
                    vLaQuestion.reponses.Add(new DataBlock());
                }
                else if (inIdTypeUsage == 16) // date image
                {
                    // The answer must parse as a whole number to set date.annee. Text such as
                    // "vers 1950" fails TryParse and leaves the date unset; no responses are added
                    // on this path.
                    int outAnnee = 9999;
                    if (int.TryParse(inQuestionSimplifiePourChatGPT.bonneReponse, out outAnnee))
                    {
                        vLaQuestion.date = new DateFiltre();
                        vLaQuestion.date.annee = outAnnee;
                    }
                   
                }

                else
                {
                    // Any other ID gets a single selected response holding the answer.
                    vLaQuestion.reponses.Add(new DataBlock(inQuestionSimplifiePourChatGPT.bonneReponse));
                    vLaQuestion.reponses[0].selectionne = true;
                }

             

            }

           
        }


        return vLaQuestion;

    }


    /// <summary>
    /// Compares both strings exactly, case and accents included; both arguments must be non-null.
    /// </summary>
    public static bool questionEgal(QuestionSimplifiePourChatGPT inQuestion1, QuestionSimplifiePourChatGPT inQuestion2)
    {
        if(inQuestion1.question != inQuestion2.question)
        {
            return false;            
        }

        if (inQuestion1.bonneReponse != inQuestion2.bonneReponse)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Joins each question's JsonUtility JSON, each followed by a space; an empty list gives an
    /// empty string. Example: one question Q with answer R gives
    /// {"question":"Q","bonneReponse":"R"} followed by a space.
    /// </summary>
    public static string recupTexteVsListQuestionSimplifiee(List<QuestionSimplifiePourChatGPT> inListQuestion)
    {
        string outTxt = "";

        for(int i = 0; i < inListQuestion.Count; i++)
        {
            outTxt += JsonUtility.ToJson(inListQuestion[i]) + " ";
        }

        return outTxt;
    }

    /// <summary>
    /// Walks only the first sequence of inAnimation, so the animation needs at least one sequence.
    /// Each entry of that sequence's question list is resolved in inListQuestion through
    /// QuestionEnLigne.recupQuestionDansListVsID, and each question found adds one JSON line;
    /// entries not found are skipped.
    /// </summary>
    public static string recupTexteListQuestionVsAnimation(AnimationAutomate inAnimation, List<QuestionEnLigne> inListQuestion)
    {
        string outTxt = "";
        List<QuestionSimplifiePourChatGPT> outListQuestion = new List<QuestionSimplifiePourChatGPT>();
        List<QuestionCompletePourChatGPT> outListQuestionComplete = new List<QuestionCompletePourChatGPT>();

        for (int i = 0; i < inAnimation.listSequences[0].listQuestions.Count; i++)
        {
            QuestionEnLigne tempQuestion = QuestionEnLigne.recupQuestionDansListVsID(inAnimation.listSequences[0].listQuestions[i], inListQuestion);
            if(tempQuestion != null)
            {
                outListQuestion.Add(new QuestionSimplifiePourChatGPT(tempQuestion));
                outTxt += JsonUtility.ToJson(outListQuestion[outListQuestion.Count - 1]) + "\n";
            }
        }

        return outTxt;
    }






    /// <summary>
    /// Uses the same scan as the generic helper in OAI_DialogAvecChatGPT, but fixed to objects
    /// starting with {"question" and ending at the first "}. The cut stops just after the brace.
    /// Example: a reply with text around {"question":"Q","bonneReponse":"R"} yields that one
    /// question.
    /// </summary>
    public static List<QuestionSimplifiePourChatGPT> recupListQuestionSimplifieApartirDeReponseChatGPT(string inReponseChatGPT)
    {
        List<QuestionSimplifiePourChatGPT> outListQuestionSimplifiee = new List<QuestionSimplifiePourChatGPT>();

        int indexDepart = 0;
        while (indexDepart < inReponseChatGPT.Length)
        {
            string debut = inReponseChatGPT.Substring(indexDepart);

            if (debut.StartsWith("{\"question\""))
            {
                int indexFin = 0;
                for (indexFin = 0; indexFin < debut.Length; indexFin++)
                {
                    if (debut.Substring(indexFin).StartsWith("\"}")) {

                        indexFin += 2;
                        break;
                    }

                   
                
                }                

                string json = "";
                // When no "} follows, indexFin equals the remaining length, so the rest of the
                // reply is parsed as a whole.
                if(indexFin <= debut.Length)
                {
                    json = debut.Substring(0, indexFin);
                }
                else
                {
                    json = debut;
                }

                try
                {
                    QuestionSimplifiePourChatGPT temp = JsonUtility.FromJson<QuestionSimplifiePourChatGPT>(json);
                    // An object with an empty question or an empty answer is not collected.
                    if(temp.question != "" && temp.bonneReponse !="")
                    {
                        outListQuestionSimplifiee.Add(temp);
                    }
                    
                }
                catch (System.Exception)
                {
                    FonctionDebug.Log("Probleme recup question : " + json);
                }

                // Skips past the consumed object; a position that does not start an object moves
                // the scan on by one character.
                indexDepart += indexFin;
            }
            else
            {
                indexDepart += 1;
            }
        }




        return outListQuestionSimplifiee;
    }

    



}
