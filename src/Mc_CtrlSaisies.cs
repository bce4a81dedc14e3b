/*
 * Checks form inputs and returns a French error message, or an empty string when the input passes,
 * which callers treat as success. The confirmation check calls the password check first, so a
 * mismatch is reported only once the password itself is valid.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class Mc_CtrlSaisies
{
    void Start()
    {
    }
    void Update()
    {
    }

    public string ctrl_Saisie_Texte(string inText, string inItemModifier)
    {
        string inErr = "";
        // Empty input asks for the field named by inItemModifier; otherwise 2 to 50 letters,
        // accented Latin letters or spaces are required.
        if (inText != "")
        {
            if (!Regex.IsMatch(inText, @"^[a-zA-ZÀ-ÖØ-öø-ÿ ]{2,50}$"))
            {
                inErr = "Veuillez saisir plus de 2 caractères.";
            }
        }
        else
        {
            inErr = "Veuillez saisir votre " + inItemModifier;
        }
        return inErr;
    }

    public string ctrl_Saisie_email(string email)
    {
        string inErr = "";

        if (email != "")
        {
            if (!Regex.IsMatch(email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"))
            {
                inErr = "Cette adresse email n'est pas valide.";
            }
        }
        else
        {
            inErr = "Veuillez renseigner votre adresse email.";
        }
        return inErr;
    }

    public string ctrl_Saisie_tel(string tel)
    {
        string inErr = "";
        if (tel != "")
        {
            // Accepts 0 plus a nonzero digit and exactly four two-digit groups, or 00 or +
            // followed by four or more groups, with optional '-', '.' or space between groups.
            if (!Regex.IsMatch(tel, @"^0[1-9]([-. ]?[0-9]{2}){4}$|^00[1-9]([-. ]?[0-9]{2}){4,}$|^\+[1-9]([-. ]?[0-9]{2}){4,}$"))
            {
                inErr = "Le numéro de téléphone doit respecter les standards internationaux.";
            }
        }
        else
        {
            inErr = "Veuillez saisir votre numéro de téléphone";
        }
        return inErr;
    }

    public string ctrl_Saisie_mdp(string mdp)
    {
        string inErr = "";
        // Length is tested before the pattern, so an empty or 5-character password gets the
        // minimum-length message rather than the character message.
        if (mdp.Length < 6)
        {
            inErr = "Veillez saisir 6 caractères minimum.";
        }
        else if (mdp != "" && !Regex.IsMatch(mdp, @"^[a-zA-Z0-9!@#\$%\^&\*._-]{6,50}$"))
        {
            inErr = "Contient un ou plusieurs caractère-s non autorisé-s.";
        }
        return inErr;
    }

    public string ctrl_Saisie_confmdp(string confmdp, string mdp)
    {
        string inErr = "";
        if (ctrl_Saisie_mdp(mdp) == "" && confmdp != mdp)
        {
            inErr = "Répétez le même mot de passe que celui du champ précédent";
        }
        return inErr;
    }
}
