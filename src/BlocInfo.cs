using UnityEngine;







//////////////////////////////////////////////////
/// Objet BlocIno : est le contenant des question et réponses hors ligne.
/// référencement des sons et images et ptexte
/// - Type  : Image = 0, sons = 1, iamgeson =2, textesimple = 3, textevprserved = 4
/// Date de la dernière modifs : 17/10/2022
//////////////////////////////////////////////////

[System.Serializable]
public class BlocInfo
{
    public bool selectionne;
    public string texte;//texte question ou réponse
    public string nomImage;//source sprite
    public string nomSon;//ecnhoi du nom source du son en chargement sur client en local = nomS+index sans extension : le son car mp3,wav,ogg...etc
    public int type;//0 = image 1 = son 2= image et son 3 = texte

    /// <summary>
    /// The constructor does not initialise these media fields, so they may be null or 0 unless
    /// loading sets them.
    /// </summary>
    public DonneeSon donneeSon;//supprime sauf pour aide ou question son
    public int pointeurExtraitSon;//supprime sauf pour aide ou question son
    public DonneeImage donneeImage;//supprime sauf pour aide ou question son

    public BlocInfo()
    {
        selectionne = false;
        texte = "";
        nomImage = "";
        nomSon = "";
        type = 0;
    }

}
