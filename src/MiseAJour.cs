using UnityEngine;

[System.Serializable]
public class MiseAJour
{
    public int ID;
    public int version; //version de l'application

    public int versionObsolete; // version de fin de l'application, pour obliger a faire une mise a jour
    public int versionModeration;//version qui depasse laquelle on doit pas être en modé

    public string date;

    public string nom;
    public string description; // text

    public string lienImage; // png
    public string lienZipAppli; // .apk , .ipa  , .zip

    public MiseAJour()
    {
        ID = -1;
        version = 0;
        versionObsolete = 0;
        versionModeration = 0;
        date = "";
        nom = "mise à jour";
        description = "";
        lienImage = "";
        lienZipAppli = "";
    }
}
