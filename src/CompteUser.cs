/*
 * Serializable account data with empty defaults: level 1, ID -1, not a moderator and no
 * animations. GenererCompteInvite builds the guest account from these defaults, setting only the
 * names and the level, so its ID stays -1.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CompteUser
{
    public string nom;
    public string prenom;
    public string password;
    public string email;
    public int userlevel;
    public int ID;
    public bool isModerateur;
    public List<int> AnimationsSurEspaceClient;

    public CompteUser()
    {
        nom = "";
        prenom = "";
        password = "";
        email = "";
        userlevel = 1;
        ID = -1;
        isModerateur = false;
        AnimationsSurEspaceClient = new List<int>();
    }

    public static CompteUser GenererCompteInvite()
    {
        CompteUser _compte = new CompteUser();
        _compte.nom = "Invité";
        _compte.prenom = "Utlisateur";
        _compte.userlevel = 1;

        return _compte;
    }
}
