using System.Collections;
using System.Collections.Generic;
using UnityEngine;


// Script pour lancer le script php qui va cree le lien parent enfant
public class AjouterRetirerThemeEnfant : MonoBehaviour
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

    public string recupRetourPhp()
    {
        return retourPhp;
    }

    public IEnumerator ecrireDansBDD(string inTableAlire, int inIdThemeAmodifier, int inIdThemeEnfant, bool inAjouter)
    {
        WWWForm form = new WWWForm();

        
        form.AddField("IDmoderateur", InfoOM.moderateurActuel.ID.ToString());
        form.AddField("IDthemeAmodifier", inIdThemeAmodifier.ToString());
        form.AddField("IDthemeEnfant", inIdThemeEnfant.ToString());
        form.AddField("ajouter", System.Convert.ToInt32(inAjouter));

        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);
        form.AddField("nomTable", inTableAlire);


        WWW w = new WWW(InfoGeneral.adresseServer + "scriptOutilModeration/ajouterRetirerThemeEnfantBDD.php", form);


        yield return StartCoroutine(envoiObjetBDD(w));
    }

    IEnumerator envoiObjetBDD(WWW w)
    {
        yield return w;

        // gestion erreur:
        if (w.error != null)
        {
            FonctionDebug.Log("ERREUR PHP: " + w.error);
            yield break;
        }

        // on verifie que le retour n'est pas nuls
        if (w.text == null)
        {
            FonctionDebug.Log("ERREUR PHP: pas de retour");
            yield break;
        }

        // verification coherence retour
        try
        {
            retourPhp = w.text;

            FonctionDebug.Log("AJOUT RETIR ENFANT: " + w.text);
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log("ERREUR PHP: retour incoherant: " + e.ToString());
        }


    }
}
