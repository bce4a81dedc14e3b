/*
 * Serializable record of a pathology's name, description and icon sprite; the empty constructor
 * leaves all three null.
 */
using UnityEngine;





//////////////////////////////////////////////////
/// Objet PathologieHorsLigne : 
/// - nom, description, icone
//////////////////////////////////////////////////

[System.Serializable]
public class PathoHorsLigne
{
    public string nom;
    public string description;
    public Sprite lienIcone;

    public PathoHorsLigne()
    {

    }

}
