/*
 * Posts a login object as JSON to a PHP script whose full URL the caller supplies. The table is
 * always utilisateur, and the form also carries the URL of the module's image folder and
 * InfoGeneral's connection fields. The reply text ends up in the shared InfoMC.retourServer once
 * attenteRetourPhp has waited on the request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Mc_MdpUtilisateurOublierBDD : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator envoyerEmailUtilisateur(Mc_ObjetLogin objetLogin, string inScriptUtilise)
    {
        WWWForm form = new WWWForm();
        form.AddField("OBJET_LOGIN", JsonUtility.ToJson(objetLogin));
        form.AddField("nomTable", "utilisateur");
        form.AddField("adresseImagesModuleDeConnexion", InfoGeneral.adresseServer + "ModuleDeConnexion/images/");

        form.AddField("nomServeur", InfoGeneral.nomServerDb);
        form.AddField("nomUtilisateur", InfoGeneral.nomUserBdd);
        form.AddField("motDePasse", InfoGeneral.mdpBdd);
        form.AddField("nomBdd", InfoGeneral.nomBdd);

        WWW w = new WWW(inScriptUtilise, form);

        yield return StartCoroutine(attenteRetourPhp(w));
    }

    private IEnumerator attenteRetourPhp(WWW w)
    {
        yield return w;

        InfoMC.retourServer = w.text;

    }

}
