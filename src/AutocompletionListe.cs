/*
 * Fills a scrolling list with one button per entry of a string list, as autocompletion for a text
 * input. RemplirListBox keeps the entries that contain the typed text, once that text is long
 * enough for the list's size; ToutRemplirDansListBox shows every entry. Each button is a clone of
 * modeleBouton placed under Contenue. Clicking one writes its label in lower case into the
 * ControleSaisie input, refocuses that input and clears the list. Entries equal to
 * InfoMC.veuillezchoisir are never shown, and in the default mode a click also stores the entry's
 * id or code in the shared InfoMC.IdOuCode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AutocompletionListe : MonoBehaviour
{

    /// <summary>
    /// Template cloned for each entry: its Text child receives the label and its Button receives
    /// the click handler.
    /// </summary>
    public GameObject modeleBouton;
    /// <summary>
    /// Parent of every generated button; detruireToutBouton empties all of its children.
    /// </summary>
    public GameObject Contenue;

    public void RemplirListBox(string myText, ControleSaisie outilTexte, List<string> myList, bool sansCode = false)
    {
        bool lancerBiblio = false;

        // Trimmed so that leading or trailing spaces neither count towards the minimum length nor
        // break the substring match.
        myText = myText.Trim();

        // Old buttons are removed first, so a call whose text is too short leaves the list empty.
        detruireToutBouton();

        // && binds tighter than ||, so lists of up to 100 entries start filtering at 1 character,
        // lists of up to 1000 at 2, and larger lists at 3. With 500 entries, "a" shows nothing and
        // "ab" starts filtering.
        if (myText.Length >= 1 && myList.Count <= 100 || myText.Length >= 2 && myList.Count <= 1000 || myText.Length >= 3)
        {
            lancerBiblio = true;
        }

        if (lancerBiblio)
        {
            foreach (string item in myList)
            {
                if (item != InfoMC.veuillezchoisir)
                {
                    string copieItem = item;

                    if (sansCode)
                    {
                        // With sansCode, the text displayed and matched is the label from
                        // InfoMC.retirerLibelle, not the raw entry.
                        copieItem = InfoMC.retirerLibelle(item);

                    }

                    string premLettreInBouton = copieItem.ToLower();
                    string premLettreInTextUser = myText.ToLower();

                    // Case-insensitive substring test: "lyo" matches "Centre Lyon" anywhere in the
                    // text, not only at its start.
                    if (premLettreInBouton.IndexOf(premLettreInTextUser) >= 0)
                    {
                        GameObject boutonListe;
                        boutonListe = Instantiate(modeleBouton);
                        // Assigning transform.parent keeps the world transform, so the next line
                        // resets the local scale that reparenting may have changed.
                        boutonListe.transform.parent = Contenue.transform;

                        boutonListe.transform.localScale = new Vector3(1,1,1);

                        boutonListe.SetActive(true);

                        boutonListe.GetComponentInChildren<Text>().text = copieItem;
                        // Captured by the click handler so that each button writes back its own
                        // text.
                        string copieItem2 = copieItem;

                        boutonListe.GetComponentInChildren<Button>().onClick.AddListener(() =>
                        {
                            string firstLetterButtonLower = copieItem2.ToLower();

                            // Without sansCode the button shows the raw entry, so the id or code
                            // is extracted into InfoMC.IdOuCode and only the label goes into the
                            // input.
                            if (!sansCode)
                            {
                                InfoMC.IdOuCode = InfoMC.retirerIdOuCode(copieItem2);
                                firstLetterButtonLower = InfoMC.retirerLibelle(copieItem2).ToLower();
                            }

                            outilTexte.textSaisie.text = "";

                            outilTexte.textSaisie.text = firstLetterButtonLower;
                            outilTexte.textSaisie.ActivateInputField();
                            // Clearing the list after the choice also removes the button being
                            // clicked; Destroy takes effect at the end of the frame.
                            detruireToutBouton();
                        });

                    }

                }
            }
        }
    }

    /// <summary>
    /// Shows every entry without filtering; a click always splits the entry into id/code and label,
    /// as RemplirListBox does without sansCode.
    /// </summary>
    public void ToutRemplirDansListBox(List<string> myList, ControleSaisie outilTexte)
    {
        detruireToutBouton();
        foreach (string item in myList)
        {
            if (item != InfoMC.veuillezchoisir)
            {


                GameObject boutonListe;
                boutonListe = Instantiate(modeleBouton);
                boutonListe.transform.parent = Contenue.transform;

                boutonListe.GetComponentInChildren<Text>().text = item;
                string copieItem = item;


                // GetComponent is used rather than GetComponentInChildren, so the Button must sit
                // on the clone's root. The clone is neither activated nor rescaled here, so it
                // keeps the template's active state.
                boutonListe.GetComponent<Button>().onClick.AddListener(() =>
                {
                    InfoMC.IdOuCode = InfoMC.retirerIdOuCode(copieItem);
                    string firstLetterButtonLower = InfoMC.retirerLibelle(copieItem).ToLower();

                    outilTexte.textSaisie.text = "";

                    outilTexte.textSaisie.text = firstLetterButtonLower ;
                    outilTexte.textSaisie.ActivateInputField();
                    detruireToutBouton();
                });



            }
        }
    }

    /// <summary>
    /// detruit touts les boutons present dans la liste de bouton
    /// </summary>
	public void detruireToutBouton()
    {
        // Removes every child of Contenue, whatever created it. Destroyed children only disappear
        // at the end of the frame, so buttons created right after this call coexist with them
        // until then.
        foreach (Transform child in Contenue.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }
}
