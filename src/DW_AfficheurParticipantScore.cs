/*
 * One ranking row: it writes the rank, participant name and total score. The background takes
 * couleurEtablissementActuel when the row is the establishment in use, otherwise couleurNormal.
 */
using UnityEngine;
using UnityEngine.UI;

public class DW_AfficheurParticipantScore : MonoBehaviour
{
    public Image imageFond;
    public Text afficheClassement;
    public Text afficheEtablissement;
    public Text afficheScore;
    public Color couleurNormal;
    public Color couleurEtablissementActuel; 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(ParticipantDefi inParticipant, int inClassement)
    {
        afficheClassement.text = inClassement.ToString();
        afficheEtablissement.text = inParticipant.nomParticipant;
        afficheScore.text = inParticipant.scoreTotal.ToString();
        // With no current establishment every row gets the normal colour.
        if (Etablissement.etablissementActuel == null || Etablissement.etablissementActuel.ID != inParticipant.idEtablissement)
        {
            imageFond.color = couleurNormal;
        } else
        {
            imageFond.color = couleurEtablissementActuel;
        }
    }
}
