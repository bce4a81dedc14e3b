/*
 * Shows one title tile in the jukebox. init stores the title and shows its text and artists at
 * once, and affichageMedia later loads the first question element's media. A click makes the title
 * the current question and opens it full screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MR_AfficheurTitreJukebox : MonoBehaviour {

    public AfficheurBlocImageSon afficheurBloc;
    public Text affichageDesArtistes;
    public MR_AfficheurTitreFullScreen scriptAfficheurTitreFullScreen;

    public QuestionEnLigne localTitre;
    private DiffuseurSonAppli localDiffuseurSon;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void init(QuestionEnLigne inTitre, DiffuseurSonAppli inDiffuseurSon)
    {
        localTitre = inTitre;
        localDiffuseurSon = inDiffuseurSon;

        afficheurBloc.afficherTexte(localTitre.question[0], inDiffuseurSon, false,
                false, false, 0f, 0f, null);
        affichageDesArtistes.text = localTitre.recupArtisteTitre();
    }
    public IEnumerator affichageMedia()
    {
        // The jukebox awaits this one tile at a time, after every tile's text is already on
        // screen.
        yield return StartCoroutine(afficheurBloc.chargeBlocCoroutine(localTitre.question[0], localDiffuseurSon, false, false, 
            false, 0f, 0f, null));
    }

    public void clicSurAfficheur()
    {
        QuestionEnLigne.questionActuel = localTitre;

        scriptAfficheurTitreFullScreen.init(this);
    }
}
