/*
 * Cuts the displayed puzzle image into an n-by-n grid of pieces and places UI masks and image
 * offsets so that each piece shows its own region of the image in its own shape.
 * decompositionImageEnPiecePuzzle fills the static listPiecePuzzle with pieces whose numero is the
 * row-major index and whose offsets are the grid column and row. majAffichagePiecePuzzle then
 * takes the piece's shape from ToutesFormesPiecesPuzzle by numero, sizes and rotates the mask
 * through majMaskPiecePuzzle, and shifts the full-size image behind it. The statics
 * imagePuzzleAffiche and listPiecePuzzle are shared by every displayer and cleared by
 * resetDonneesStatics, and QuestionPuzzle.nbDecompostionChoisi must match the n used to build the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PiecePuzzle
{
    /// <summary>
    /// Row-major index in the grid; it also selects the shape in listFormesPiecesPuzzle and is the
    /// slot the piece must occupy in the solved puzzle.
    /// </summary>
    public int numero;
    /// <summary>
    /// offsetX is the piece's column and offsetY its row, each from 0 to n-1.
    /// </summary>
    public int offsetX;
    public int offsetY;

    /// <summary>
    /// -1 means no position yet; the constructor sets it back to -1 as well.
    /// </summary>
    public int positionDejaPlace = -1;
    /// <summary>
    /// Shared by all pieces; set to the question image before decomposition and read each time a
    /// piece is drawn.
    /// </summary>
    public static Sprite imagePuzzleAffiche = null;
    public static float largeurImagePuzzle = 0;
    public static float hauteurImagePuzzle = 0;

    public static List<PiecePuzzle> listPiecePuzzle = new List<PiecePuzzle>();

    public static void resetDonneesStatics()
    {
        imagePuzzleAffiche = null;
        largeurImagePuzzle = 0;
        hauteurImagePuzzle = 0;
        listPiecePuzzle.Clear();
    }

    public PiecePuzzle(int inNumero, int inOffsetX, int inOffsetY)
    {
        numero = inNumero;
        offsetX = inOffsetX;
        offsetY = inOffsetY;
        positionDejaPlace = -1;
    }

    /// <summary>
    /// Rebuilds the list with n*n pieces. With n = 3, compt 5 gives numero 5, offsetX 5 % 3 = 2 and
    /// offsetY 5 / 3 = 1, the third column of the second row; n of 0 or less leaves the list empty.
    /// </summary>
    public static void decompositionImageEnPiecePuzzle(Sprite inSprite, int inNBDecomposition)
    {
        listPiecePuzzle.Clear();
        for (int compt = 0; compt < inNBDecomposition * inNBDecomposition; compt++)
        {
            listPiecePuzzle.Add(new PiecePuzzle(compt, compt % inNBDecomposition, compt / inNBDecomposition));
        }
    }

    public static void majAffichagePiecePuzzle(ToutesFormesPiecesPuzzle toutesFormesPiecesPuzzle, PiecePuzzle inPiecePuzzle, Vector2 inTailleAfficheur, RectTransform outRectMask, Image outImageMask, Image outImagePuzzle)
    {
        FormePiecePuzzle localFormePiecePuzzle = null;
        // The shape is looked up by numero only when that index is inside the active shape list;
        // otherwise it stays null.
        if (inPiecePuzzle.numero < toutesFormesPiecesPuzzle.listFormesPiecesPuzzle.Count)
        {
            localFormePiecePuzzle = toutesFormesPiecesPuzzle.listFormesPiecesPuzzle[inPiecePuzzle.numero];
        }
        // The mask is sized, rotated and positioned first; the image placement below uses the same
        // shape values.
        majMaskPiecePuzzle(toutesFormesPiecesPuzzle, inPiecePuzzle, inTailleAfficheur, outRectMask, outImageMask);

        if (localFormePiecePuzzle != null)
        {
            outImagePuzzle.rectTransform.rotation = Quaternion.Euler(0, 0, 0f);
        }
        outImagePuzzle.sprite = imagePuzzleAffiche;
        outImagePuzzle.color = Color.white;

        // The image is drawn at n times the cell size, the whole picture, and the anchoredPosition
        // below shifts it so this piece's cell falls under the mask.
        outImagePuzzle.rectTransform.sizeDelta = new Vector2(inTailleAfficheur.x * QuestionPuzzle.nbDecompostionChoisi, inTailleAfficheur.y * QuestionPuzzle.nbDecompostionChoisi);
        // For 90 and 270 degrees the mask is turned a quarter, so the axes swap: the x term uses
        // offsetY and the cell height, and the y term uses offsetX and the cell width.
        if (localFormePiecePuzzle.rotationPiece == 90f || localFormePiecePuzzle.rotationPiece == 270f)
        {
            if (localFormePiecePuzzle.rotationPiece == 90f)
            {
                outImagePuzzle.rectTransform.anchoredPosition = new Vector2(-(localFormePiecePuzzle.decalageX * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageY / 2 - inTailleAfficheur.y / 2 + inTailleAfficheur.y * QuestionPuzzle.nbDecompostionChoisi / 2 - inPiecePuzzle.offsetY * inTailleAfficheur.y),
                                                                -(localFormePiecePuzzle.decalageY * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageX / 2 - inTailleAfficheur.x / 2 + inTailleAfficheur.x * QuestionPuzzle.nbDecompostionChoisi / 2 - inPiecePuzzle.offsetX * inTailleAfficheur.x));
            }
            else
            {
                outImagePuzzle.rectTransform.anchoredPosition = new Vector2(-localFormePiecePuzzle.decalageX * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageY / 2 - inTailleAfficheur.y / 2 + inTailleAfficheur.y * QuestionPuzzle.nbDecompostionChoisi / 2 - inPiecePuzzle.offsetY * inTailleAfficheur.y,
                                                                -localFormePiecePuzzle.decalageY * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageX / 2 - inTailleAfficheur.x / 2 + inTailleAfficheur.x * QuestionPuzzle.nbDecompostionChoisi / 2 - inPiecePuzzle.offsetX * inTailleAfficheur.x);
            }
        }
        else
        {
            if (localFormePiecePuzzle.rotationPiece == 0)
            {
                // With rotation 0, decalage 0, n = 2 and 100x100 cells: x = -50 + 100 -
                // offsetX*100, giving 50 for column 0 and -50 for column 1; y = -(-50 + 100 -
                // offsetY*100), giving -50 for row 0 and 50 for row 1.
                outImagePuzzle.rectTransform.anchoredPosition = new Vector2(-localFormePiecePuzzle.decalageX * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageX / 2 - inTailleAfficheur.x / 2 + inTailleAfficheur.x * QuestionPuzzle.nbDecompostionChoisi / 2 - inPiecePuzzle.offsetX * inTailleAfficheur.x,
                                                                -(-localFormePiecePuzzle.decalageY * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageY / 2 - inTailleAfficheur.y / 2 + inTailleAfficheur.y * QuestionPuzzle.nbDecompostionChoisi / 2 - inPiecePuzzle.offsetY * inTailleAfficheur.y));
            }
            else
            {
                // Any rotation other than 0, 90 and 270 (such as 180) lands here; the grid part of
                // x is subtracted as a whole, so its sign is flipped compared with rotation 0.
                outImagePuzzle.rectTransform.anchoredPosition = new Vector2(-localFormePiecePuzzle.decalageX * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageX / 2 - (-inTailleAfficheur.x / 2 + inTailleAfficheur.x * QuestionPuzzle.nbDecompostionChoisi / 2 - inPiecePuzzle.offsetX * inTailleAfficheur.x),
                                                                -localFormePiecePuzzle.decalageY * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageY / 2 - inTailleAfficheur.y / 2 + inTailleAfficheur.y * QuestionPuzzle.nbDecompostionChoisi / 2 - inPiecePuzzle.offsetY * inTailleAfficheur.y);
            }
        }
    }
    /// <summary>
    /// Sets the mask sprite to the piece's shape and rotates the mask by rotationPiece. The size
    /// grows beyond one cell by the agrandissement term on both sides plus the decalage term once.
    /// Nothing changes when the numero has no shape.
    /// </summary>
    public static void majMaskPiecePuzzle(ToutesFormesPiecesPuzzle toutesFormesPiecesPuzzle, PiecePuzzle inPiecePuzzle, Vector2 inTailleAfficheur, RectTransform outRectMask, Image outImageMask)
    {
        FormePiecePuzzle localFormePiecePuzzle = null;
        if (inPiecePuzzle.numero < toutesFormesPiecesPuzzle.listFormesPiecesPuzzle.Count)
        {
            localFormePiecePuzzle = toutesFormesPiecesPuzzle.listFormesPiecesPuzzle[inPiecePuzzle.numero];
        }
        if (localFormePiecePuzzle != null)
        {
            outImageMask.sprite = localFormePiecePuzzle.imageForme;
            outRectMask.rotation = Quaternion.Euler(0, 0, localFormePiecePuzzle.rotationPiece);
            if (localFormePiecePuzzle.rotationPiece == 90f || localFormePiecePuzzle.rotationPiece == 270f)
            {
                // For quarter turns the mask's first size component is built from the cell height,
                // because after a 90 or 270 degree rotation its local x lies along the screen's y.
                outRectMask.sizeDelta = new Vector2(inTailleAfficheur.y + localFormePiecePuzzle.agrandissementX * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageY * 2 + localFormePiecePuzzle.decalageX * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageY,
                                                    inTailleAfficheur.x + localFormePiecePuzzle.agrandissementY * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageX * 2 + localFormePiecePuzzle.decalageY * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageX);
                if (localFormePiecePuzzle.rotationPiece == 90f)
                {
                    outRectMask.anchoredPosition = new Vector2(localFormePiecePuzzle.decalageY * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageY / 2,
                                                                localFormePiecePuzzle.decalageX * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageX / 2);
                }
                else
                {
                    outRectMask.anchoredPosition = new Vector2(-localFormePiecePuzzle.decalageY * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageY / 2,
                                                                -localFormePiecePuzzle.decalageX * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageX / 2);
                }
            }
            else
            {
                // Example with a 100-wide cell, agrandissementX 1, decalageX 1 and pctDecalageX
                // 0.15: width = 100 + 1*100*0.15*2 + 1*100*0.15 = 145.
                outRectMask.sizeDelta = new Vector2(inTailleAfficheur.x + localFormePiecePuzzle.agrandissementX * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageX * 2 + localFormePiecePuzzle.decalageX * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageX,
                                                    inTailleAfficheur.y + localFormePiecePuzzle.agrandissementY * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageY * 2 + localFormePiecePuzzle.decalageY * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageY);
                if (localFormePiecePuzzle.rotationPiece == 0)
                {
                    // Shifting by half the decalage growth puts all of that growth on one side and
                    // keeps the symmetric part centred on the cell: on the positive side for
                    // rotation 0, on the negative side for the other non-quarter rotations.
                    outRectMask.anchoredPosition = new Vector2(localFormePiecePuzzle.decalageX * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageX / 2,
                                                                localFormePiecePuzzle.decalageY * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageY / 2);
                }
                else
                {
                    outRectMask.anchoredPosition = new Vector2(-localFormePiecePuzzle.decalageX * inTailleAfficheur.x * toutesFormesPiecesPuzzle.pctDecalageX / 2,
                                                                -localFormePiecePuzzle.decalageY * inTailleAfficheur.y * toutesFormesPiecesPuzzle.pctDecalageY / 2);
                }
            }
        }
    }
}
