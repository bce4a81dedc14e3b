/*
 * Lets the player view and edit three maximum counts read and written through infoLotoLotoClas. On
 * Start, each input field is filled with its stored value and gets an end-of-edit listener. Each
 * listener parses the text and stores it only if it lies between 0 and 99; otherwise it puts the
 * stored value back in the field and shows that field's error text. A valid entry hides all three
 * error texts. retour goes back to the previous scene through SceneController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class Et_OptionsLotoClas : MonoBehaviour
{

    public InputField nbMaxQuine;
    public InputField nbMaxDoubleQuine;
    public InputField nbMaxCarton;

    public Text errorQuine;
    public Text errorDoubleQuine;
    public Text errorCarton;


    void Awake()
    {

    }
    void Start()
    {

        nbMaxQuine.text = infoLotoLotoClas.nbMaxQuine.ToString();
        nbMaxDoubleQuine.text = infoLotoLotoClas.nbMaxDoubleQuine.ToString();
        nbMaxCarton.text = infoLotoLotoClas.nbMaxCarton.ToString();

        // onEndEdit fires when editing finishes, so each value is checked once per edit rather
        // than on every keystroke.
        nbMaxQuine.onEndEdit.AddListener(changeNbMaxQuine);
        nbMaxDoubleQuine.onEndEdit.AddListener(changeNbMaxDoubleQuine);
        nbMaxCarton.onEndEdit.AddListener(changeNbMaxCarton);

    }

    /// <summary>
    /// Hides every error text, not just the edited field's, so a valid entry in any field also
    /// clears errors left by the others.
    /// </summary>
    void resetError()
    {
        errorCarton.gameObject.SetActive(false);
        errorQuine.gameObject.SetActive(false);
        errorDoubleQuine.gameObject.SetActive(false);
    }

    void changeNbMaxCarton(string arg0)
    {
        try
        {
            // Empty or non-numeric text raises FormatException, and a value like "9999999999"
            // raises OverflowException; the catch below handles both.
            int nbmaxcarton = int.Parse(arg0);
            // Accepts 0 to 99 inclusive, so "99" is stored while "100" or "-1" is rejected.
            if (nbmaxcarton >= 0 && nbmaxcarton < 100)
            {
                infoLotoLotoClas.nbMaxCarton = nbmaxcarton;
                resetError();

            }
            else
            {
                // Putting the stored value back undoes the rejected entry, so the field keeps
                // showing what is actually stored.
                nbMaxCarton.text = infoLotoLotoClas.nbMaxCarton.ToString();
                errorCarton.gameObject.SetActive(true);
            }
        }
        catch (Exception ex) when (ex is FormatException || ex is OverflowException)
        {
            nbMaxCarton.text = infoLotoLotoClas.nbMaxCarton.ToString();
            errorCarton.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Follows the same parse, range check and rollback as changeNbMaxCarton, for the quine limit.
    /// </summary>
    void changeNbMaxQuine(string arg0)
    {
        try
        {
            int nbmaxquine = int.Parse(arg0);
            if (nbmaxquine >= 0 && nbmaxquine < 100)
            {
                infoLotoLotoClas.nbMaxQuine = nbmaxquine;
                resetError();

            }
            else
            {
                nbMaxQuine.text = infoLotoLotoClas.nbMaxQuine.ToString();
                errorQuine.gameObject.SetActive(true);
            }
        }
        catch (Exception ex) when (ex is FormatException || ex is OverflowException)
        {
            nbMaxQuine.text = infoLotoLotoClas.nbMaxQuine.ToString();
            errorQuine.gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// Follows the same parse, range check and rollback as changeNbMaxCarton, for the double quine
    /// limit.
    /// </summary>
    void changeNbMaxDoubleQuine(string arg0)
    {
        try
        {
            int nbmaxdoublequine = int.Parse(arg0);
            if (nbmaxdoublequine >= 0 && nbmaxdoublequine < 100)
            {
                infoLotoLotoClas.nbMaxDoubleQuine = nbmaxdoublequine;
                resetError();

            }
            else
            {
                nbMaxDoubleQuine.text = infoLotoLotoClas.nbMaxDoubleQuine.ToString();
                errorDoubleQuine.gameObject.SetActive(true);
            }
        }
        catch (Exception ex) when (ex is FormatException || ex is OverflowException)
        {
            nbMaxDoubleQuine.text = infoLotoLotoClas.nbMaxDoubleQuine.ToString();
            errorDoubleQuine.gameObject.SetActive(true);
        }
    }

    public void retour()
    {
        SceneController.loadPrevScene();
    }

    void Update()
    {

    }

}
