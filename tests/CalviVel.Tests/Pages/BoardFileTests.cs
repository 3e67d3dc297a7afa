/*
 * Writes a board built in memory with BoardFile.Write and reads it back with BoardFile.Read. The
 * first test checks that the board ID, page order and page IDs survive, along with sample
 * background, transform, stroke, shape and element values. The second test feeds Read three inputs
 * that must each throw InvalidDataException: a stream too short to parse, a serialized object that
 * is not a board, and a board with no pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using global::CalviVel.Data;
using InkPad.Protocol.WP.Meta;
using Xunit;

namespace CalviVel.Tests.Pages
{
    // The board file that ClipManager.Save(Stream) writes and ClipManager.Load(Stream) reads (the
    // pages themselves hold WPF strokes, which Mono lacks; the file container is tested here).
    public class BoardFileTests
    {
        /// <summary>
        /// Builds a two-page board. The first page has a background, a scaled and shifted
        /// transform, a plain stroke with two points, a shape stroke with a center and radii, and
        /// an image element; the second page has only a background and empty lists.
        /// </summary>
        private static ClipGroupData Board()
        {
            var first = new ClipData
            {
                Id = Guid.NewGuid(),
                Background = (int)BackgroundType.Dark_SolidColor,
                RenderTransform = new MatrixData { M11 = 2, M22 = 2, OffsetX = 10 },
                Strokes = new List<StrokeData>
                {
                    new StrokeData { Id = Guid.NewGuid(), Color = -65536, Width = 4, Height = 4, PointFirst = new StylusPoint { X = 1, Y = 2, Force = 0.5f },
                        Points = new List<StylusPoint> { new StylusPoint { X = 3, Y = 4, Force = 0.5f } } },
                    new StrokeData { Id = Guid.NewGuid(), ShapeMode = 4, PointFirst = new StylusPoint { X = 10, Y = 20 }, Points = new List<StylusPoint>(),
                        ShapeTag = new StrokeData.ShapeData { Center = new Point<double>(60, 45), RX = 50, RY = 25, Fill = 0x7F00FF00 } },
                },
                Elements = new List<ElementData> { new ImageElementData { Id = Guid.NewGuid(), Type = "ImageElement", Width = 80, Height = 60, Url = "a.png", Matrix = new MatrixData { M11 = 1, M22 = 1 } } },
            };
            var second = new ClipData { Id = Guid.NewGuid(), Background = (int)BackgroundType.Light_SolidColor, Strokes = new List<StrokeData>(), Elements = new List<ElementData>() };
            // ClipIds lists the pages in the same order as ClipDatas, and the read test compares
            // both.
            return new ClipGroupData { Id = Guid.NewGuid(), Width = 1280, Height = 720, ClipIds = new List<Guid> { first.Id, second.Id }, ClipDatas = new List<ClipData> { first, second } };
        }

        [Fact]
        public void ASavedBoardOpensWithItsPagesInOrderAndTheirContent()
        {
            var board = Board();
            var file = new MemoryStream();
            BoardFile.Write(file, board);

            // Reading from a new stream over the bytes starts at position 0, whereas the written
            // stream's position is at its end.
            var read = BoardFile.Read(new MemoryStream(file.ToArray()));

            Assert.Equal(board.Id, read.Id);
            Assert.Equal(board.ClipDatas.Select(c => c.Id), read.ClipDatas.Select(c => c.Id));
            Assert.Equal(board.ClipIds, read.ClipIds);
            var page = read.ClipDatas[0];
            Assert.Equal((int)BackgroundType.Dark_SolidColor, page.Background);
            Assert.Equal(10, page.RenderTransform.OffsetX);
            // PointFirst and Points are joined, so the X values 1 then 3 check that the first
            // point and the rest keep their order.
            Assert.Equal(new[] { 1f, 3f }, new[] { page.Strokes[0].PointFirst }.Concat(page.Strokes[0].Points).Select(p => p.X));
            Assert.Equal(-65536, page.Strokes[0].Color);
            Assert.Equal(50, page.Strokes[1].ShapeTag.RX);
            Assert.Equal("a.png", ((ImageElementData)page.Elements.Single()).Url);
            Assert.Equal((int)BackgroundType.Light_SolidColor, read.ClipDatas[1].Background);
        }

        [Fact]
        public void AFileThatHoldsNoBoardIsRefused()
        {
            Assert.Throws<InvalidDataException>(() => BoardFile.Read(new MemoryStream(new byte[] { 1, 2, 3 })));

            // BinaryFormatFactory serializes a list of strings: a readable serialized object that
            // is not a ClipGroupData.
            var other = new MemoryStream(new InkPad.Common.BinaryFormatFactory<object>().Serialize(new List<string> { "x" }));
            Assert.Throws<InvalidDataException>(() => BoardFile.Read(other));

            var empty = new MemoryStream();
            // A board with zero pages can be written but is refused when read.
            BoardFile.Write(empty, new ClipGroupData { Id = Guid.NewGuid(), ClipDatas = new List<ClipData>() });
            Assert.Throws<InvalidDataException>(() => BoardFile.Read(new MemoryStream(empty.ToArray())));
        }
    }
}
