/*
 * Describes one element of a puzzle equation: typeElement says whether it is an operator, variable
 * or constant, valeur holds its operator code or value, and the predicates classify it.
 */
using System;

[System.Serializable]
public class ElementOperationCasseTete {
	public int typeElement;
	/// <summary>
	/// At -1 it matches no operator code, so every operator predicate stays false until a code is
	/// assigned.
	/// </summary>
	public int valeur = -1;
	public int pointerVariable = -1;

	public const int TYPE_OPERATEUR = 0;
	public const int TYPE_VARIABLE = 1;
	public const int TYPE_CONSTANTE = 2;
	/// <summary>
	/// These aliases share values with the codes above, so a result element is simply a constant.
	/// </summary>
	public const int TYPE_ELEMENT_OPERATEUR = TYPE_OPERATEUR;
	public const int TYPE_ELEMENT_VARIABLE = TYPE_VARIABLE;
	public const int TYPE_ELEMENT_RESULTAT = TYPE_CONSTANTE;

	public const int OPERATEUR_EGALE = 0;
	public const int OPERATEUR_PLUS = 1;
	public const int OPERATEUR_MOINS = 2;
	public const int OPERATEUR_MULTIPLIE = 3;
	public const int OPERATEUR_DIVISE = 4;

	public bool estOperateurEgal() {
		// The type check matters because a variable or constant whose valeur is 0 would otherwise
		// count as the equals sign.
		return valeur == OPERATEUR_EGALE && typeElement == TYPE_OPERATEUR;
	}

	public bool estOperateurPlus() {
		return valeur == OPERATEUR_PLUS && typeElement == TYPE_OPERATEUR;
	}

	public bool estOperateurMoins() {
		return valeur == OPERATEUR_MOINS && typeElement == TYPE_OPERATEUR;
	}

	public bool estVariable() {
		return typeElement == TYPE_VARIABLE;
	}

	public bool estResultat() {
		return (typeElement == TYPE_CONSTANTE);
	}
}
