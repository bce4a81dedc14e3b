using System;

/// <summary>
/// Page (ou double page) de l'édition Pelradex d'une gazette éditable, placée après les pages de
/// l'établissement. Les entiers sont les index des listes déroulantes de l'éditeur.
/// </summary>
[Serializable]
public class ElementGazetteEditable
{
    public string nom;
    public bool obligatoire;    // l'établissement ne peut pas la retirer
    public int nbPage;          // 0 : page simple, 1 : double page
    public int clP1;            // couleur de la page 1
    public int clP2;            // couleur de la page 2

    public ElementGazetteEditable()
    {
        nom = "";
        obligatoire = false;
        nbPage = 0;
        clP1 = 0;
        clP2 = 0;
    }
}
