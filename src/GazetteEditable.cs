using System;
using System.Collections.Generic;

/// <summary>
/// Version éditable d'une gazette Pelradex (champ Gazette.gazetteEditable, enregistré avec elle) :
/// les pages de l'édition qui suivent celles que chaque établissement personnalise.
/// </summary>
[Serializable]
public class GazetteEditable
{
    public List<ElementGazetteEditable> listApres;

    /// <summary>
    /// Gazette Pelradex dont l'établissement personnalise la version éditable.
    /// </summary>
    public static Gazette gazettePelradexEnEdition;

    public GazetteEditable()
    {
        listApres = new List<ElementGazetteEditable>();
    }
}
