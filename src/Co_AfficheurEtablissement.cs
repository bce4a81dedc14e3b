/*
 * Shows one targeted establishment's name in the edit screen and keeps its ID. The delete button
 * destroys the row, and the editor reads recupIdEtablissement only from rows still alive when
 * saving.
 */
using UnityEngine;
using UnityEngine.UI;

public class Co_AfficheurEtablissement : MonoBehaviour
{
    public Text nomEtablissement;
    // local données :
    int idEtablissement;

    Co_EditionElementCommunication scriptEditionElementCommuncation;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(Etablissement inEtablissement, Co_EditionElementCommunication inEditionElementCommunication) {
        idEtablissement = inEtablissement.ID;
        scriptEditionElementCommuncation = inEditionElementCommunication;

        if (inEtablissement != null)
        {
            nomEtablissement.text = inEtablissement.raisonSocial;
        }
        
    }

    public void clicSupprimerEtablissement() {
        // A destroyed row then compares equal to null in Unity, which is how the editor skips it
        // at save.
        Destroy(this.gameObject);
    }

    public int recupIdEtablissement()
    {
        return idEtablissement;
    }
}
