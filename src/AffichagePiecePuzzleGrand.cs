/*
 * Shows one puzzle piece enlarged in a panel that stays hidden from Awake until a piece is
 * requested. On request it fits an inner frame to the puzzle image's aspect ratio inside the outer
 * frame, then has PiecePuzzle draw the masked piece at that frame's size.
 */
using UnityEngine;
using UnityEngine.UI;


public class AffichagePiecePuzzleGrand : MonoBehaviour
{
    public GameObject ensembleVisible;
    public RectTransform rectTransformAffichagePiece;
    public RectTransform rectTransformAffichagePieceBonFormat;
    public Image imageMask;
    public RectTransform rectMask;
    public Image imagePuzzle;

    public ToutesFormesPiecesPuzzle toutesFormesPiecesPuzzle;

    private void Awake()
    {
        // Hidden at load so nothing shows until afficherPiecePuzzle is first called, for example
        // when a tray piece is released.
        ensembleVisible.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void afficherPiecePuzzle(PiecePuzzle inPiecePuzzle)
    {
        ensembleVisible.SetActive(true);
        // The inner frame is resized before its rect is read on the next call, so the piece is
        // laid out against the aspect-corrected size rather than the raw outer frame.
        rectTransformAffichagePieceBonFormat.sizeDelta = FonctionGraphique.resizeCadrePourPreserveAspectImage(PiecePuzzle.imagePuzzleAffiche, new Vector2(rectTransformAffichagePiece.rect.width, rectTransformAffichagePiece.rect.height));

        PiecePuzzle.majAffichagePiecePuzzle(toutesFormesPiecesPuzzle, inPiecePuzzle, new Vector2(rectTransformAffichagePieceBonFormat.rect.width, rectTransformAffichagePieceBonFormat.rect.height), rectMask, imageMask, imagePuzzle);
    }
}
