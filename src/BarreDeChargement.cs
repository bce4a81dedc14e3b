/*
 * Drives a loading bar by moving the right edge (offsetMax.x) of the bar's RectTransform between
 * positionBarreMin and positionBarreMax and writing a progress label. The object stays hidden from
 * Awake until initPositionBarre stores the size in Ko, resets the bar and shows it.
 * adapterPourcentage then uses that stored size to choose a percentage label or a Ko-count label.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class BarreDeChargement : MonoBehaviour
{
	public float positionBarreMin;
	public float positionBarreMax;
	private const float centPourCent = 100f; 
	public GameObject barre;
	public Text affichePourcentage;
	public Text afficheInfoChargement;

	long tailleFichierEnKo;

	void Awake()
	{
		this.gameObject.SetActive(false);
	}

	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void cacherProgression()
	{
		this.gameObject.SetActive(false);
	}

	public void initPositionBarre(long inTailleFichier, string inInitTexte)
	{
		// Integer division: a size under 1000 gives 0 Ko, so this call shows "0/0 Ko" but
		// adapterPourcentage then switches to percentage mode.
		this.tailleFichierEnKo = inTailleFichier / 1000;
		if (inTailleFichier == 0)
		{
			this.affichePourcentage.text = "0 %";
		}
		else
		{
			this.affichePourcentage.text = "0/" + tailleFichierEnKo.ToString() + " Ko";
		}
		this.afficheInfoChargement.text = inInitTexte;
		RectTransform rt = this.barre.GetComponent<RectTransform>();
		rt.offsetMax = new Vector2(this.positionBarreMin, rt.offsetMax.y);
		this.gameObject.SetActive(true);
	}

	public void adapterPourcentageAvecCommentaire(float inPourcentage, string inInfoChargement)
	{
		afficheInfoChargement.text = inInfoChargement;
		adapterPourcentage(inPourcentage);
	}

	public void adapterPourcentage(float inPourcentage)
	{
		float positionBarre = 0;
		// With no size the input is read on a 0 to 100 scale; with a size it is a fraction of 1,
		// e.g. 0.25 of 2048 Ko shows 512/2048 Ko.
		if (this.tailleFichierEnKo == 0)
		{
			this.affichePourcentage.text = inPourcentage.ToString("0") + " %";
			positionBarre = this.positionBarreMin + (inPourcentage / BarreDeChargement.centPourCent) * (this.positionBarreMax - this.positionBarreMin);
		}
		else
		{
			this.affichePourcentage.text = ((int)(inPourcentage * this.tailleFichierEnKo)).ToString() + "/" + tailleFichierEnKo.ToString() + " Ko";
			positionBarre = this.positionBarreMin + inPourcentage * (this.positionBarreMax - this.positionBarreMin);
		}
		RectTransform rt = this.barre.GetComponent<RectTransform>();
		// An input of 100 or more pins the bar at positionBarreMax.
		if (inPourcentage < BarreDeChargement.centPourCent)
		{
			rt.offsetMax = new Vector2(positionBarre, rt.offsetMax.y);
		}
		else
		{
			rt.offsetMax = new Vector2(this.positionBarreMax, rt.offsetMax.y);
		}
	}
}
