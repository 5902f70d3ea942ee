using System.Linq;
using Xunit;

namespace AutomatGenerator.Tests
{
    public class HistoryTests
    {
        static HistoryItem Item(int n)
        {
            return new OneDimensionalHistoryItem { Row = new[] { (byte)n }, ChangeOnRow = true };
        }

        static int[] Rows(History history)
        {
            return history.Buffer.Select(item => (int)((OneDimensionalHistoryItem)item).Row[0]).ToArray();
        }

        /// <summary>Items 0..count-1 done, then undone back to the position.</summary>
        static History Filled(int count, int position)
        {
            var history = new History();
            for (int i = 0; i < count; i++) history.Do(Item(i));
            while (history.BufferPosition > position) history.Undo();
            return history;
        }

        [Fact]
        public void Do_DropsRedoSteps_AndTheOldestWhenFull()
        {
            var history = new History { BufferMaxCount = 3 };
            history.Do(Item(0));
            history.Do(Item(1));
            history.Do(Item(2));
            history.Undo();

            history.Do(Item(7));
            Assert.Equal(new[] { 0, 1, 7 }, Rows(history));
            Assert.Equal(3, history.BufferPosition);

            history.Do(Item(8));
            Assert.Equal(new[] { 1, 7, 8 }, Rows(history));
            Assert.Equal(3, history.BufferPosition);
        }

        [Theory]
        // Limit 4 keeps 2 entries before the position, the current one and 2 after it.
        [InlineData(5, 4, 3, 7, 2)]   // middle: 3 removed from the front, 2 from the end
        [InlineData(5, 3, 4, 7, 1)]   // odd limit: 1 kept before, 2 (half rounded up) after
        [InlineData(1, 4, 0, 4, 1)]   // front short by one: one fewer removed from the end
        [InlineData(8, 4, 5, 9, 3)]   // end short by one: one more removed from the front
        [InlineData(10, 4, 6, 9, 4)]  // at the top: the oldest are removed
        public void BufferMaxCount_TrimsTheWindowAroundThePosition(int position, int limit, int first, int last, int expectedPosition)
        {
            History history = Filled(10, position);

            history.BufferMaxCount = limit;

            Assert.Equal(Enumerable.Range(first, last - first + 1).ToArray(), Rows(history));
            Assert.Equal(expectedPosition, history.BufferPosition);
        }

        [Fact]
        public void BufferMaxCountZero_ClearsAndDisablesTheHistory()
        {
            History history = Filled(3, 3);

            history.BufferMaxCount = 0;
            Assert.False(history.Enabled);
            Assert.Empty(history.Buffer);
            Assert.Equal(0, history.BufferPosition);

            history.Do(Item(5));
            Assert.Empty(history.Buffer);
            Assert.Equal(0, history.BufferPosition);
        }

        [Fact]
        public void ItemsOfTheOtherDimensionAreNotEqual()
        {
            HistoryItem twoDimensional = new TwoDimensionalHistoryItem { Grid = new byte[] { 1 } };

            Assert.False(Item(1).Equals(twoDimensional));
            Assert.False(twoDimensional.Equals(Item(1)));
        }
    }
}
