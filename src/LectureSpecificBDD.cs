using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;   //for string builder

using System.Text.RegularExpressions;

/*!@class LectureSpecificBDD LectureSpecificBDD.cs "LectureBDD/LectureSpecificBDD.cs"
	@brief Classe permet de lire une BDD
	@details Attacher sur un GameObject vide.
*/
public class LectureSpecificBDD : MonoBehaviour
{
    #region Variable globale

    string[] tableauJsonRecupere = null;

    #endregion
	
    #region Methode
    // Use this for initialization
    void Start()
    {
		reinit();

    }
	
    // Update is called once per frame
    void Update()
    {
    }

    /*! @fn void reinit()
		* @brief Fonction qui permet de réinitialiser les variables locales du script.
		* @details 
	*/
    public void reinit()
    {
    }

	//fonction getter que l'on utilise à l'extérieur de la classe
	public string[] recupTableauJson()
	{
		return tableauJsonRecupere;
	}

    public IEnumerator lancerLecture(
                                    string inNomServeur,
                                     string inNomUtilisateur,
                                     string inMDP,
                                     string inNomBDD,
                                     string inTableAlire,
                                     bool inForcerUtf8 = false )
    {
        reinit();
        WWWForm form = new WWWForm();				//creation d'un objet qui est comme un formulaire

        form.AddField("separateur", "&ù&é&è&");    //Valeur fictive

        form.AddField("nomServeur", inNomServeur);
        form.AddField("nomUtilisateur", inNomUtilisateur);
        form.AddField("motDePasse", inMDP);
        form.AddField("nomBdd", inNomBDD);
        form.AddField("nomTable", inTableAlire);

        string adresseScript = "";

        if (inForcerUtf8)
        {
            adresseScript = InfoGeneral.adresseServer + "scriptCommun/lectureTableBDDutf8.php";
        }
        else
        {
            adresseScript = InfoGeneral.adresseServer + "scriptCommun/lectureTableBDD.php";
        }



        WWW w = new WWW(adresseScript, form);

        yield return StartCoroutine(receptionListJson(w));
    }

    private IEnumerator receptionListJson(WWW w)
    {
        yield return w;
        if (w.error != null)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
        }
        else
        {
            if (w.text != null)
            {
				try
				{
					string[] sorties = Regex.Split (w.text, "&ù&é&è&");
					tableauJsonRecupere = sorties;

				}
				catch (System.Exception e)
				{
					FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString() );
				}
			}
			else
			{
				FonctionDebug.Log("ERREUR PHP: pas de retour" );
			}
        }
    }
    #endregion
}
