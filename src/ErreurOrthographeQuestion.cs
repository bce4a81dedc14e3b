#pragma warning disable 0414 //oublier si la variable sont non utiliser quelle soit que de serveur a du debug
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;

using TMPro;

using OpenAI;




/// <summary>
/// One spelling mistake found in a quiz block, kept as the wrong text and its correction.
/// </summary>
[System.Serializable]
public class ErreurOrthographeQuestion
{
	//liste de blocs concernee par l'erreur
	public int listBlocConcerne = 0;
	/// <summary>
	/// Values for listBlocConcerne, which defaults to 0, the question blocks.
	/// </summary>
	public const int LIST_BLOC_QUESTION = 0;
	public const int LIST_BLOC_REPONSE = 1;
	public const int LIST_BLOC_INDICE = 2;
	public const int LIST_BLOC_ANECEDOTE = 3;

    public const int SUR_BIBLI_VIDEO = 20;

    public const int SUR_BIBLI_IMAGE = 10;

    //les mauvaises versions des textes trouver
    public string mauvaiseTexte = "";

	//bonne version des texte en question
	public string bonTexte = "";
	
}
