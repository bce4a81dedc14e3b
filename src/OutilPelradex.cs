/*
 * Serializable description of a tool and the name of the scene it opens on; unlike the module and
 * pathology records, a new instance starts inactive and not public, with ID -1.
 */
using UnityEngine;

[System.Serializable]
public class OutilPelradex
{
    public int ID;
    public string nom;
    public string description;
    public string lienImage;
    public string nomPremiereSceneOutil;

    public bool actif;
    public bool outilPublic;

    public int version = 0;

    public int niveauUtilisateur = 0;
    public int niveauExperience = 0;

    public OutilPelradex()
    {
        ID = -1;
        nom = "";
        description = "";
        lienImage = "";
        nomPremiereSceneOutil = "";
        actif = false;
        outilPublic = false;

        version = 0;
        niveauUtilisateur = 0;
        niveauExperience = 0;
    }

}
