/*
 * Generates a puzzle. It configures the allowed operators and the factor range for the chosen
 * difficulty, draws the hidden variable values, and builds four fixed equations over them with
 * OperationCasseTete.creationOperation. All state is static. construction must set
 * operateurAutorise and the multiplier range before building operations, because creationOperation
 * reads them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CasseTeteChiffre
{
    /// <summary>
    /// Hidden values, indexed by the pointerVariable of variable elements.
    /// </summary>
    public static List<int> listVariableAtrouver = new List<int>(); // Création variable

    public static List<OperationCasseTete> listOperations = new List<OperationCasseTete>();

    /// <summary>
    /// Chosen before construction runs, and also read by creationOperation and by the display code.
    /// </summary>
    public static int niveauDifficulte = NIVEAU_MOYEN;
    public static int nbVariableAtrouver = NB_VARIABLE_MOYEN;
    public const int NIVEAU_FACILE = 0;
    public const int NIVEAU_MOYEN = 1;
    public const int NIVEAU_DIFFICILE = 2;

    static int[] operateurAutoriseFacile = { OperationCasseTete.OPERATEUR_PLUS };
    static int[] operateurAutoriseMoyen = { OperationCasseTete.OPERATEUR_PLUS, OperationCasseTete.OPERATEUR_MOINS };
    static int[] operateurAutoriseDifficile = { OperationCasseTete.OPERATEUR_PLUS, OperationCasseTete.OPERATEUR_MOINS };
    /// <summary>
    /// Points at one of the three arrays above; it is null until construction runs.
    /// </summary>
    public static int[] operateurAutorise;
    const int NB_VARIABLE_FACILE = 3;
    const int NB_VARIABLE_MOYEN = 3;
    const int NB_VARIABLE_DIFFICILE = 3;
    const int VALEUR_MINIMUM_CHIFFRE = 1;
    const int VALEUR_MAXIMUM_CHIFFRE = 10;


    public static void construction()
    {
        // ==== Configuration en fonction du niveau de difficulté ====

        if (niveauDifficulte == NIVEAU_FACILE)
        {
            // On peut seulment ajouter
            operateurAutorise = operateurAutoriseFacile;

            // Il y a 3 variables a déterminer
            nbVariableAtrouver = NB_VARIABLE_FACILE;

            // les factteurs peuvent aller de 1 a 1(pas de facteur)
            OperationCasseTete.valeurMinimumMultiplicateur = OperationCasseTete.VALEUR_MINIMUM_MULTIPLICATEUR_FACILE;
            OperationCasseTete.valeurMaximumMultiplicateur = OperationCasseTete.VALEUR_MAXIMUM_MULTIPLICATEUR_FACILE;
        }
        else if (niveauDifficulte == NIVEAU_MOYEN)
        {
            // On peut ajouter et soustraire
            operateurAutorise = operateurAutoriseMoyen;

            // Il y a 3 variables a déterminer
            nbVariableAtrouver = NB_VARIABLE_MOYEN;

            OperationCasseTete.valeurMinimumMultiplicateur = OperationCasseTete.VALEUR_MINIMUM_MULTIPLICATEUR_MOYEN;
            OperationCasseTete.valeurMaximumMultiplicateur = OperationCasseTete.VALEUR_MAXIMUM_MULTIPLICATEUR_MOYEN;
        }
        else if (niveauDifficulte == NIVEAU_DIFFICILE)
        {
            // On peut ajouter et soustraire
            operateurAutorise = operateurAutoriseDifficile;

            // Il y a 3 variables a déterminer
            nbVariableAtrouver = NB_VARIABLE_DIFFICILE;

            OperationCasseTete.valeurMinimumMultiplicateur = OperationCasseTete.VALEUR_MINIMUM_MULTIPLICATEUR_DIFFICILE;
            OperationCasseTete.valeurMaximumMultiplicateur = OperationCasseTete.VALEUR_MAXIMUM_MULTIPLICATEUR_DIFFICILE;
        }


        // ==== Génération des variables et des opérations ====

        listVariableAtrouver.Clear();
        // Unity's integer Random.Range excludes its upper bound, so the values lie in 1..9.
        for (int i = 0; i < nbVariableAtrouver; i++)
        {
            listVariableAtrouver.Add(Random.Range(VALEUR_MINIMUM_CHIFFRE, VALEUR_MAXIMUM_CHIFFRE));
        }

        // Détection des cas égaux
        bool CasEgaux = true;
        for (int i = 1; i < listVariableAtrouver.Count; i++)
        {
            if (listVariableAtrouver[i - 1] != listVariableAtrouver[i])
            {
                CasEgaux = false;
                break;
            }
        }
        // If all values are equal, the first is moved by one so that at least two differ: [5,5,5]
        // becomes [4,5,5] and [1,1,1] becomes [2,1,1].
        if (CasEgaux == true)
        {
            if (listVariableAtrouver[0] > VALEUR_MINIMUM_CHIFFRE)
            {
                listVariableAtrouver[0] = listVariableAtrouver[0] - 1;
            }
            else
            {
                listVariableAtrouver[0] = listVariableAtrouver[0] + 1;
            }
        }


        listOperations.Clear();

        // Fixed chain of equations: v0 alone, v0 with v1, v1 with v2, then all three. Sizes 3, 5,
        // 5 and 7 hold one, two, two and three variables. Randomising is off, so each equation
        // keeps the layout variable, operator, ..., =, result.
        listOperations.Add(OperationCasseTete.creationOperation(OperationCasseTete.TAILLE_1_OPERATION, new List<int> { 0 }, false));
        listOperations.Add(OperationCasseTete.creationOperation(OperationCasseTete.TAILLE_2_OPERATION, new List<int> { 0, 1 }, false));
        listOperations.Add(OperationCasseTete.creationOperation(OperationCasseTete.TAILLE_2_OPERATION, new List<int> { 1, 2 }, false));
        listOperations.Add(OperationCasseTete.creationOperation(OperationCasseTete.TAILLE_3_OPERATION, new List<int> { 0, 1, 2 }, false));

    }

}
