/*
 * xUnit tests that run the mask steps alone and in the order GenerateRandomImage uses them. They
 * also check that the sample sheet has a visible sprite in every cell, compare the colours
 * produced with and without antialiasing, and confirm that an index.html beside the built assembly
 * references each listed image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using PixelRobots;
using Xunit;

namespace Tests
{
    public class PixelMaskGeneratorTests
    {
        [Theory]
        [InlineData(false, PixelMaskGenerator.MirrorMode.Right)]
        [InlineData(true, PixelMaskGenerator.MirrorMode.Left)]
        public void RobotAndSpaceshipAreBuiltAsMainBuildsThem(bool spaceship, PixelMaskGenerator.MirrorMode mode)
        {
            int[,] mask = spaceship ? PixelMaskGenerator.BasicSpaceshipMask : PixelMaskGenerator.BasicRobotMask;
            int halfWidth = mask.GetLength(0);
            PixelMaskGenerator.RandomizeMask(mask);
            PixelMaskGenerator.AddBorderToMask(mask);
            mask = PixelMaskGenerator.MirrorArrayHorizontally(mask, mode);
            Bitmap image = PixelMaskGenerator.MaskToBitmap(mask, 5, Color.LightGreen, null, false);

            // Both templates are 6 wide, so the robot becomes 11 columns and the spaceship 12.
            Assert.Equal(spaceship ? halfWidth * 2 : halfWidth * 2 - 1, mask.GetLength(0));
            Assert.All(mask.Cast<int>(), value => Assert.Contains(value, new[] { 0, -1, -2 }));
            Assert.Equal(new Size(mask.GetLength(0) * 5, mask.GetLength(1) * 5), image.Size);
            // A fresh copy still holds template digits, which shows that randomizing the earlier
            // mask did not alter the shared template.
            int[,] fresh = spaceship ? PixelMaskGenerator.BasicSpaceshipMask : PixelMaskGenerator.BasicRobotMask;
            Assert.Contains(fresh.Cast<int>(), value => value > 0);
        }

        [Theory]
        [InlineData(PixelMaskType.RobotMask)]
        [InlineData(PixelMaskType.SpinedRobotMask)]
        [InlineData(PixelMaskType.SpaceShipMask)]
        [InlineData(PixelMaskType.Mix)]
        public void SampleSheetHoldsASpriteInEveryCell(PixelMaskType type)
        {
            Bitmap sample = PixelMaskGenerator.GenerateRandomSample(3, 10, type, Color.Orange);

            // The cell size comes from dividing the 10-by-10 sheet, matching the largest tile.
            int width = sample.Width / 10, height = sample.Height / 10;
            for (var cell = 0; cell < 100; cell++)
            {
                // Each cell is scanned for an exact orange pixel. The expected colour is rebuilt
                // from its ARGB value because GetPixel returns an unnamed Color, and Color
                // equality also compares names.
                Assert.Contains(Enumerable.Range(0, width * height), i => sample.GetPixel(cell % 10 * width + i % width, cell / 10 * height + i / width) == Color.FromArgb(Color.Orange.ToArgb()));
            }
        }

        [Fact]
        public void RandomizeKeepsZeroEmptyFillsTwoAndMixesOne()
        {
            var mask = new int[100, 1];
            for (var x = 1; x < 100; x++)
            {
                // Column 0 stays 0, column 1 holds the single 2, and the other 98 hold 1. The
                // chance that all 98 come out the same is 2^-97.
                mask[x, 0] = x == 1 ? 2 : 1;
            }
            PixelMaskGenerator.RandomizeMask(mask);

            Assert.Equal(new[] { 0, -1 }, mask.Cast<int>().Take(2));
            Assert.Equal(new[] { -1, 0 }, mask.Cast<int>().Skip(2).Distinct().OrderBy(v => v));
        }

        [Fact]
        public void BorderSurroundsFilledCellsOnly()
        {
            var mask = new int[4, 3];
            mask[0, 1] = -1;
            PixelMaskGenerator.AddBorderToMask(mask);

            // The filled cell at [0,1] gives border to [0,0], [0,2] and [1,1], while cells only
            // diagonal to it stay 0.
            Assert.Equal(new[,] { { -2, -1, -2 }, { 0, -2, 0 }, { 0, 0, 0 }, { 0, 0, 0 } }, mask);
        }

        [Fact]
        public void MirrorRightSharesTheRightColumnAndLeftDoublesIt()
        {
            var mask = new[,] { { 1 }, { 2 } };

            // The mask is 2 wide and 1 high. Right shares the column holding 2 and gives 3
            // columns, while Left repeats it and gives 4.
            Assert.Equal(new[,] { { 1 }, { 2 }, { 1 } }, PixelMaskGenerator.MirrorArrayHorizontally(mask, PixelMaskGenerator.MirrorMode.Right));
            Assert.Equal(new[,] { { 1 }, { 2 }, { 2 }, { 1 } }, PixelMaskGenerator.MirrorArrayHorizontally(mask, PixelMaskGenerator.MirrorMode.Left));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AntialiasAloneSmoothsTheScaledPixels(bool antialias)
        {
            var mask = new[,] { { 0, -2, 0 }, { -2, -1, -2 }, { 0, -2, 0 } };
            Bitmap image = PixelMaskGenerator.MaskToBitmap(mask, 5, Color.Red, Color.Blue, antialias);

            var hardColors = new[] { Color.Red.ToArgb(), Color.Blue.ToArgb(), 0 };
            // A 3x3 mask scaled by 5 gives 15x15 = 225 pixels. Nearest-neighbour output holds only
            // red, blue or transparent zero, while bilinear output blends some pixels into other
            // colours.
            bool smoothed = Enumerable.Range(0, 225).Any(i => !hardColors.Contains(image.GetPixel(i % 15, i / 15).ToArgb()));
            Assert.Equal(antialias, smoothed);
        }

        [Fact]
        public void PageBesideTheProgramShowsEveryImageMainSaves()
        {
            // The assembly's CodeBase URI is turned into a local path so that index.html is read
            // from the build output folder.
            string page = File.ReadAllText(Path.Combine(Path.GetDirectoryName(new Uri(typeof(PixelMaskGenerator).Assembly.CodeBase).LocalPath), "index.html"));

            Assert.All(new[] { "robot", "robotAntialiased", "spaceship", "spaceshipAntialiased", "sampleRobots", "sampleSpinedRobots", "sampleSpaceships", "sampleRandom" },
                name => Assert.Contains("src=\"" + name + ".png\"", page));
        }
    }
}
