using global::CalviVel.ViewModels.Thumbnail;
using Xunit;

namespace CalviVel.Tests.Pages
{
    // Where a dragged tile's page goes (TileThumbnailViewModelDrag.Drop moves it there in the grid
    // and in the board); the grid, the pages and ClipManager hold WPF types, which Mono lacks.
    public class TileReorderTests
    {
        [Theory]
        [InlineData(0, 3, 4, 2)]   // dropped before the last page: it leaves its place first
        [InlineData(3, 1, 4, 1)]   // moved up: it takes the place it was dropped at
        [InlineData(1, 9, 4, 3)]   // beyond the end
        [InlineData(2, -1, 4, 0)]  // before the first
        [InlineData(-1, 2, 4, -1)] // an item from elsewhere moves nothing
        public void ADroppedPageGoesWhereItWasDropped(int from, int insertIndex, int count, int expected)
        {
            Assert.Equal(expected, TileThumbnailViewModelDrag.NewIndex(from, insertIndex, count));
        }
    }
}
