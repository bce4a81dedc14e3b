using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LectureGrosseTableBDD : MonoBehaviour
{
    private LectureListBDD          lectureListObjetBdd;
    private List<string>            listJsonRecup = new List<string>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update(){
        
    }

    public IEnumerator recupListObjetJSONDansGrosseTableBDD<T>(string inNomTable, List<T> listObjet, int inTailleMaxBufferObjet, string inNomDesElementsACharger, PopupChargement inPopupUp)
    {
        yield return StartCoroutine(recupListObjetJSONDansGrosseTableBDD(inNomTable, inTailleMaxBufferObjet, inNomDesElementsACharger, inPopupUp));
        for(int u = 0; u < listJsonRecup.Count; u++)
        {   
            if(listJsonRecup[u] != "" && listObjet != null){
                try{
                    T temp      = JsonUtility.FromJson<T>(listJsonRecup[u]);
                    if(temp     != null){ listObjet.Add(temp);}
                }catch (System.Exception ){
                    FonctionDebug.Log("Probleme JSON : " + listJsonRecup[u]);
                }
            }
        }
    }

    public IEnumerator recupListObjetJSONDansGrosseTableBDD(string inNomTable, int inTailleMaxBufferObjet, string inNomDesElementsACharger, PopupChargement inPopupUp)
    {
        inPopupUp.Open("Chargement ID "  + inNomDesElementsACharger  + "...");
        yield return 0;
        listJsonRecup = new List<string>();
        lectureListObjetBdd = gameObject.AddComponent<LectureListBDD>();

        //recupere tout les id de la base de donnees de cette table
        List<int> listIdDansTable = new List<int>();
        LectureListIdTableBDD lectureIdTableSql = gameObject.AddComponent<LectureListIdTableBDD>();
        yield return StartCoroutine(lectureIdTableSql.lancerLecture(listIdDansTable, inNomTable));
        FonctionDebug.Log(listIdDansTable.Count +" id trouve dans table " + inNomTable); 

        int numeroBloc = 1;
        while(listIdDansTable.Count > 0)//,.quand table pas chargee ou question dans buffer a recuperer
        {//tant qu'il reste une question dans la liste a recuperer
            inPopupUp.Open("Chargement " + inNomDesElementsACharger + " partie " + numeroBloc);
            numeroBloc ++;
            yield return 0;
            List<int> listIdAcharger = new List<int>();
            while(listIdDansTable.Count > 0 && listIdAcharger.Count < inTailleMaxBufferObjet){//on rempli le buffer avant d'envoyer la demande
                listIdAcharger.Add(listIdDansTable[0]);
                listIdDansTable.RemoveAt(0);
            }
            yield return StartCoroutine(lectureListObjetBdd.lancerLecture(inNomTable, FonctionGeneral.convertirListIntEnListString(listIdAcharger), false, InfoGeneral.adresseServer + "scriptCommun/obtenirListObjetBDDAvecFiltreDoublon.php"));
            try{//ca peut planter si la bdd distante est plus a jour que les fichier en local
                string[] tableauTemp = lectureListObjetBdd.recupTableauJson();
                FonctionDebug.Log("Temp recup : " + tableauTemp.Length);
                for(int c = 0; c < tableauTemp.Length; c++){
                    listJsonRecup.Add(tableauTemp[c]);
                }
            }catch(System.Exception ex){//si manque de la fiche dans la BDD distante ==> si ca a ete cree dans l'editeur.
                FonctionDebug.Log(ex.ToString());
            }
            
            
        }
        FonctionDebug.Log("Nb json recup : " + listJsonRecup.Count);
    }
}
