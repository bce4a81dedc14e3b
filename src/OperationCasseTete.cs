/*
 * Holds one equation as an array of elements that alternate variable terms and operators, and
 * builds random equations. creationOperation places variables on even slots and operators on odd
 * slots, with = just before the final result slot. For easy and medium levels it then caps the sum
 * of factors, optionally shuffles the slots, and finally solves for the result using the values in
 * CasseTeteChiffre. recupTexte writes the equation out, repeating each variable's value by its
 * factor. Both depend on CasseTeteChiffre.listVariableAtrouver, and creation also depends on the
 * multiplier range and operator set configured by CasseTeteChiffre.construction.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class OperationCasseTete
{
    public const int VALEUR_MINIMUM_MULTIPLICATEUR_FACILE = 1;
    public const int VALEUR_MINIMUM_MULTIPLICATEUR_MOYEN = 2;
    public const int VALEUR_MINIMUM_MULTIPLICATEUR_DIFFICILE = 2;
    public const int VALEUR_MAXIMUM_MULTIPLICATEUR_FACILE = 1;
    public const int VALEUR_MAXIMUM_MULTIPLICATEUR_MOYEN = 3;
    public const int VALEUR_MAXIMUM_MULTIPLICATEUR_DIFFICILE = 9;
    public const int OPERATEUR_EGAL = 0;
    public const int OPERATEUR_PLUS = 1;
    public const int OPERATEUR_MOINS = 2;
    /// <summary>
    /// Array lengths for one, two or three variables: each extra variable adds an operator, and
    /// every equation also holds = and the result.
    /// </summary>
    public const int TAILLE_1_OPERATION = 3;
    public const int TAILLE_2_OPERATION = 5;
    public const int TAILLE_3_OPERATION = 7;
    /// <summary>
    /// Set by CasseTeteChiffre.construction. When factors are drawn with Random.Range the upper
    /// bound is exclusive, so (2, 9) gives 2..8.
    /// </summary>
    public static int valeurMinimumMultiplicateur = 1;
    public static int valeurMaximumMultiplicateur = 1;
    public ElementOperationCasseTete[] tableauElements;

    /// <summary>
    /// Returns an empty string when the factors of the variables add up to more than 3. Otherwise
    /// each variable is written as its value repeated factor times. Copies are joined by + when the
    /// variable is first or follows + or =, and by - otherwise. Example with v0=4 and v1=3: [2·v0,
    /// +, 1·v1, =, 11] gives "4 + 4 + 3 = 11".
    /// </summary>
    public string recupTexte()
    {
        string localTexte = "";

        int nbVariableDansOperation = 0;
        for (int i = 0; i < tableauElements.Length; i++)
        {
            if (tableauElements[i].estVariable() == true) 
            { 
                nbVariableDansOperation += tableauElements[i].valeur;
            }
        }
        if (nbVariableDansOperation <= 3)
        {
            for (int i = 0; i < tableauElements.Length; i++)
            {
                if (tableauElements[i].typeElement == ElementOperationCasseTete.TYPE_ELEMENT_OPERATEUR)
                {
                    if (tableauElements[i].valeur == OPERATEUR_EGAL)
                    {
                        localTexte = localTexte + "= ";
                    }
                    else if (tableauElements[i].valeur == OPERATEUR_PLUS)
                    {
                        localTexte = localTexte + "+ ";
                    }
                    else if (tableauElements[i].valeur == OperationCasseTete.OPERATEUR_MOINS)
                    {
                        localTexte = localTexte + "- ";
                    }
                }
                else if (tableauElements[i].estVariable() == true)
                {
                    localTexte = localTexte + CasseTeteChiffre.listVariableAtrouver[tableauElements[i].pointerVariable].ToString() + " ";
                    for (int y = 1; y < tableauElements[i].valeur; y++)
                    {
                        string opperateur = "-";
                        if (i == 0 || tableauElements[i-1].estOperateurPlus() == true || tableauElements[i-1].estOperateurEgal() == true)
                        {
                            opperateur = "+ ";
                        }
                        localTexte = localTexte + opperateur + CasseTeteChiffre.listVariableAtrouver[tableauElements[i].pointerVariable].ToString() + " ";
                    }   
                }
                else
                {
                    // Result elements are written by value, with no trailing space.
                    localTexte = localTexte + tableauElements[i].valeur.ToString();
                }
            }
        }


        return localTexte;
    }

    /// <summary>
    /// Variables fill slots 0, 2 and 4 in list order, and the last slot is set as the result
    /// afterwards, so inPointerVariable needs (inTailleOperation - 1) / 2 entries.
    /// </summary>
    public static OperationCasseTete creationOperation(int inTailleOperation, List<int> inPointerVariable, bool inRandomiser = true)
    {
         OperationCasseTete localOperation = new OperationCasseTete();
        localOperation.tableauElements = new ElementOperationCasseTete[inTailleOperation];

        // Creer la partie variable
        for (int i = 0; i < inPointerVariable.Count; i++)
        {
            localOperation.tableauElements[i * 2] = new ElementOperationCasseTete();
            // The factor is drawn with an exclusive upper bound. When min equals max, as at the
            // easy level (1, 1), Unity returns 1.
            localOperation.tableauElements[i * 2].valeur = Random.Range(valeurMinimumMultiplicateur, valeurMaximumMultiplicateur);
            localOperation.tableauElements[i * 2].pointerVariable = inPointerVariable[i];
            localOperation.tableauElements[i * 2].typeElement = ElementOperationCasseTete.TYPE_ELEMENT_VARIABLE;
        }

        // Creer clooe de la partie résultat
        localOperation.tableauElements[inTailleOperation - 1] = new ElementOperationCasseTete();
        localOperation.tableauElements[inTailleOperation - 1].typeElement = ElementOperationCasseTete.TYPE_ELEMENT_RESULTAT;
        localOperation.tableauElements[inTailleOperation - 1].valeur = 0;

        // Creer les operateurs
        for (int i = 1; i < localOperation.tableauElements.Length; i += 2)
        {
            localOperation.tableauElements[i] = new ElementOperationCasseTete();
            localOperation.tableauElements[i].typeElement = ElementOperationCasseTete.TYPE_ELEMENT_OPERATEUR;
            if (i == (localOperation.tableauElements.Length - 2))
            {
                localOperation.tableauElements[i].valeur = OPERATEUR_EGAL;
            }
            else
            {
                localOperation.tableauElements[i].valeur = CasseTeteChiffre.operateurAutorise[Random.Range(0, CasseTeteChiffre.operateurAutorise.Length)];
            }
        }
        // Easy and medium cap the total of factors at 3, which matches the threshold in recupTexte
        // and the repeated-icon display. A total of 1 is only possible for the one-variable
        // equation, since every factor is at least 1. In that case its factor is redrawn with an
        // inclusive upper bound, giving 2 or 3 at medium.
        if (CasseTeteChiffre.niveauDifficulte == CasseTeteChiffre.NIVEAU_FACILE || CasseTeteChiffre.niveauDifficulte == CasseTeteChiffre.NIVEAU_MOYEN)
        {
            int totalOperationVariable0 = 0;
            for (int i = 0; i < localOperation.tableauElements.Length; i++)
            {
                if (localOperation.tableauElements[i].typeElement == ElementOperationCasseTete.TYPE_ELEMENT_VARIABLE)
                {
                    totalOperationVariable0 = totalOperationVariable0 + localOperation.tableauElements[i].valeur;
                }
            }
            if (totalOperationVariable0 <= 1)
            {
                localOperation.tableauElements[0].valeur = Random.Range(valeurMinimumMultiplicateur, valeurMaximumMultiplicateur+1);
            }
            else if (totalOperationVariable0 > 3)
            {
                // la moyenne est un 1, on ne harmonise avec un autre facteur
                if (inTailleOperation == OperationCasseTete.TAILLE_2_OPERATION)
                {
                    // With two variables over the cap, one factor is set to 1 and the other is
                    // drawn from min up to 2. For example, medium factors 2 and 2 become 1 and 2,
                    // a total of 3.
                    if (valeurMaximumMultiplicateur == VALEUR_MAXIMUM_MULTIPLICATEUR_FACILE )
                    {
                        localOperation.tableauElements[0].valeur = 1;
                        localOperation.tableauElements[2].valeur = 1;
                    }
                    else if (Random.Range(0, 2) == 1)
                    {
                        localOperation.tableauElements[0].valeur = 1;
                        localOperation.tableauElements[2].valeur = Random.Range(valeurMinimumMultiplicateur, 3);
                    }
                    else
                    {
                        localOperation.tableauElements[0].valeur = Random.Range(valeurMinimumMultiplicateur, 3);
                        localOperation.tableauElements[2].valeur = 1;
                    }
                }
                else
                { 
                    // With three variables over the cap, all get factor 1, a total of 3.
                    localOperation.tableauElements[0].valeur = 1;
                    localOperation.tableauElements[2].valeur = 1;
                    localOperation.tableauElements[4].valeur = 1;
                }
            }
        }
        // Mélanger les opérations
        if (inRandomiser == true)
        {
            // Shuffling moves operators among odd slots, and variables plus the result among even
            // slots, so = and the result can land anywhere within their parity. The entries placed
            // are the values returned by fonctionGeneral.Clone.
            List<ElementOperationCasseTete> listElementVariable = new List<ElementOperationCasseTete>();
            List<ElementOperationCasseTete> listElementOperateur = new List<ElementOperationCasseTete>();

            for (int i = 0; i < localOperation.tableauElements.Length; i++)
            {

                if (localOperation.tableauElements[i].typeElement == ElementOperationCasseTete.TYPE_ELEMENT_OPERATEUR)
                {
                    listElementOperateur.Add(fonctionGeneral.Clone(localOperation.tableauElements[i]));
                }
                else
                {
                    listElementVariable.Add(fonctionGeneral.Clone(localOperation.tableauElements[i]));
                }
            }
            int curseurOperateur = 1;
            while (listElementOperateur.Count > 0 && curseurOperateur < localOperation.tableauElements.Length)
            {
                int pointer = Random.Range(0, listElementOperateur.Count);
                localOperation.tableauElements[curseurOperateur] = listElementOperateur[pointer];
                curseurOperateur = curseurOperateur + 2;
                listElementOperateur.RemoveAt(pointer);
            }

            int curseurVariable = 0;
            while (listElementVariable.Count > 0 && curseurVariable < localOperation.tableauElements.Length)
            {
                int pointer = Random.Range(0, listElementVariable.Count);
                localOperation.tableauElements[curseurVariable] = listElementVariable[pointer];
                curseurVariable = curseurVariable + 2;
                listElementVariable.RemoveAt(pointer);
            }

        }

        // Résoudre l'opération
        int total = 0;
        // Solves by scanning left to right. Variable terms before = add to totalGauche and those
        // after it add to totalDroite, each negated when the operator before it is -.
        // resultatApresEgal records which side of = the result sits on.
        int signeEgal = 0;
        int totalGauche = 0;
        int totalDroite = 0;
        int resultatApresEgal = 0;
        int positionPointerElementOperationResultat = 0;
        for (int i = 0; i < localOperation.tableauElements.Length; i++)
        {
            if (localOperation.tableauElements[i].typeElement == ElementOperationCasseTete.TYPE_ELEMENT_OPERATEUR)
            {
                if (localOperation.tableauElements[i].valeur == OperationCasseTete.OPERATEUR_EGAL)
                {
                    signeEgal = 1; // Vrai
                }
            }
            else if (localOperation.tableauElements[i].typeElement == ElementOperationCasseTete.TYPE_ELEMENT_RESULTAT)
            {
                resultatApresEgal = signeEgal;
                positionPointerElementOperationResultat = i;
            }
            else if (localOperation.tableauElements[i].typeElement == ElementOperationCasseTete.TYPE_ELEMENT_VARIABLE)
            {
                int variableValueResult = localOperation.tableauElements[i].valeur * CasseTeteChiffre.listVariableAtrouver[localOperation.tableauElements[i].pointerVariable];
                if (i > 0 && localOperation.tableauElements[i - 1].typeElement == ElementOperationCasseTete.TYPE_ELEMENT_OPERATEUR)
                {
                    if (localOperation.tableauElements[i - 1].valeur == OPERATEUR_MOINS)
                    {
                        variableValueResult = -variableValueResult;
                    }
                }
                if (signeEgal == 0)
                {
                    totalGauche = totalGauche + variableValueResult;
                }
                else
                {
                    totalDroite = totalDroite + variableValueResult;
                }
            }
        }

        // With the result on the right, R = left - right. With the result on the left, the flip
        // below turns this into right - left. Example: 5 + R = 2 gives 2 - 5 = -3.
        total = totalGauche - totalDroite;

        // Corection de la valeur
        if (resultatApresEgal == 0)
        {// Si le résultat est a gauche (Resultat = Var0 + Var1)
            total = -total;
        }
        // A negative result preceded by + or - (never =, whose code is 0) flips that operator and
        // the sign. Continuing the example, + becomes - and R = 3, giving 5 - 3 = 2. A negative
        // result right after = stays negative.
        if (total < 0 && positionPointerElementOperationResultat > 0 && localOperation.tableauElements[positionPointerElementOperationResultat-1].valeur != 0)
        {// Si le résultat est négatif, on inverse l'opérateur qui le précède
            if (localOperation.tableauElements[positionPointerElementOperationResultat-1].valeur == OPERATEUR_PLUS)
            {
                localOperation.tableauElements[positionPointerElementOperationResultat - 1].valeur = OPERATEUR_MOINS;
                total = -total;
            }
            else if (localOperation.tableauElements[positionPointerElementOperationResultat - 1].valeur == OPERATEUR_MOINS)
            {
                localOperation.tableauElements[positionPointerElementOperationResultat - 1].valeur = OPERATEUR_PLUS;
                total = -total;
            }
        }
        localOperation.tableauElements[positionPointerElementOperationResultat].valeur = total;

        // debuggage
        string debugeTexte = "";
        // Builds a log line that shows factor x value for each variable, for example "2x4 + 1x3 =
        // 11".
        for (int i = 0; i < localOperation.tableauElements.Length; i++)
        {
            if (localOperation.tableauElements[i].typeElement == ElementOperationCasseTete.TYPE_ELEMENT_OPERATEUR)
            {
                if (localOperation.tableauElements[i].valeur == OPERATEUR_PLUS)
                {
                    debugeTexte = debugeTexte + "+ ";
                }
                else if (localOperation.tableauElements[i].valeur == OPERATEUR_MOINS)
                {
                    debugeTexte = debugeTexte + "- ";
                }
                else if (localOperation.tableauElements[i].valeur == OPERATEUR_EGAL)
                {
                    debugeTexte = debugeTexte + "= ";
                }
            }
            else if (localOperation.tableauElements[i].typeElement == ElementOperationCasseTete.TYPE_ELEMENT_RESULTAT)
            {
                debugeTexte = debugeTexte + localOperation.tableauElements[i].valeur.ToString() + " ";
            }
            else if (localOperation.tableauElements[i].typeElement == ElementOperationCasseTete.TYPE_ELEMENT_VARIABLE)
            {
                debugeTexte = debugeTexte + localOperation.tableauElements[i].valeur.ToString() + "x" + CasseTeteChiffre.listVariableAtrouver[localOperation.tableauElements[i].pointerVariable].ToString() + " ";
            }
        }
        FonctionDebug.Log("Operation : " + debugeTexte);

        return localOperation;
    }

}
