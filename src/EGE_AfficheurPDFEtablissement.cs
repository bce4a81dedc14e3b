/*
 * One entry in an establishment PDF list: init shows the PDF name as text and keeps it together
 * with the owning chooser, and a click sends that name back to the chooser's clicChoixPDF.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EGE_AfficheurPDFEtablissement : MonoBehaviour
{
    public Text afficheurNomPDF;

    private string localNomPDF = "";

    private EGE_ChoixPDFEtablissement scriptChoixPDFEtablissement;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator init(string inNomPDF, EGE_ChoixPDFEtablissement inChoixPDFEtablissement)
    {
        localNomPDF = inNomPDF;
        scriptChoixPDFEtablissement = inChoixPDFEtablissement;

        afficheurNomPDF.text = inNomPDF;

        yield break;
    }

    public void clicSurPDF()
    {
        scriptChoixPDFEtablissement.clicChoixPDF(localNomPDF);
    }

}
