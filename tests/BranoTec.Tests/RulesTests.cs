/*
 * Checks the small rules the report relies on: how a user-defined ListItem reads and writes its
 * state string, how ListItemComparer orders items, how Precision rounds and formats values, and
 * how ColumnAddress names a cell. Only the rounding test touches shared static state, so it resets
 * Precision before and after.
 */
using Xunit;

namespace BranoTec.Tests
{
    /// <summary>
    /// The small own-code rules that the jobs rest on: the item-state string, rounding, column letters.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void UserDefinedItemStateRoundTripsThroughItsString()
        {
            // As the asserts show, the underscore-separated fields give the selected flag, the
            // user-defined flag, the left and right positions, and then the name.
            ListItem item = new ListItem(ListItem.ItemType.USER_DEFINED, "T_T_03_17_comment", null);

            Assert.True(item.selected);
            Assert.True(item.userDefined);
            Assert.Equal(3, item.leftPosition);
            Assert.Equal(17, item.rightPosition);
            Assert.Equal("comment", item.name);
            Assert.Equal("T_T_03_17_comment_OFF", item.GetAllValues());
            // Loaded back, the name is the same again.
            Assert.Equal("comment", new ListItem(ListItem.ItemType.USER_DEFINED, item.GetAllValues(), null).name);
        }

        [Fact]
        public void SelectedItemsSortByRightPositionTiesEqual()
        {
            ListItem first = new ListItem(ListItem.ItemType.USER_DEFINED, "T_T_00_01_a", null);
            ListItem second = new ListItem(ListItem.ItemType.USER_DEFINED, "T_T_00_01_b", null);
            ListItemComparer comparer = new ListItemComparer();

            Assert.Equal(0, comparer.Compare(first, first));
            // Items with equal right positions compare as 0, even though their names differ.
            Assert.Equal(0, comparer.Compare(first, second));
            Assert.Equal(-1, comparer.Compare(first, new ListItem(ListItem.ItemType.USER_DEFINED, "T_T_00_02_c", null)));
        }

        [Fact]
        public void RoundingUsesTheLastRegisteredPrecisionAndDecimalComma()
        {
            // Precision is static, so registrations from other tests would change the results; the
            // finally block clears it again.
            Precision.Reset();
            Precision.AddPrecision(new PrecisionItem(PrecisionTypes.Length, 3));
            Precision.AddPrecision(new PrecisionItem(PrecisionTypes.Length, 1));
            try
            {
                // The later precision of 1 overrides the earlier 3, and the output uses a decimal
                // comma.
                Assert.Equal("12,2", Precision.GetRoundedValueString(12.25, PrecisionTypes.Length));
                // Weight has no registered precision here, so the value comes back with no
                // decimals.
                Assert.Equal("12", Precision.GetRoundedValueString((object)12.5, PrecisionTypes.Weight));
                // A string is not read as a number, so it yields "0".
                Assert.Equal("0", Precision.GetRoundedValueString((object)"12.5", PrecisionTypes.Length));
            }
            finally
            {
                Precision.Reset();
            }
        }

        [Theory]
        [InlineData(7, 66, "B7")]
        [InlineData(2, 117, "BA2")]
        public void ColumnAddressGivesExcelLetters(int row, int column, string expected)
        {
            Assert.Equal(expected, new ColumnAddress(row, column).ToString());
        }
    }
}
