/*
 * Holds serializable prospect data: a possible purchase date (null until set), an integer
 * potential level with constants 1 to 3 beside it (0 until set), and purchased products as
 * integers that line up with the produit_ constants.
 */
using System.Collections.Generic;

[System.Serializable]
public class DonneesProspe
{
	public DonneesProspe()
	{
		this.datePotentielAchat = null;
		this.niveauPotentielClient = 0;
		this.listProduitAchete = new List<int>();
	}

	public DateFiltre datePotentielAchat;

	public int niveauPotentielClient;

	public const int potentielAchat_Faible = 1;

	public const int potentielAchat_Moyen = 2;

	public const int potentielAchat_Fort = 3;

	public List<int> listProduitAchete;

	public const int produit_AbonnementBase = 0;

	public const int produit_JukeBox = 1;

	public const int produit_PelradexFamille = 2;

	public const int produit_RapportActivite = 3;

	public const int produit_Planning = 4;
}
