/*
 * Fills three day, month and year text fields from a DateFiltre and writes each field back into it
 * as the user edits. init must run first, since it chooses the instance that updateJour,
 * updateMois and updateAnnee change and that recupDate hands back. A default DateFiltre marks "no
 * value": a part equal to it shows as an empty field, and an empty or rejected field stores that
 * default part. Bad input is reported through the optional DialogueModaleLauncher.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ChoixDate : MonoBehaviour
{
    public InputField entreeJour;
    public InputField entreeMois;
    public InputField entreeAnnee;
    public DialogueModaleLauncher dialog;
    DateFiltre localDate = new DateFiltre();
    /// <summary>
    /// Never changed; its day, month and year mean "not set" both for display and for emptied
    /// fields.
    /// </summary>
    DateFiltre dateDefaut = new DateFiltre();

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// A null date, or one DateFiltre.verifDateEgale finds equal to the default, blanks all three
    /// fields and swaps in a new DateFiltre. Otherwise each part is shown, or left empty if it
    /// matches the default.
    /// </summary>
    public void init(DateFiltre inDate) {
        localDate = inDate;
        if (inDate != null && !DateFiltre.verifDateEgale(inDate, dateDefaut)) {
            if (inDate.jour != dateDefaut.jour) {
                entreeJour.text = inDate.jour.ToString();
            } else {
                entreeJour.text = "";
            }
            if (inDate.mois != dateDefaut.mois) {
                entreeMois.text = inDate.mois.ToString();
            } else {
                entreeMois.text = "";
            }
            if (inDate.annee != dateDefaut.annee) {
                entreeAnnee.text = inDate.annee.ToString();
            } else {
                entreeAnnee.text = "";
            }
        } else {
            // Without this, later updates would write into the null that was passed in.
            localDate = new DateFiltre();
            entreeJour.text = "";
            entreeMois.text = "";
            entreeAnnee.text = "";
        }
    }

    /// <summary>
    /// Returns what FonctionGeneral.Clone gives for localDate, not the field itself.
    /// </summary>
    public DateFiltre recupDate() {
        FonctionDebug.Log("recup date : "+ localDate.recupDateTexte());
        return FonctionGeneral.Clone<DateFiltre>(localDate);
    }

    public void updateJour() {
        FonctionDebug.Log("Update jour date : " + entreeJour.text);
        localDate.jour = recupValeur(entreeJour, 1, 31, dateDefaut.jour, "Le jour doit être compris entre 1 et 31");
    }
    public void updateMois() {
        FonctionDebug.Log("Update mois date : " + entreeMois.text);
        localDate.mois = recupValeur(entreeMois, 1, 12, dateDefaut.mois, "Le mois doit être compris entre 1 et 12");
    }
    public void updateAnnee() {
        FonctionDebug.Log("Update annee date : " + entreeAnnee.text);
        localDate.annee = recupValeur(entreeAnnee, -2000000000, 2000000000, dateDefaut.annee, "L'année doit être comprise entre -2 milliards et 2 milliards");
    }

    /// <summary>
    /// Returns inValeurDefaut for an empty field, non-numeric text or a number outside the
    /// inclusive range. For example "32" as a day fails the 1–31 test and returns the default. The
    /// field is not cleared until the user presses OK in the dialog, or at once when there is no
    /// dialog.
    /// </summary>
    private int recupValeur(InputField inChampText, int inValeurMin, int inValuerMax, int inValeurDefaut, string inMessageErreur) {
        int resultat = inValeurDefaut;
        if (inChampText.text != "") {
            int resultatTemporaire = inValeurDefaut;
            if (int.TryParse(inChampText.text, out resultatTemporaire)) {
                if (resultatTemporaire >= inValeurMin && resultatTemporaire <= inValuerMax) {
                    resultat = resultatTemporaire;
                } else {
                    if (dialog != null) {
                        // This overload shows a single "OK" button, so the field is cleared only
                        // after it is clicked.
                        dialog.Open(inMessageErreur, () => { inChampText.text = ""; });
                    } else {
                        inChampText.text = "";
                    }
                }
            } else {
                if (dialog != null) {
                    dialog.Open(inChampText.text + " n'est pas un nombre...", () => { inChampText.text = ""; });
                } else {
                    inChampText.text = "";
                }
            }
        } else {
            resultat = inValeurDefaut;
        }
        return resultat;
    }

    public void rendreInactif() {
        entreeJour.interactable = false;
        entreeMois.interactable = false;
        entreeAnnee.interactable = false;
    }
    public void rendreActif() {
        entreeJour.interactable = true;
        entreeMois.interactable = true;
        entreeAnnee.interactable = true;
    }
}
