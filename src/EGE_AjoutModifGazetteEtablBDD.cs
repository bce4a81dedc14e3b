/*
 * Saves the gazette being edited to the gazette_etablissement table as JSON and reports the
 * outcome through erreurEnregistrement, which callers read once the coroutine has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EGE_AjoutModifGazetteEtablBDD : MonoBehaviour
{
    public bool erreurEnregistrement = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator ajoutModifierGazetteEtablissementEnEdition()
    {
        erreurEnregistrement = false;

        AjouterCaseBDDretourObjet modifierAjouterObjetUnity = gameObject.AddComponent<AjouterCaseBDDretourObjet>();

        yield return null;

        // The JSON is sent together with the gazette's own ID, its Pelradex gazette ID and its
        // establishment ID.
        yield return StartCoroutine(modifierAjouterObjetUnity.ecrireDansBDD("gazette_etablissement", GazetteEtablissement.gazetteEnEdition.ID,
            JsonUtility.ToJson(GazetteEtablissement.gazetteEnEdition), GazetteEtablissement.gazetteEnEdition.IDgazettePelradex, true, true, GazetteEtablissement.gazetteEnEdition.IDetablissement, 0));

        erreurEnregistrement = false;

        // ID -1 marks a gazette that has not been saved yet. The server's reply is parsed as the
        // created gazette, added to the preloaded list and made the gazette in edition, so later
        // saves update that record.
        if(GazetteEtablissement.gazetteEnEdition.ID == -1)
        {
            try
            {
                GazetteEtablissement recupGazetteEtablissementEditable = JsonUtility.FromJson<GazetteEtablissement>(modifierAjouterObjetUnity.recupRetourPhp());

                if (recupGazetteEtablissementEditable != null)
                {
                    GazetteEtablissement.listPreCharge.Add(recupGazetteEtablissementEditable);
                    GazetteEtablissement.gazetteEnEdition = recupGazetteEtablissementEditable;
                }
                else
                {
                    // A reply that parses to null, or that throws while parsing, counts as a
                    // failed save.
                    erreurEnregistrement = true;
                }
            }
            catch (System.Exception e)
            {
                FonctionDebug.Log(e.ToString());
                erreurEnregistrement = true;
            }
        }
        else if (!modifierAjouterObjetUnity.enregistrementOK())
        {
            // For a gazette that already exists, only the writer's success flag decides the
            // outcome.
            erreurEnregistrement = true;
        }
  
    }

}
