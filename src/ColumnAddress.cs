/*
 * Turns a row number and a character-code column into a spreadsheet-style cell address such as
 * "AA5"; the constructor builds it once and ToString joins it.
 */
using System.Windows.Forms;

using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

using Tekla;
using Tekla.Structures;
using Tekla.Structures.Catalogs;



internal class ColumnAddress
{
    private string columnName;
    private int rowNumber;

    /// <summary>
    /// column is a character code, with 65 for A and 90 for Z; each pass over 90 sets the next
    /// prefix letter and drops 26, so 91 gives "AA" and 117 gives "BA".
    /// </summary>
    public ColumnAddress(int row, int column)
    {
        RowNumber = row;
        ColumnName = "";

        int lastLetter = 90;
        int prefix = 0;
        while (true)
        {

            if (column <= lastLetter)
                break;
            ColumnName = ((char)(65 + prefix)).ToString();
            column -= 26;
            prefix++;
        }

        ColumnName = ColumnName + ((char)(column)).ToString();

    }

    public string ColumnName
    {
        get
        {
            return this.columnName;
        }
        set
        {
            this.columnName = value;
        }
    }

    public int RowNumber
    {
        get
        {
            return this.rowNumber;
        }
        set
        {
            this.rowNumber = value;
        }
    }
    public override string ToString()
    {

        // Letters come before the row, e.g. "AA5".
        return ColumnName + RowNumber.ToString();
    }
}
