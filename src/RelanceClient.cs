/*
 * Sets three exclusive static flags from the establishment's contract end date: overdue, renewal
 * pending within 15 days, or renewal quote available within 60 days. Every call resets all three
 * first. They stay false unless the app is a client outside a trial, an establishment exists with
 * a chosen end date, and the renewal quote name is non-empty.
 */
using UnityEngine;

public class RelanceClient
{
	public static bool enAttenteRenouvellement;
	public static bool enRetardDePaiement;
	public static bool devisRenouvellementAccessible;

	public static void calculSiEnAttenteDeRenouvellement() 
	{
	}

	public static void calculSiEnAttenteDeRenouvellementOuRetartDePaiement()
	{
		enAttenteRenouvellement = false;
		enRetardDePaiement = false;
		devisRenouvellementAccessible = false;
		if (AccesAppli.estClient()
			&& !AccesAppli.periodeDessaiEnCours()
            && Etablissement.etablissementActuel != null
            && Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis != null
            && DateFiltre.verifDateChoisi(Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis)
			&& Etablissement.etablissementActuel.nomDevisRenouvellement != "")
		{
			if (DateFiltre.date1StrictementPlusAncienne(Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis, DateFiltre.dateAujourdhui))
			{
				enRetardDePaiement = true;
			}
			else if (DateFiltre.jourDate1MoinDate2(Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis, DateFiltre.dateAujourdhui) <= 15)
			{
				enAttenteRenouvellement = true;
			}
			else if (DateFiltre.jourDate1MoinDate2(Etablissement.etablissementActuel.facturation.dateFinEngagementPrecis, DateFiltre.dateAujourdhui) <= 60)
			{
				devisRenouvellementAccessible = true;
			}
		}
	}
}
