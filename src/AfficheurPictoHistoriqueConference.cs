/*
 * Draws one thumbnail of the conference history: the slide title, a page label, flags for the
 * current slide, available sound and content type, and a preview image. init must run before
 * chargementImage because both read the stored question. The image comes from the question block
 * if it has an image or a video id other than -1. Otherwise it comes from the first answer that
 * has one. Clicking the thumbnail resets the previous question data, makes this question the
 * current one and launches it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AfficheurPictoHistoriqueConference : MonoBehaviour
{

    public Text afficheurTitreSlideAVECImage;
    public Text afficheurTitreSlideSANSImage;
    public Image afficheurImage;
    public GA_AffichageImageAvecBoutArrondi affichageImageBoutArrondi;

    public Text afficheurNumeroPage;

    public GameObject flagDiapoActuelle;

    public GameObject flagSonDispo;

    public GameObject flagContenuQuestion;

    QuestionEnLigne localQuestion;

    // Use this for initialization
    void Awake()
    {
       
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }


    public IEnumerator chargementImage()
    {
        afficheurImage.sprite = null;
        // Each call adds a new ChargementImage component to this object.
        ChargementImage chargementImage = this.gameObject.AddComponent<ChargementImage>();

        // A video id counts as a source here, while init picks the title layout from imageDispo
        // alone.
        if (localQuestion.question[0].imageDispo() == true || localQuestion.question[0].idDonneeVideo != -1)
        {
            yield return StartCoroutine(chargementImage.chargementImageQuestion(localQuestion.question[0], afficheurImage));

           
        }
        else
        {
            for (int i = 0; i < localQuestion.reponses.Count; i++)
            {
                if (localQuestion.reponses[i].imageDispo() == true || localQuestion.reponses[i].idDonneeVideo != -1)
                {
                    yield return StartCoroutine(chargementImage.chargementImageQuestion(localQuestion.reponses[i], afficheurImage));
                    // Stops at the first answer that has media, so later answers are never loaded
                    // into the thumbnail.
                    break;
                }
            }
        }

        // When loading produced a sprite, the rounded mask is scaled to it. When it did not, the
        // mask object is hidden entirely. Both cases are skipped when no mask component is
        // assigned.
        if (affichageImageBoutArrondi != null && afficheurImage.sprite != null)
        {
            affichageImageBoutArrondi.scaleMaskToSprite();
           
        }
        else if (affichageImageBoutArrondi != null)
        {
            affichageImageBoutArrondi.gameObject.SetActive(false);
        }
    }




    public void init(QuestionEnLigne inQuestion)
    {
        localQuestion = inQuestion;


        // Both title Texts receive the same text, and imageTrouve decides which one is visible:
        // true if the question block or any answer has an image.
        bool imageTrouve = false;
        afficheurImage.sprite = null;

        //true if image dispo in qustion
        if (inQuestion.question[0].imageDispo() == true)
        {
            imageTrouve = true;

        } else
        {
            //check content image in answer
            for (int i = 0; i < inQuestion.reponses.Count; i++)
            {
                if (inQuestion.reponses[i].imageDispo() == true)
                {
                    imageTrouve = true;
                    break;
                }
            }
        }

        

        afficheurTitreSlideAVECImage.text = inQuestion.question[0].texte;
        afficheurTitreSlideSANSImage.text = inQuestion.question[0].texte;
        afficheurTitreSlideAVECImage.gameObject.SetActive(imageTrouve);
        afficheurTitreSlideSANSImage.gameObject.SetActive(!imageTrouve);


        // The first clue's text serves as the page label. With no clues, or a null list, the label
        // is empty.
        if (inQuestion.indices != null && inQuestion.indices.Count > 0)
        {
            afficheurNumeroPage.text = inQuestion.indices[0].texte;
        } else
        {
            afficheurNumeroPage.text = "";
        }





        //son
        flagSonDispo.SetActive(false);

        // Only the answers are checked, and a single answer with sound is enough to show the flag.
        for (int i = 0; i < inQuestion.reponses.Count; i++)
        {
            if (inQuestion.reponses[i].sonDispo())
            {

                flagSonDispo.SetActive(true);
                break;

            }
        }

        flagContenuQuestion.SetActive(false);
        // Assumes listTypeUsage has at least one entry. The content flag shows for any first usage
        // type other than 11.
        if(inQuestion.listTypeUsage[0] != 11)
        {
            flagContenuQuestion.SetActive(true);
        }



        //flag diapo actuelle
        if(QuestionEnLigne.questionActuel != null && localQuestion.ID == QuestionEnLigne.questionActuel.ID)
        {
            flagDiapoActuelle.SetActive(true);
        } else
        {
            flagDiapoActuelle.SetActive(false);
        }
        
    }


    public void clicSurPicto()
    {
        // The previous question's data is reset before questionActuel is replaced, and
        // lancerQuestion then receives the new current question.
        ChargementEnJeu.resetDonneePrecedanteQuestion();
        

        QuestionEnLigne.questionActuel = localQuestion;

        ChargementEnJeu.lancerQuestion(QuestionEnLigne.questionActuel);
    }
}
