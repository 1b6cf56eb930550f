/*
 * Builds small symmetric pixel sprites from half-templates. A digit template becomes an int mask,
 * RandomizeMask turns it into filled (-1) and empty (0) cells, AddBorderToMask marks empty cells
 * touching a filled one as border (-2), MirrorArrayHorizontally adds the other half, and
 * MaskToBitmap paints and scales the result. GenerateRandomImage runs these steps in that order,
 * and GenerateRandomSample tiles many such images into one sheet. The order matters: the border
 * step recognises only -1, and the bitmap step paints only -1 and -2. One static Random drives
 * both the per-cell choices and the random type choice for Mix.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PixelRobots
{
    public static class PixelMaskGenerator
    {
        /// <summary>
        /// Right reuses the half's last column as the shared centre, giving width 2w-1; Left
        /// repeats that column, giving width 2w.
        /// </summary>
        public enum MirrorMode
        {
            Left,
            Right
        }

        // Templates are read row by row, top to bottom, into mask[x, y].
        // Digits: 0 stays empty, 1 is filled or empty at random, 2 is always filled.
        // A robot's right column is its centre; the spaceship is its left half.
        private static readonly string[] RobotTemplate =
        {
            "000000",
            "000122",
            "000122",
            "000112",
            "000002",
            "011112",
            "010122",
            "010122",
            "010112",
            "000122",
            "000101",
            "000101",
            "000000"
        };

        private static readonly string[] SpinedRobotTemplate =
        {
            "0000000",
            "0000101",
            "0000122",
            "0000122",
            "0000112",
            "0100002",
            "0011112",
            "0101122",
            "0010122",
            "0100112",
            "0000122",
            "0000101",
            "0000101",
            "0000000"
        };

        private static readonly string[] SpaceshipTemplate =
        {
            "000000",
            "000011",
            "000011",
            "000111",
            "000112",
            "001112",
            "011112",
            "011112",
            "011122",
            "001112",
            "000011",
            "000000"
        };

        /// <summary>
        /// Shared by RandomizeMask and by the Mix type choice in GenerateRandomSample.
        /// </summary>
        private static Random rnd = new Random();

        /// <summary>
        /// Each read parses the template again, so every caller gets its own array and may change
        /// it in place.
        /// </summary>
        public static int[,] BasicRobotMask
        {
            get { return TemplateToMask(RobotTemplate); }
        }

        public static int[,] BasicSpaceshipMask
        {
            get { return TemplateToMask(SpaceshipTemplate); }
        }

        public static void RandomizeMask(int[,] mask)
        {
            for (var x = 0; x < mask.GetLength(0); x++)
            {
                for (var y = 0; y < mask.GetLength(1); y++)
                {
                    // A 2 always becomes -1, a 1 becomes -1 only when Next(2) returns 0 (a
                    // one-in-two chance), and 0 or any other value becomes 0.
                    mask[x, y] = mask[x, y] == 2 || (mask[x, y] == 1 && rnd.Next(2) == 0) ? -1 : 0;
                }
            }
        }

        public static void AddBorderToMask(int[,] mask)
        {
            for (var x = 0; x < mask.GetLength(0); x++)
            {
                for (var y = 0; y < mask.GetLength(1); y++)
                {
                    // Only -1 counts as filled, so border cells written earlier in this same pass
                    // never widen the border, and positions off the edge count as empty.
                    if (mask[x, y] == 0 && (IsFilled(mask, x - 1, y) || IsFilled(mask, x + 1, y) || IsFilled(mask, x, y - 1) || IsFilled(mask, x, y + 1)))
                    {
                        mask[x, y] = -2;
                    }
                }
            }
        }

        public static int[,] MirrorArrayHorizontally(int[,] mask, MirrorMode mode)
        {
            int width = mask.GetLength(0);
            // With w = 6, Right gives 11 columns and column 5 maps onto itself (11 - 1 - 5 = 5),
            // while Left gives 12 columns and column 5 is copied to column 6.
            int newWidth = mode == MirrorMode.Right ? width * 2 - 1 : width * 2;
            var result = new int[newWidth, mask.GetLength(1)];
            for (var x = 0; x < width; x++)
            {
                for (var y = 0; y < mask.GetLength(1); y++)
                {
                    result[x, y] = mask[x, y];
                    result[newWidth - 1 - x, y] = mask[x, y];
                }
            }
            return result;
        }

        public static Bitmap MaskToBitmap(int[,] mask, int scale, Color color, Color? borderColor, bool antialias)
        {
            // Cells other than -1 and -2 are never set, so they stay transparent. The small bitmap
            // is disposed on return, and the caller owns the scaled one.
            using (var pixels = new Bitmap(mask.GetLength(0), mask.GetLength(1)))
            {
                for (var x = 0; x < pixels.Width; x++)
                {
                    for (var y = 0; y < pixels.Height; y++)
                    {
                        if (mask[x, y] == -1)
                        {
                            pixels.SetPixel(x, y, color);
                        }
                        else if (mask[x, y] == -2)
                        {
                            pixels.SetPixel(x, y, borderColor ?? Color.Black);
                        }
                    }
                }
                var bitmap = new Bitmap(pixels.Width * scale, pixels.Height * scale);
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.InterpolationMode = antialias ? InterpolationMode.Bilinear : InterpolationMode.NearestNeighbor;
                    // The half-pixel offset aligns the sample points with pixel centres, so each
                    // mask cell maps onto its own scale-by-scale block.
                    graphics.PixelOffsetMode = PixelOffsetMode.Half;
                    graphics.DrawImage(pixels, 0, 0, bitmap.Width, bitmap.Height);
                }
                return bitmap;
            }
        }

        public static Bitmap GenerateRandomSample(int scale, int count, PixelMaskType type, Color color)
        {
            var images = new Bitmap[count, count];
            // The cell size is the largest image seen, because with Mix the types differ: robot
            // 11x13, spined robot 13x14 and spaceship 12x12 before scaling. Smaller images sit at
            // the top-left of their cell.
            int cellWidth = 0, cellHeight = 0;
            for (var x = 0; x < count; x++)
            {
                for (var y = 0; y < count; y++)
                {
                    // Passing Mix's numeric value to Next picks one of the members declared before
                    // it, so Mix must stay the last member.
                    images[x, y] = GenerateRandomImage(type == PixelMaskType.Mix ? (PixelMaskType)rnd.Next((int)PixelMaskType.Mix) : type, scale, color);
                    cellWidth = Math.Max(cellWidth, images[x, y].Width);
                    cellHeight = Math.Max(cellHeight, images[x, y].Height);
                }
            }
            var sample = new Bitmap(cellWidth * count, cellHeight * count);
            using (var graphics = Graphics.FromImage(sample))
            {
                for (var x = 0; x < count; x++)
                {
                    for (var y = 0; y < count; y++)
                    {
                        graphics.DrawImage(images[x, y], x * cellWidth, y * cellHeight, images[x, y].Width, images[x, y].Height);
                        // Each tile is disposed once it is drawn, and only the sheet is returned.
                        // A count of zero leads to a zero-size Bitmap, which its constructor
                        // rejects.
                        images[x, y].Dispose();
                    }
                }
            }
            return sample;
        }

        private static Bitmap GenerateRandomImage(PixelMaskType type, int scale, Color color)
        {
            // Any type other than SpaceShipMask or SpinedRobotMask, Mix included, falls back to
            // the robot template.
            int[,] mask = TemplateToMask(type == PixelMaskType.SpaceShipMask ? SpaceshipTemplate : type == PixelMaskType.SpinedRobotMask ? SpinedRobotTemplate : RobotTemplate);
            RandomizeMask(mask);
            AddBorderToMask(mask);
            mask = MirrorArrayHorizontally(mask, type == PixelMaskType.SpaceShipMask ? MirrorMode.Left : MirrorMode.Right);
            return MaskToBitmap(mask, scale, color, null, false);
        }

        private static bool IsFilled(int[,] mask, int x, int y)
        {
            return x >= 0 && y >= 0 && x < mask.GetLength(0) && y < mask.GetLength(1) && mask[x, y] == -1;
        }

        private static int[,] TemplateToMask(string[] template)
        {
            // The width comes from the first row, so every row must be as long. Subtracting '0'
            // turns each digit into its value; for example, row 1 "000122" sets mask[3,1] = 1 and
            // mask[4,1] = 2.
            var mask = new int[template[0].Length, template.Length];
            for (var x = 0; x < mask.GetLength(0); x++)
            {
                for (var y = 0; y < mask.GetLength(1); y++)
                {
                    mask[x, y] = template[y][x] - '0';
                }
            }
            return mask;
        }
    }
}
