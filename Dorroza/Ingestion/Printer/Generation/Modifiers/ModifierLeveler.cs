/*
 * Detects indented lines and tracks their nesting depth. Evaluate strips the leading spaces of the
 * first block and updates Level by comparing the indent with earlier ones, using a stack of outer
 * indents. Level stays -1 until the first indented line.
 */
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Generation.Modifiers;

internal class ModifierLeveler : IModifierLeveler
{
    private int _level = -1;
    private int _spaceCount;
    private readonly Stack<int> _levelSpaceCounts = new();

    public int Level => _level;

    public bool Evaluate(Dorroza.Printing.Documents.Line line)
    {
        if (line.Blocks == null || line.Blocks.Count == 0)
            return false;

        int spaceCount = GetSpaceCount(line.Blocks[0].Text);

        // Unindented lines leave Level and the stack unchanged and are reported as not indented.
        if (spaceCount == 0)
            return false;

        RemoveSpaces(line, spaceCount);
        EvaluateLevel(spaceCount);

        return true;
    }

    /// <summary>
    /// Indents 2, 4, 6, 4 give levels 0, 1, 2, 1. An indent between two steps falls back to the
    /// outer one: 2, 6, 4 gives levels 0, 1, 0, and 2 stays the current indent.
    /// </summary>
    private void EvaluateLevel(int spaceCount)
    {
        if (_level == -1)
        {
            _level = 0;
            _spaceCount = spaceCount;
        }
        else if (spaceCount > _spaceCount)
        {
            _level++;
            _levelSpaceCounts.Push(_spaceCount);
            _spaceCount = spaceCount;
        }
        else if (spaceCount < _spaceCount)
        {
            if (_levelSpaceCounts.Count == 0)
            {
                _level = 0;
                _spaceCount = spaceCount;
            }
            else
            {
                // Moves up one level for each recorded indent step the line drops below.
                while (_levelSpaceCounts.Count > 0 && spaceCount < _spaceCount)
                {
                    _level--;
                    _spaceCount = _levelSpaceCounts.Pop();
                }

                // An indent below every recorded one becomes the new base of level 0.
                if (_levelSpaceCounts.Count == 0 && spaceCount < _spaceCount)
                {
                    _level = 0;
                    _spaceCount = spaceCount;
                }
            }
        }
    }

    private static int GetSpaceCount(string text)
    {
        int count = 0;
        for (int i = 0; i < text.Length; i++)
        {
            // Only space characters count, so a tab ends the count.
            if (text[i] != ' ')
                break;

            count++;
        }

        return count;
    }

    private static void RemoveSpaces(Dorroza.Printing.Documents.Line line, int spaceCount)
    {
        string text = line.Blocks![0].Text;
        // A first block made only of spaces is removed rather than left empty.
        if (text.Length == spaceCount)
            line.Blocks!.RemoveAt(0);
        else
            line.Blocks![0].Text = text[spaceCount..];
    }
}
