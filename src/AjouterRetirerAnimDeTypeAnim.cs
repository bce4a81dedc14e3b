using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AjouterRetirerAnimDeTypeAnim : MonoBehaviour
{
    private string retourPhp;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// le return renvoi
    ///   - retour = 1 leanimation a bien ete ajoute ou enleve
    ///   - retour = -1 l'animation est deja dans l'une ou l'autre table
    /// </summary>
    public string recupRetourPhp()
    {
        return retourPhp;
    }

    #region Connection
    public IEnumerator ecrireDansBDD(string inTableAlire, int inIdTypeAnimation,int inIdAnimation, bool inAjouter = true)
    {
        WWWForm _formulaire = new WWWForm();

        _formulaire.AddField("IDtypeAnimation", inIdTypeAnimation.ToString());
        _formulaire.AddField("IDanimation", inIdAnimation.ToString());
        _formulaire.AddField("ajouter", Convert.ToInt32(inAjouter));
        _formulaire.AddField("nomServeur", InfoGeneral.nomServerDb);
        _formulaire.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        _formulaire.AddField("motDePasse", InfoGeneral.mdpBdd);
        _formulaire.AddField("nomBdd", InfoGeneral.nomBdd);
        _formulaire.AddField("nomTable", inTableAlire);
        WWW _www = new WWW(InfoGeneral.adresseServer + "scriptEditeurContenu/ajouterRetirerAnimDansTypeAnimBDD.php", _formulaire);

        yield return StartCoroutine(envoiObjetBDD(_www));
    }

    private IEnumerator envoiObjetBDD(WWW w)
    {
        yield return w;

        if (w.error != null)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
        }
        else if (w.text == null)  // si pas de reel retour
        {
            FonctionDebug.Log("ERREUR PHP: pas de retour");
        }
        else  // si retour correct
        {
            try
            {
                retourPhp = w.text;
                FonctionDebug.Log("AJOUT SUPPR ANIM DANS TYPE ANIM: " + w.text);
            }
            catch (Exception e)
            {
                FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());
            }
        }
    }

    #endregion
}
