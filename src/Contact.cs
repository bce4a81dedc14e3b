/*
 * Serializable contact record whose fields all start as empty strings, with a helper that builds a
 * short display name.
 */
using System;
using UnityEngine;

[Serializable]
public class Contact
{
    public string lienPhoto;
    public string civilite;
    public string nom;
    public string prenom;
    public string telephone;
    public string email;
    public string fonction;
    public string motDePasse;
    public string pseudo;

    public Contact() 
    { 
        lienPhoto = "";
        civilite = "";
        nom = "";
        prenom = "";
        telephone = "";
        email = "";
        fonction = "";
        motDePasse = "";
        pseudo = "";
    }

    /// <summary>
    /// Prefers the pseudonym, then first name plus last-name initial, so "Jean" and "Martin" give
    /// "Jean M.". Next comes the first name alone, and "?" when nothing usable is set.
    /// </summary>
    public string recupNomTexte()
    {
        if (pseudo != "")
        {
            return pseudo;
        }
        else if (prenom.Length > 0 && nom.Length > 0)
        {
            return prenom + " " + nom[0] + ".";
        }
        else if (prenom.Length > 0)
        {
            return prenom;
        }

        return "?";
    }
}
