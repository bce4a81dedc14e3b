/*
 * Displays one cell of a puzzle equation: an operator sign, a variable icon (optionally with its
 * factor), or a result number that can be covered until revealed. init must run first, because it
 * stores the element that afficherValeurAlaPlaceDeLogoVariable and remettreLeLogoVariable check,
 * and it resets the cover and the typed text. For a result cell, the player types a guess into
 * textChiffreChoisi through the numeric pad that clicSelectionResultat opens. Validating on the
 * pad then reaches apresChangementDeValeurParUtilisateur, which notifies a scratch display when
 * one was passed to init. recupValeurAffichee and bonResultat read either that typed guess or the
 * real value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CTC_AfficheurElementOperation : MonoBehaviour
{
    public Text affichageFacteur;
    public Text affichageTexte;
    public Image affichageImageSansFacteur;
    public Image affichageImageAvecFacteur;
    public GameObject cacherResultat;
    /// <summary>
    /// Element given to init. The value-swapping methods act only when it is a variable whose
    /// pointerVariable matches the requested index.
    /// </summary>
    private ElementOperationCasseTete localElementOperation;
    /// <summary>
    /// Text that the numeric pad writes the player's guess into; init empties it.
    /// </summary>
    public Text textChiffreChoisi;
    private QuestionCasseTeteChiffre scriptSceneCasseTete;

    public PavNumeriqueCasseTete pavNumerique;
    /// <summary>
    /// Optional scratch display, notified after the player validates a value. It stays null for
    /// cells built by the operation display.
    /// </summary>
    private CTC_AfficheurVariableBrouillon scriptAfficheurBrouillon = null;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Resets shared state first (cover hidden, factor text hidden and empty, guess empty), so a
    /// reused cell keeps nothing from its previous element. An element type other than the three
    /// handled below leaves the texts and images as they were.
    /// </summary>
    public void init(ElementOperationCasseTete inElementOperationCasseTete, QuestionCasseTeteChiffre scriptQuestionCasseTete, bool inCacherResultat, bool inAfficherFacteur, CTC_AfficheurVariableBrouillon inScriptAfficheurBrouillon = null)
    {
        scriptAfficheurBrouillon = inScriptAfficheurBrouillon;
        localElementOperation = inElementOperationCasseTete;
        cacherResultat.SetActive(false);
        if (affichageFacteur != null)
        {
            affichageFacteur.gameObject.SetActive(false);
            affichageFacteur.text = "";
        }

        scriptSceneCasseTete = scriptQuestionCasseTete;
        textChiffreChoisi.text = "";
        if (inElementOperationCasseTete.typeElement == ElementOperationCasseTete.TYPE_ELEMENT_OPERATEUR)
        {
            affichageTexte.gameObject.SetActive(true);
            affichageImageSansFacteur.gameObject.SetActive(false);
            if (affichageImageAvecFacteur != null)
            {
                affichageImageAvecFacteur.gameObject.SetActive(false);
            }
            // Operator codes map to signs. Any other code leaves affichageTexte unchanged.
            if (inElementOperationCasseTete.valeur == OperationCasseTete.OPERATEUR_EGAL)
            {
                affichageTexte.text = "=";
            }
            else if (inElementOperationCasseTete.valeur == OperationCasseTete.OPERATEUR_PLUS)
            {
                affichageTexte.text = "+";
            }
            else if (inElementOperationCasseTete.valeur == OperationCasseTete.OPERATEUR_MOINS)
            {
                affichageTexte.text = "-";
            }
        }
        else if (inElementOperationCasseTete.typeElement == ElementOperationCasseTete.TYPE_ELEMENT_VARIABLE)
        {
            affichageImageSansFacteur.gameObject.SetActive(true);
            if (affichageImageAvecFacteur != null)
            {
                affichageImageAvecFacteur.gameObject.SetActive(false);
            }
            // Both image variants get the same sprite, indexed by pointerVariable, so switching
            // between them later only changes which one is active.
            affichageImageSansFacteur.sprite = scriptQuestionCasseTete.listSpriteVariable[inElementOperationCasseTete.pointerVariable];
            if (affichageImageAvecFacteur != null)
            {
                affichageImageAvecFacteur.sprite = scriptQuestionCasseTete.listSpriteVariable[inElementOperationCasseTete.pointerVariable];
            }
            affichageTexte.gameObject.SetActive(false);
            // With a factor, for example valeur 3, the cell shows "3" beside the image variant
            // made for a factor instead of the plain image.
            if (inAfficherFacteur == true && affichageFacteur != null)
            {
                affichageFacteur.gameObject.SetActive(true);
                affichageFacteur.text = inElementOperationCasseTete.valeur.ToString();
                affichageImageSansFacteur.gameObject.SetActive(false);
                affichageImageAvecFacteur.gameObject.SetActive(true);
            }

        }
        else if (inElementOperationCasseTete.typeElement == ElementOperationCasseTete.TYPE_ELEMENT_RESULTAT)
        {
            affichageTexte.gameObject.SetActive(true);
            affichageImageSansFacteur.gameObject.SetActive(false);
            if (affichageImageAvecFacteur != null)
            {
                affichageImageAvecFacteur.gameObject.SetActive(false);
            }
            affichageTexte.text = inElementOperationCasseTete.valeur.ToString();
            // The cover sits over the real number. While it is active, recupValeurAffichee returns
            // the typed guess instead.
            if (inCacherResultat == true)
            { cacherResultat.SetActive(true); }
        }



    }


    /// <summary>
    /// Swaps a variable icon for a numeric value and back. An empty value restores the icon. If an
    /// icon is showing, text replaces it. If text is already showing, a different value updates it
    /// and the same value restores the icon, so two identical calls toggle. Example: with factor
    /// text "2", value "5" shows "2x5", and a second call with "5" brings the icon back.
    /// </summary>
    public void afficherValeurAlaPlaceDeLogoVariable(int inIndexVariable, string inValeur)
    {
        // Si c'est un bloc variable qui correspond 
        if (localElementOperation.typeElement == ElementOperationCasseTete.TYPE_ELEMENT_VARIABLE && localElementOperation.pointerVariable == inIndexVariable)
        {
            if (inValeur == "")
            {
                remettreLeLogoVariable(inIndexVariable);
            }
            else
            {
                if (affichageImageAvecFacteur.gameObject.activeSelf == true || affichageImageSansFacteur.gameObject.activeSelf == true)
                {
                    affichageImageAvecFacteur.gameObject.SetActive(false);
                    affichageImageSansFacteur.gameObject.SetActive(false);
                    affichageFacteur.gameObject.SetActive(false);
                    affichageTexte.gameObject.SetActive(true);
                    affichageTexte.text = recupValeurAfficherVsValeurChoisi(inValeur);
                }
                else
                {
                    if (affichageTexte.text != recupValeurAfficherVsValeurChoisi(inValeur))
                    {
                        affichageTexte.text = recupValeurAfficherVsValeurChoisi(inValeur);
                    }
                    else
                    {
                        remettreLeLogoVariable(inIndexVariable);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Prefixes the value with the factor text and an "x" when init set a factor, so "3" and "4"
    /// give "3x4". With no factor, the value is returned unchanged.
    /// </summary>
    private string recupValeurAfficherVsValeurChoisi(string inValeur)
    {
        if (affichageFacteur.text != "")
        {
            return affichageFacteur.text + "x" + inValeur;
        }
        return inValeur;
    }

    /// <summary>
    /// Acts only when affichageFacteur exists. The factor text is reactivated even when it is
    /// empty, and an empty factor text selects the plain image.
    /// </summary>
    private void remettreLeLogoVariable(int inIndexVariable)
    {
        if (localElementOperation.typeElement == ElementOperationCasseTete.TYPE_ELEMENT_VARIABLE && localElementOperation.pointerVariable == inIndexVariable)
        {
            if (affichageFacteur != null)
            {
                affichageFacteur.gameObject.SetActive(true);

                affichageTexte.gameObject.SetActive(false);
                if (affichageFacteur.text != "")
                {
                    affichageImageAvecFacteur.gameObject.SetActive(true);
                    affichageImageSansFacteur.gameObject.SetActive(false);
                }
                else
                {
                    affichageImageAvecFacteur.gameObject.SetActive(false);
                    affichageImageSansFacteur.gameObject.SetActive(true);
                }
            }
        }
    }


    /// <summary>
    /// Opens the numeric pad bound to this cell's guess text, except while Score.revoirLaQuestion
    /// is set.
    /// </summary>
    public void clicSelectionResultat()
    {
        if(Score.revoirLaQuestion == false)
        {
            pavNumerique.init(textChiffreChoisi, this);
        }
    }

    public void decouvrirCacheResultat()
    {
        cacherResultat.SetActive(false);
    }
    /// <summary>
    /// Plain string comparison against the displayed result, so "07" does not match "7".
    /// </summary>
    public bool bonResultat()
    {
        return (textChiffreChoisi.text == affichageTexte.text);

    }
    /// <summary>
    /// While covered, returns the player's guess, which may be empty. Once uncovered, returns the
    /// real result.
    /// </summary>
    public string recupValeurAffichee()
    {
        if (cacherResultat.activeSelf == true)
        {
            return textChiffreChoisi.text;
        }
        else
        {
            return affichageTexte.text;
        }
            
    }

    /// <summary>
    /// Called by the numeric pad after the player validates.
    /// </summary>
    public void apresChangementDeValeurParUtilisateur()
    {
         if (scriptAfficheurBrouillon != null)
        {
            scriptAfficheurBrouillon.modifValeurParUtilisateur();
        }
    }
}
