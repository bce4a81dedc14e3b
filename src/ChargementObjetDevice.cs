/*
 * Loads every top-level file in a device folder whose normalised path contains a given fragment.
 * Each file is deserialised and non-null objects are appended to the caller's list.
 * erreurDeChargement is cleared at the start of every call and set only when the folder is
 * missing. Callers can therefore read it after the coroutine finishes to learn whether that call's
 * folder existed.
 */
using System.Collections;
using System.Collections.Generic;

public class ChargementObjetDevice : UnityEngine.MonoBehaviour
{
    public string erreurDeChargement = "";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator recuperationDesObjetsHorsLigneSurDevice<T>(string inNomDossier, List<T> listObjetAremplir, string inDossierDoitContenir = "")
    {
        erreurDeChargement = "";
        inNomDossier = saveOnDisk.recupCheminDoubleSlash(inNomDossier);
        inDossierDoitContenir = saveOnDisk.recupCheminDoubleSlash(inDossierDoitContenir);
        if (!System.IO.Directory.Exists(inNomDossier))
        {
            erreurDeChargement = "Dossier " + inNomDossier + " introuvable...";
            yield break;
        }
        string[] listFichierJson = System.IO.Directory.GetFiles(inNomDossier);
        for (int i = 0; i < listFichierJson.Length; i++)
        {
            listFichierJson[i] = saveOnDisk.recupCheminDoubleSlash(listFichierJson[i]);
            // An empty filter keeps every file. Otherwise, only paths containing the normalised
            // fragment are read.
            if (inDossierDoitContenir == "" || listFichierJson[i].Contains(inDossierDoitContenir))
            {
                T objet = fonctionGeneral.lireObjetFichierTexte<T>(listFichierJson[i]);
                if (objet != null)
                {
                    listObjetAremplir.Add(objet);
                }
            }
        }
    }
}
