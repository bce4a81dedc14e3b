/*
 * Builds a crossword layout in a shared 14 by 30 character grid from the static word list. Each
 * word is placed either crossing an existing letter (insertWordInGrid) or, failing that, near the
 * placed letters without a crossing (insertWordFree); both go through wordFit, which calls
 * checkVertical and checkHorizontal. A placed word is recorded in positionDirectionMots under the
 * cell just before its first letter, and the cell after its last letter gets '\n', while empty
 * cells hold '\0'. generateGrid retries whole layouts, keeps the one with the highest share of
 * crossing words in _grid, _pos and _free, and may restore it at the end.
 */
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GridGenerateMCroise
{
	/// <summary>
	/// Keys are the cell one before a word's first letter and values its direction, so the entry
	/// count is the number of placed words.
	/// </summary>
	public static Dictionary<PositionMCroise, PositionMCroise.dir> positionDirectionMots = new Dictionary<PositionMCroise, PositionMCroise.dir>();
	public static char[,] grid = new char[14, 30];
	public static List<wordandclueMCroise> words = new List<wordandclueMCroise>();

	/// <summary>
	/// Best layout so far, with _free holding its number of free (non-crossing) placements;
	/// generateGrid compares against it and may restore it.
	/// </summary>
	private static Dictionary<PositionMCroise, PositionMCroise.dir> _pos = new Dictionary<PositionMCroise, PositionMCroise.dir>();
	private static char[,] _grid = new char[14, 30];
	private static List<wordandclueMCroise> _words = new List<wordandclueMCroise>();
	private static int _free = 0;
	/// <summary>
	/// Counts layouts tried in the current generateGrid run; reinitGrid increments it and the final
	/// branch of generateGrid sets it back to 0.
	/// </summary>
	private int tryGrid;
	private const int nbTentativeGenerationGrille = 100000;

	public enum Orientation
	{
		VERTICAL = 0,
		HORIZONTAL = 1,
		NOTVALID = 2
	}
	private System.Random rand = new System.Random();

	/// <summary>
	/// Only the stored word is passed through majusculeSansAccents, so the argument must already be
	/// in that form; returns the first match or null.
	/// </summary>
	public static wordandclueMCroise foundWordAndClue(string word)
	{
		foreach (wordandclueMCroise w in words)
		{
			if (fonctionGeneral.majusculeSansAccents(w.word) == word)
			{
				return w;
			}
		}
		return null;
	}

	public void initGrid()
	{
		for (int i = 0; i < 13; i++)
		{
			for (int j = 0; j < 29; j++)
			{
				grid[i, j] = '\0';
			}
		}
	}

	public void saveGrid(int freeInserted)
	{
		// Clone gives a separate char array and the dictionary is copied into a new one, so later
		// edits to grid and positionDirectionMots leave the saved layout as it was.
		_grid = grid.Clone() as char[,];
		_pos = new Dictionary<PositionMCroise, PositionMCroise.dir>(positionDirectionMots);
		_free = freeInserted;
	}

	public void useSaveGrid()
	{
		// Copies again rather than sharing, so the saved layout is kept if this one is edited
		// afterwards.
		grid = _grid.Clone() as char[,];
		positionDirectionMots = new Dictionary<PositionMCroise, PositionMCroise.dir>(_pos);
	}

	public void reinitGrid()
	{
		initGrid();
		positionDirectionMots.Clear();
		// The list returned by melangeList replaces words before the next try, and tryGrid counts
		// this reset against nbTentativeGenerationGrille.
		words = fonctionGeneral.melangeList(words);
		tryGrid++;
	}

	public void addWord(List<wordandclueMCroise> wordsToAdd)
	{
		foreach (wordandclueMCroise w in wordsToAdd)
		{
			words.Add(w);
		}
		words = fonctionGeneral.melangeList(words);
	}
	private List<float> percent = new List<float>();
	private void insertFirstHorizontal(string word)
	{
		// Centres on column 14: an 8-letter word gives (8 + 2) / 2 = 5, so the start cell is
		// column 9, the letters fill 10 to 17 and the '\n' end marker goes in 18.
		int x = (14 - (word.Length + 2) / 2);
		positionDirectionMots.Add(new PositionMCroise(6, x), PositionMCroise.dir.HORIZONTAL);
		x++;
		foreach (char c in word)
		{
			grid[6, x] = c;
			x++;
		}
		grid[6, x] = '\n';
	}

	private void insertFirstVertical(string word)
	{
		// Same centring on row 7 in column 14: a 6-letter word gives y = 7 - 4 = 3, letters in
		// rows 4 to 9 and the end marker in row 10.
		int y = (7 - (word.Length + 2) / 2);
		positionDirectionMots.Add(new PositionMCroise(y, 14), PositionMCroise.dir.VERTICAL);
		y++;
		foreach (char c in word)
		{
			grid[y, 14] = c;
			y++;
		}
		grid[y, 14] = '\n';
	}

	/// <summary>
	/// x is the start cell, not the first letter; letters go in x + 1 onward and the cell after
	/// them gets '\n'.
	/// </summary>
	private void insertHorizontal(string word, int y, int x)
	{
		positionDirectionMots.Add(new PositionMCroise(y, x), PositionMCroise.dir.HORIZONTAL);
		x++;
		foreach (char c in word)
		{
			grid[y, x] = c;
			x++;
		}
		grid [y, x] = '\n';
	}

	private void insertVertical(string word, int y, int x)
	{
		positionDirectionMots.Add(new PositionMCroise(y, x), PositionMCroise.dir.VERTICAL);
		y++;
		foreach (char c in word)
		{
			grid[y, x] = c;
			y++;
		}
		grid[y, x] = '\n';
	}

	private bool checkHorizontal(string word, int y, int x)
	{
		if (x < 0)
		{
			return false;
		}
		// Rejects the word if any horizontal word starts on the row just above or below, whatever
		// its columns, so parallel words never sit side by side.
		foreach (KeyValuePair<PositionMCroise, PositionMCroise.dir> p in positionDirectionMots)
		{
			if (p.Value == PositionMCroise.dir.HORIZONTAL)
			{
				if (p.Key.pos_y == (y - 1) || p.Key.pos_y == (y + 1))
				{
					return false;
				}
			}
		}
		if (positionDirectionMots.ContainsKey(new PositionMCroise(y, x)))
		{
			return false;
		}
		if (grid[y, x] != '\0')
		{
			return false;
		}
		// Each letter cell must be within column 29 and either empty or already hold the same
		// letter (a crossing), and must be neither an end marker nor another word's start.
		foreach (char c in word)
		{
			x++;
			if ((x > (29)) || (grid[y, x]!= '\0' && grid [y, x] != c) || grid[y, x] == '\n' || positionDirectionMots.ContainsKey(new PositionMCroise(y, x)))
			{
				return false;
			}
		}
		x++;
		// The cell after the last letter must be empty or an existing end marker, so the word does
		// not run straight into another one.
		if (x > (29) || (grid[y, x] != '\0' && grid[y, x] != '\n') || positionDirectionMots.ContainsKey(new PositionMCroise(y, x)))
		{
			return false;
		}
		return true;
	}

	private bool checkVertical(string word, int y, int x)
	{
		if (y < 0)
		{
			return false;
		}
		// Mirror of checkHorizontal on columns: a vertical word starting in an adjacent column
		// blocks, and rows run only to 13.
		foreach (KeyValuePair<PositionMCroise, PositionMCroise.dir> p in positionDirectionMots)
		{
			if (p.Value == PositionMCroise.dir.VERTICAL)
			{
				if (p.Key.pos_x == (x - 1) || p.Key.pos_x == (x + 1))
				{
					return false;
				}
			}
		}
		if (positionDirectionMots.ContainsKey(new PositionMCroise(y, x)))
		{
			return false;
		}
		if (grid[y, x] != '\0')
		{
			return false;
		}
		foreach (char c in word)
		{
			y++;
			if ((y > (13)) || (grid[y, x] != '\0' && grid[y, x] != c) || grid[y, x] == '\n' ||positionDirectionMots.ContainsKey(new PositionMCroise(y, x)))
			{
				return false;
			}
		}
		y++;
		if (y > (13) || (grid[y, x] != '\0' && grid[y, x] != '\n') || positionDirectionMots.ContainsKey(new PositionMCroise(y, x)))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// (y, x) holds the word's letter at index i, so the start cell is i + 1 before it; e.g. index
	/// 2 found at row 5 puts the vertical start at row 2 and the letters in rows 3 to 5. Vertical
	/// is tried before horizontal.
	/// </summary>
	private Orientation wordFit(string word, int y, int x, int i, int alreadyInsert)
	{
		if (checkVertical(word, (y - (i + 1)), x))
		{
			return Orientation.VERTICAL;
		}
		else if (checkHorizontal(word, y, (x - (i + 1))))
		{
			return Orientation.HORIZONTAL;
		}
		return Orientation.NOTVALID;
	}

	private bool insertWordInGrid(string word, int alreadyInsert)
	{
		// The first word has nothing to cross: over 10 letters it goes horizontal, otherwise the
		// parity of words.Count picks vertical (even) or horizontal (odd).
		if (alreadyInsert == 0)
		{
			if (word.Length > 10)
			{
				insertFirstHorizontal(word);
				return (true);

			}
			else if ((words.Count % 2) == 0)
			{
				insertFirstVertical(word);
				return (true);
			}
			else
			{
				insertFirstHorizontal(word);
				return (true);
			}
		}
		else
		{
			int indice = 0;
			// Takes the word's letters in order and, for each, scans the grid for that same
			// letter; the first cell where wordFit accepts a crossing wins, and false means no
			// crossing was found.
			foreach (char c in word)
			{
				for (int i = 0; i < 13; i++)
				{
					for (int j = 0; j < 29; j++)
					{
						if (grid[i, j] == c)
						{
							Orientation or;
							if ((or = wordFit(word, i, j, indice, alreadyInsert)) != Orientation.NOTVALID)
							{
								if (or == Orientation.HORIZONTAL)
								{
									insertHorizontal(word, i, j - (indice + 1));
								}
								else if (or == Orientation.VERTICAL)
								{
							   		insertVertical(word, i - (indice + 1), j);
								}
								return (true);
							}
						}
					}
				}
				indice++;
			}
			return (false);
		}
	}

	private bool insertWordFree(string word)
	{
		Orientation or;
		int minX = 30;
		int maxX = 0;
		int minY = 14;
		int maxY = 0;
		// Bounding box of the placed letters, ignoring empty cells and end markers.
		for (int i = 0; i < 14; i++)
		{
			for (int j = 0; j < 30; j++)
			{
				if (grid[i, j] != '\0' && grid[i, j] != '\n')
				{
					if (j < minX)
					{
						minX = j;
					}
					if (j > maxX)
					{
						maxX = j;
					}
					if (i < minY)
					{
						minY = i;
					}
					if (i > maxY)
					{
						maxY = i;
					}
				}
			}
		}
		// Widens the box by one cell per side, clamped to columns 1 to 28 and rows 1 to 12; e.g.
		// letters in row 6, columns 10 to 17 give rows 5 to 7 and columns 9 to 18.
		minX = minX > 1 ? minX - 1 : minX;
		minY = minY > 1 ? minY - 1 : minY;
		maxX = maxX < 28 ? maxX + 1 : maxX;
		maxY = maxY < 12 ? maxY + 1 : maxY;
		// Scans with index 0, so the word's first letter lands on (i, j) without needing a
		// crossing. The box grows after each failed scan, and once all four sides reach their
		// limits the loop ends and false is returned.
		while (minX > 1 || minY > 1 || maxX < 28 || maxY < 12)
		{
			for (int i = minY; i < maxY; i++)
			{
				for (int j = minX; j < maxX; j++)
				{
					if ((or = wordFit(word, i, j, 0, 1)) != Orientation.NOTVALID)
					{
						if (or == Orientation.HORIZONTAL)
						{
							insertHorizontal(word, i, j - 1);
						}
						else if (or == Orientation.VERTICAL)
						{
							insertVertical(word, i - 1, j);
						}
						return (true);
					}
				}
			}
			minX = minX > 1 ? minX - 1 : minX;
			minY = minY > 1 ? minY - 1 : minY;
			maxX = maxX < 28 ? maxX + 1 : maxX;
			maxY = maxY < 12 ? maxY + 1 : maxY;
		}
		return (false);
	}

	public void generateGrid()
	{
		int wordsInserted = 0;
		int tryNotFind = 0;
		int freeInserted = 0;
		List<string> wordsPassed = new List<string>();
		initGrid();
		// Each pass places every remaining word it can by crossing, then at most one word by free
		// placement, because a free word adds letters that the next pass can cross.
		while (words.Count != wordsPassed.Count)
		{
			foreach (wordandclueMCroise w in words)
			{
				string word = fonctionGeneral.majusculeSansAccents(w.word);
				// Words are compared after majusculeSansAccents, so two entries with the same form
				// count once and wordsPassed cannot reach words.Count; the loop then ends through
				// tryNotFind.
				if (wordsPassed.Contains(word))
				{
					continue;
				}
				if (insertWordInGrid(word, wordsInserted))
				{
					wordsPassed.Add(word);
					wordsInserted++;
				}
			}
			tryNotFind++;
			foreach (wordandclueMCroise w in words)
			{
				string word = fonctionGeneral.majusculeSansAccents(w.word);
				if (wordsPassed.Contains(word))
				{
					continue;
				}
				if (insertWordFree(word))
				{
					wordsPassed.Add(word);
					wordsInserted++;
					freeInserted++;
					tryNotFind = 0;
					break;
				}
			}
			// tryNotFind rises by one per pass and resets on any free placement, so this exits
			// after words.Count passes in a row with none.
			if (tryNotFind == words.Count)
			{
				break;
			}
		}
		// Layouts with a free placement are scored and retried by a recursive call until
		// nbTentativeGenerationGrille tries; a layout with freeInserted at 0 ends the search.
		if (tryGrid < nbTentativeGenerationGrille && freeInserted != 0)
		{
			// The score is the percentage of all words placed by crossing: 10 words, 9 placed, 2
			// free gives (9 - 2) / 10 * 100 = 70. The saved score uses _pos.Count as its placed
			// count and is 0 while nothing is saved.
			float newFreePercent = (((float)wordsPassed.Count - (float)freeInserted) /  words.Count) * 100f;
			float freePercent = (((float)_pos.Count - (float)_free) /  words.Count) * 100f;
			if (newFreePercent > freePercent)
			{
				saveGrid (freeInserted);
			}
			reinitGrid();
			generateGrid();
		}
		else
		{
			if (freeInserted != 0)
			{
				float newFreePercent = (((float)wordsPassed.Count - (float)freeInserted) /  words.Count) * 100f;
				float freePercent = (((float)_pos.Count - (float)_free) /  words.Count) * 100f;
				// The current layout scores lower, so the saved one replaces grid and
				// positionDirectionMots; reinitGrid before it also reorders words and increments
				// tryGrid.
				if (newFreePercent < freePercent)
				{
					reinitGrid();
					useSaveGrid();
				}
			}
			FonctionDebug.Log("Taked " + tryGrid.ToString() + "th grid (" + (((1000f - tryGrid) / 1000f) * 100f).ToString() + "%");
			// Resets the count so the next generateGrid call starts again from zero tries.
			tryGrid = 0;
		}
	}
	/// <summary>
	/// Returns the shared static array itself, not a copy.
	/// </summary>
	public char[,] getGrid()
	{
		return (grid);
	}
}
