using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits CSV text into a grid: [line of the file, field]. Commas separate fields; double quotes
/// enclose a field holding commas, quotes ("" inside) or line breaks. The grid is one column wider
/// than the widest line; missing cells are empty strings.
/// </summary>
public static class CSVReader
{
    public static string[,] SplitCsvGrid(string text)
    {
        List<List<string>> lines = new List<List<string>>();
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        bool lineStarted = false;
        int start = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;

        for (int i = start; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted || (c != '\r' && c != '\n'))
            {
                lineStarted = true;
            }

            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                fields.Add(field.ToString());
                field.Clear();
            }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                fields.Add(field.ToString());
                field.Clear();
                lines.Add(fields);
                fields = new List<string>();
                lineStarted = false;
            }
            else
            {
                field.Append(c);
            }
        }

        // The last line counts unless the text ended with a line break.
        if (lineStarted)
        {
            fields.Add(field.ToString());
            lines.Add(fields);
        }

        int width = 0;
        foreach (List<string> line in lines)
        {
            if (line.Count > width)
            {
                width = line.Count;
            }
        }

        string[,] grid = new string[lines.Count, width + 1];
        for (int y = 0; y < lines.Count; y++)
        {
            for (int x = 0; x <= width; x++)
            {
                grid[y, x] = x < lines[y].Count ? lines[y][x] : string.Empty;
            }
        }
        return grid;
    }
}
