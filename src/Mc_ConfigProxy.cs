/*
 * Lets the user edit the proxy host and port, test a connection with them and keep them. init
 * shows the panel filled with the values held in FonctionServeur. clicValider runs testConnexion,
 * which writes the fields back to FonctionServeur and checks connectivity. Only on success are the
 * values also copied into InfoEU.espaceUtilisateur.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mc_ConfigProxy : MonoBehaviour
{
    public GameObject ensembleVisible;
    public InputField entreeProxy;
    public InputField entreePort;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void init()
    {
        ensembleVisible.SetActive(true);
        entreeProxy.text = FonctionServeur.proxyChoisi;
        entreePort.text = FonctionServeur.portChoisi;
    }

    public void clicValider()
    {
        StartCoroutine(testConnexion());
    }

    IEnumerator testConnexion()
    {
        popupChargement.Open();
        // Yields one frame so the loading popup is drawn before the synchronous connectivity check
        // runs in the same frame.
        yield return 0;
        // The typed values are stored here before the check and stay in FonctionServeur even when
        // the check fails.
        FonctionServeur.proxyChoisi = entreeProxy.text;
        FonctionServeur.portChoisi = entreePort.text;
        if (fonctionGeneral.CheckForInternetConnection())
        {
            // An empty proxy field selects the no-proxy message; in both cases the panel is hidden
            // only when the success dialog is closed.
            if(FonctionServeur.proxyChoisi == "")
            {
                dialog.Open("Connexion sans proxy réussie", delegate
                {
                    ensembleVisible.SetActive(false);
                });
            }
            else
            {
                dialog.Open("Connexion avec proxy réussie", delegate
                {
                    ensembleVisible.SetActive(false);
                });
            }
            InfoEU.espaceUtilisateur.proxyUsed = entreeProxy.text;
            InfoEU.espaceUtilisateur.portUsed = entreePort.text;
        }
        else
        {
            dialog.Open("Connexion à pelradex impossible", delegate { });
        }
        popupChargement.ClosePanel();
    }
}
