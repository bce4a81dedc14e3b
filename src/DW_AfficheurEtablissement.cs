/*
 * Row in the challenge editor that shows one establishment's name and holds its ID. The delete
 * button only destroys the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class DW_AfficheurEtablissement : MonoBehaviour
{
    /// <summary>
    /// Returned by recupIdEtablissement so whoever holds the row can collect the listed
    /// establishments.
    /// </summary>
    private int idEtablissement;
    public Text nomEtablissement;
    private DW_EditionDefi editionDefi;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(Etablissement inEtablissement, DW_EditionDefi inEditionDefi)
    {
        idEtablissement = inEtablissement.ID;
        editionDefi = inEditionDefi;
        if (inEtablissement != null)
        {
            nomEtablissement.text = inEtablissement.raisonSocial;
        }
    }

    public void clicSupprimerEtablissement()
    {
        Destroy(this.gameObject);
    }

    public int recupIdEtablissement()
    {
        return idEtablissement;
    }
}
