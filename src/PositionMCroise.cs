/*
 * Row and column pair used as a dictionary key for word starts. Equality compares both
 * coordinates, while the hash uses only the row, so equal positions always share a hash.
 */
using UnityEngine;

public class PositionMCroise
{
    public int pos_y;
    public int pos_x;
    public enum dir
    {
        VERTICAL,
        HORIZONTAL,
        NONE
    };


    public PositionMCroise(int y, int x)
    {
        pos_y = y;
        pos_x = x;
    }

    public override int GetHashCode() //utile pour dico
    {
        return pos_y.GetHashCode();
    }

    public override bool Equals(System.Object obj)
    {
        PositionMCroise pos = obj as PositionMCroise;
        return pos != null && pos.pos_y == this.pos_y && pos.pos_x == pos_x;
    }


}
