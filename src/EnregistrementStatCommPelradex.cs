/*
 * Records that the current establishment clicked a communication element's URL, counting each
 * establishment once. The coroutine reads the stat row for the communication from
 * "utilisation_comm_pelradex". If nothing can be parsed, it starts from a fresh
 * StatCommunicationPelradex. It adds the establishment's ID if it is absent and writes the row
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnregistrementStatCommPelradex : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public IEnumerator enregistrementClicUrlCommunication(ElementCommunication inCommPelradex)
    {
        StatCommunicationPelradex statTemp = new StatCommunicationPelradex();

        LectureListVsVersionBDD lectureStat = gameObject.AddComponent<LectureListVsVersionBDD>();
        yield return StartCoroutine(lectureStat.lancerLecture("utilisation_comm_pelradex", inCommPelradex.ID.ToString()));
        try
        {
            // Indexing [0] throws on an empty JSON list, and reading ID on the next line throws if
            // that element is null. Either failure lands in the catch, which starts a new stat
            // with ID -1.
            statTemp = FonctionGeneral.recupListObjetApartirJson<StatCommunicationPelradex>(lectureStat.recupTableauJson())[0];
            int test = statTemp.ID;
        }
        catch (System.Exception)
        {
            statTemp = new StatCommunicationPelradex();
        }


        // si l'etablissement n'a pas encore ete ajoute a la stat on le rajoute et on enregistre
        if (Etablissement.etablissementActuel != null && !statTemp.listIdEtablissementClicUrl.Contains(Etablissement.etablissementActuel.ID))
        {
            // This is reached only when the ID is not yet listed, so repeat clicks trigger no
            // write.
            statTemp.listIdEtablissementClicUrl.Add(Etablissement.etablissementActuel.ID);
            statTemp.idCommPelradex = inCommPelradex.ID;
            AjouterCaseBDD addStatBDD = gameObject.AddComponent<AjouterCaseBDD>();
            // The size of the establishment list, which is the number of distinct clickers, goes
            // in as one of the numeric arguments.
            yield return StartCoroutine(addStatBDD.ecrireDansBDD("utilisation_comm_pelradex", statTemp.ID, JsonUtility.ToJson(statTemp), inCommPelradex.ID, true, true, statTemp.listIdEtablissementClicUrl.Count, 0));
        }
        
    }
}

[System.Serializable]
public class StatCommunicationPelradex
{
    /// <summary>
    /// Stays -1 when no existing row could be read.
    /// </summary>
    public int ID = -1;

    public int idCommPelradex = -1;

    public List<int> listIdEtablissementClicUrl = new List<int>();

}
