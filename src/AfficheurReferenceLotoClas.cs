/*
 * Shows one card entry in a list and lets it be deleted while no ball has been drawn, removing its
 * number text from the shared used-number list and its entry from the shared display list.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfficheurReferenceLotoClas : MonoBehaviour
{
    public Text entreeNumero;
    public InputField entreeNomResident;
    public GameObject boutonSupprimerCartons;

    public void Awake()
    {
        // The button state is set once at Awake and is not updated later.
        if(infoLotoLotoClas.listBallDrawned.Count > 0)
        {
            boutonSupprimerCartons.SetActive(false);
        }
        else
        {
            boutonSupprimerCartons.SetActive(true);
        }
    }

    public void clicSupprimer()
    {
        ChoixCartonLotoClas.listNumeroDejaUtilisee.Remove(entreeNumero.text);
        ChoixCartonLotoClas.listAfficheurCarton.Remove(this);
        transform.parent = null;
        Destroy(gameObject);
    }
}
