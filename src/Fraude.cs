/*
 * Unity component that only holds data: a kind code, user ids, usage records and a date filter;
 * Start and Update are empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fraude : MonoBehaviour
{
    /// <summary>
    /// Nothing here limits this to the two constants below.
    /// </summary>
    public int typeFraude;

    public const int CONNEXION_SIMULTANE = 0;
    public const int DOUBLE_INSCRIPTION = 1;

    void Start()
    {

    }

    void Update()
    {

    }

    public List<int> listIdUtilisateur = new List<int>();
    public List<UtilisationAnimation> listUtilisations = new List<UtilisationAnimation>();
    public DateFiltre date = new DateFiltre();

}
