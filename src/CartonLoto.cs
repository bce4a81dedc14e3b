/*
 * Represents a card as a list of question IDs and compares cards by membership.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CartonLoto
{
    public List<int> listIdQuestion = new List<int>();

    /// <summary>
    /// Checks one direction only: true when each ID of the first card appears in the second. So
    /// {1,2} equals {1,2,3}, and an empty first card equals any card.
    /// </summary>
    public static bool cartonEgaux(CartonLoto inCarton1, CartonLoto inCarton2)
    {
        for (int ii = 0; ii < inCarton1.listIdQuestion.Count; ii++)
        {
            if (!inCarton2.listIdQuestion.Contains(inCarton1.listIdQuestion[ii]))
            {
                return false;
            }
        }

        return true;
    }
}
