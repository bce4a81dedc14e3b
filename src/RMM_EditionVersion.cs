/*
 * Binds one VersionRemueMeninge to a date picker and a name field: init copies the record into the
 * widgets, and recupVersion builds a new record from their current values instead of changing the
 * one passed to init.
 */
using UnityEngine;
using UnityEngine.UI;

public class RMM_EditionVersion : MonoBehaviour
{

    public ChoixDate choixDate;
    public InputField nomVersion;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(VersionRemueMeninge inVersionRemueMeninge)
    {
        choixDate.init(inVersionRemueMeninge.date);
        nomVersion.text = inVersionRemueMeninge.nom;
    }

    public VersionRemueMeninge recupVersion()
    {
        VersionRemueMeninge localVersionRemueMeninge = new VersionRemueMeninge();
        localVersionRemueMeninge.date = choixDate.recupDate();
        localVersionRemueMeninge.nom = nomVersion.text;

        return localVersionRemueMeninge;
    }
}
