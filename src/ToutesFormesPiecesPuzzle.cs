/*
 * Holds the piece-shape lists for each puzzle size; QuestionPuzzle points listFormesPiecesPuzzle
 * at one of them, PiecePuzzle reads shapes by piece number, and the two pct values scale the
 * decalage and agrandissement terms.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToutesFormesPiecesPuzzle : MonoBehaviour
{
    public List<FormePiecePuzzle> listFormesPiecesPuzzle;
    public List<FormePiecePuzzle> listFormesPiecesPuzzle4pieces;
    public List<FormePiecePuzzle> listFormesPiecesPuzzle9pieces;
    public List<FormePiecePuzzle> listFormesPiecesPuzzle16pieces;
    public float pctDecalageX = 15f;
    public float pctDecalageY = 20f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
