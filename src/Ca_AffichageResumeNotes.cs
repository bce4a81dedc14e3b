/*
 * Summarises a list of rating and comment records into a review panel. It counts active records
 * for the "AVIS" label and tallies active ratings of 1 to 5 stars. It then fills a global gauge
 * with the mean rating over 5, and fills one bar per star level relative to the most frequent
 * level. init recomputes everything from the list it receives, so an empty list resets the label
 * to "0 AVIS" and every gauge to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ca_AffichageResumeNotes : MonoBehaviour
{
    public Text labelAvis;
    public Image remplissageNoteGlobal;
    public Image remplissage5etoiles;
    public Image remplissage4etoiles;
    public Image remplissage3etoiles;
    public Image remplissage2etoiles;
    public Image remplissage1etoiles;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void init(List<NoteCommentaire> listNote)
    {
        int nbNote5etoiles = 0, nbNote4etoiles = 0, nbNote3etoiles = 0, nbNote2etoiles = 0, nbNote1etoiles = 0;
        int total = 0;
        int sommeNote = 0;
        int nbNoteTotal = 0;
        int maxCountStars = 0; /* nombre de notes du niveau d'étoiles le plus représenté */
        float moyenneNote;

        /*determiner nombre d'actif*/
        for (int i = 0; i < listNote.Count; i++)
        {
            // Inactive records are left out of both the label count and the star tallies.
            if (listNote[i].actif)
            {
                total++;
            }
        }
        // This count includes active records whose note is outside 1 to 5, so it can be larger
        // than the number of ratings used for the bars and the average.
        labelAvis.text = total.ToString() + " AVIS";

        /*calcul nbStars*/
        for (int i = 0; i < listNote.Count; i++)
        {
            if (listNote[i].actif)
            {
                switch (listNote[i].note)
                {
                    case 1:
                        nbNote1etoiles++;
                        if (nbNote1etoiles > maxCountStars)
                        {
                            maxCountStars = nbNote1etoiles;
                        }
                        break;
                    case 2:
                        nbNote2etoiles++;
                        if (nbNote2etoiles > maxCountStars)
                        {
                            maxCountStars = nbNote2etoiles;
                        }
                        break;
                    case 3:
                        nbNote3etoiles++;
                        if (nbNote3etoiles > maxCountStars)
                        {
                            maxCountStars = nbNote3etoiles;
                        }
                        break;
                    case 4:
                        nbNote4etoiles++;
                        if (nbNote4etoiles > maxCountStars)
                        {
                            maxCountStars = nbNote4etoiles;
                        }
                        break;
                    case 5:
                        nbNote5etoiles++;
                        if (nbNote5etoiles > maxCountStars)
                        {
                            maxCountStars = nbNote5etoiles;
                        }
                        break;
                    // Any other note value, such as -1 for a comment without a rating, is not
                    // tallied.
                    default:
                        break;
                }

            }
        }

        /* évaluation de la moyenne et cablage sur sa jauge */
        nbNoteTotal = nbNote1etoiles + nbNote2etoiles + nbNote3etoiles + nbNote4etoiles + nbNote5etoiles;
        sommeNote = nbNote1etoiles + nbNote2etoiles * 2 + nbNote3etoiles * 3 + nbNote4etoiles * 4 + nbNote5etoiles * 5;
        // Example: active notes 5, 5, 4 and 1 give a sum of 15 over 4 ratings, a mean of 3.75 and
        // a global fill of 0.75. With no rating the mean stays 0 instead of dividing by zero.
        moyenneNote = nbNoteTotal > 0 ? (float)sommeNote / (float)nbNoteTotal : 0f;

        remplissageNoteGlobal.fillAmount = moyenneNote / 5.0f;

        /* la remplissage des barres de notes */
        float diviseurBarres = maxCountStars > 0 ? (float)maxCountStars : 1f;
        // Bars are scaled to the most frequent level rather than to the total, so that level is
        // full. In the example above, 5 stars fills 1.0, 4 and 1 star fill 0.5 and the others 0.
        // With no ratings the divisor is 1 and every bar is 0.
        remplissage5etoiles.fillAmount = (float)nbNote5etoiles / diviseurBarres;
        remplissage4etoiles.fillAmount = (float)nbNote4etoiles / diviseurBarres;
        remplissage3etoiles.fillAmount = (float)nbNote3etoiles / diviseurBarres;
        remplissage2etoiles.fillAmount = (float)nbNote2etoiles / diviseurBarres;
        remplissage1etoiles.fillAmount = (float)nbNote1etoiles / diviseurBarres;
    }
}
