/// <summary>
/// Holds a word's grid start as row y and column x, plus its direction.
/// </summary>
class WordPosMCroise 
{
    public int y, x;
    public PositionMCroise.dir dir;

    public WordPosMCroise(int y, int x, PositionMCroise.dir dir)
    {
        this.y = y;
        this.x = x;
        this.dir = dir;
    }
}
