/*
 * Console walk-through of PixelMaskGenerator from the PixelRobots library. It builds a robot mask
 * and then a spaceship mask, printing each stage (basic, randomized, bordered, mirrored) and
 * saving plain and antialiased scaled bitmaps beside the executable. It then writes random sample
 * sheets and opens index.html from the same directory in a browser. Every printed mask and section
 * waits for a key, so the run needs an interactive console.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using PixelRobots;

namespace Tester
{
    class Program
    {
        /// <summary>
        /// Passed as the scale argument to every MaskToBitmap call and echoed in the save messages,
        /// so the text matches the saved images.
        /// </summary>
        private static readonly int BitmapScale = 5;
        private static Random rnd = new Random();

        static void Main(string[] args)
        {
            // All output paths are built from the directory of the running assembly, so files land
            // beside the executable whatever the working directory is.
            string exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string filenameRobot = Path.Combine(exePath, "robot.png");
            string filenameRobotAntialiased = Path.Combine(exePath, "robotAntialiased.png");
            string filenameSpaceship = Path.Combine(exePath, "spaceship.png");
            string filenameSpaceshipAntialiased = Path.Combine(exePath, "spaceshipAntialiased.png");
            string filenameSampleSpaceship = Path.Combine(exePath, "sampleSpaceships.png");
            string filenameSampleRobots = Path.Combine(exePath, "sampleRobots.png");
            string filenameSampleSpinedRobots = Path.Combine(exePath, "sampleSpinedRobots.png");
            string filenameSampleRandom = Path.Combine(exePath, "sampleRandom.png");
            // index.html is only opened at the end, never written by this code, so it must already
            // sit beside the executable.
            string filenameHtml = Path.Combine(exePath, "index.html");

            // **************************************
            // ************ ROBOT *******************
            // **************************************
            // Basic robot example
            Console.WriteLine("*** ROBOT ********");
            Console.WriteLine(); 
            int[,] mask = PixelMaskGenerator.BasicRobotMask;
            PrintMask("Basic robot mask (left half of a robot):", mask);
            // Randomize and border are called without using a return value; only the mirror step's
            // result is assigned back to mask, so the later steps must see the same array.
            PixelMaskGenerator.RandomizeMask(mask);
            PrintMask("Randomized robot mask (left half of a robot):", mask);
            PixelMaskGenerator.AddBorderToMask(mask);
            PrintMask("Robot mask with border (left half of a robot):", mask);
            // The robot uses MirrorMode.Right and the spaceship below uses Left; the printed title
            // ties Right to mirroring around the right column.
            mask = PixelMaskGenerator.MirrorArrayHorizontally(mask, PixelMaskGenerator.MirrorMode.Right);
            PrintMask("Final robot mask, mirrored around right column:", mask);
            Console.WriteLine(@"Saving robot to '" + filenameRobot + @"' scaled " + BitmapScale + " times.");
            // The last argument differs only between these two calls, false and then true, and the
            // results go to the plain and Antialiased files respectively.
            Image robotImage = PixelMaskGenerator.MaskToBitmap(mask, BitmapScale, Color.LightGreen, null, false);
            Image robotImageWithAntialias = PixelMaskGenerator.MaskToBitmap(mask, BitmapScale, Color.LightGreen, null, true);
            robotImage.Save(filenameRobot);
            robotImageWithAntialias.Save(filenameRobotAntialiased);
            Console.WriteLine();

            // **************************************
            // ************ SPACESHIP ***************
            // **************************************
            Console.WriteLine("*** SPACESHIP ********");
            Console.WriteLine();
            mask = PixelMaskGenerator.BasicSpaceshipMask;
            PrintMask("Basic SpaceShip mask (left half of a spaceship):", mask);
            PixelMaskGenerator.RandomizeMask(mask);
            PrintMask("Randomized SpaceShip mask (left half of a spaceship):", mask);
            PixelMaskGenerator.AddBorderToMask(mask);
            PrintMask("SpaceShip mask with border (left half of a spaceship):", mask);
            mask = PixelMaskGenerator.MirrorArrayHorizontally(mask, PixelMaskGenerator.MirrorMode.Left);
            PrintMask("Final mirrored SpaceShip mask:", mask);
            Console.WriteLine(@"Saving SpaceShip to '" + filenameSpaceship + @"' scaled " + BitmapScale + " times.");
            Image spaceShipImage = PixelMaskGenerator.MaskToBitmap(mask, BitmapScale, Color.CornflowerBlue, null, false);
            Image spaceShipImageWithAntialias = PixelMaskGenerator.MaskToBitmap(mask, BitmapScale, Color.CornflowerBlue, null, true);
            spaceShipImage.Save(filenameSpaceship);
            spaceShipImageWithAntialias.Save(filenameSpaceshipAntialiased);

            // **********************************************
            // ************ Sample robots *******************
            // **********************************************
            Console.WriteLine("************************");
            Console.WriteLine(@"Creating 3 different 10x10 samples with random images");
            WaitForInput();
            // The second argument matches the grid size in the console message (10 here, 25 for
            // the mixed sample); each sheet is saved and disposed before bitmapSample is
            // reassigned, so no image handle is left open.
            Image bitmapSample = PixelMaskGenerator.GenerateRandomSample(3, 10, PixelMaskType.RobotMask, Color.Silver);
            bitmapSample.Save(filenameSampleRobots);
            bitmapSample.Dispose();
            bitmapSample = PixelMaskGenerator.GenerateRandomSample(3, 10, PixelMaskType.SpinedRobotMask, Color.LightGreen);
            bitmapSample.Save(filenameSampleSpinedRobots);
            bitmapSample.Dispose();

            // **********************************************
            // ************ Sample spaceships ***************
            // **********************************************
            bitmapSample = PixelMaskGenerator.GenerateRandomSample(3, 10, PixelMaskType.SpaceShipMask, Color.CornflowerBlue);
            bitmapSample.Save(filenameSampleSpaceship);
            bitmapSample.Dispose();

            // ****************************************************
            // ************ Big sample with mixed masks ***********
            // ****************************************************
            Console.WriteLine(@"Creating 25x25 sample with mixed types of random images");
            WaitForInput();
            bitmapSample = PixelMaskGenerator.GenerateRandomSample(1, 25, PixelMaskType.Mix, Color.Orange);
            bitmapSample.Save(filenameSampleRandom);
            bitmapSample.Dispose();
           
            // **********************************************
            // ************ Show all generated images *******
            // **********************************************
            Console.WriteLine("Ready to open generated images in default browser...");
            WaitForInput();
            // On Unix the HTML path goes to xdg-open, wrapped in quotes so a directory with spaces
            // stays one argument; elsewhere the path itself is passed to Process.Start.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + filenameHtml + "\"");
            else
                Process.Start(filenameHtml);

            // Keeps the console open after the browser launch until ENTER is pressed.
            Console.WriteLine("Press ENTER to exit");
            Console.ReadLine();
        }

        private static void PrintMask(string title, int[,] mask)
        {
            Console.WriteLine(title);
            PrintMask(mask);
        }

        /// <summary>
        /// The first dimension is read as columns and the second as rows, so mask[colNo, rowNo]
        /// prints one visual row per second-dimension index.
        /// </summary>
        private static void PrintMask(int[,] mask)
        {
            // The rule is two characters wider than the mask to cover the two pipe borders; a
            // 3-column mask gets 5 dashes.
            for (var i = 0; i < mask.GetLength(0) + 2; i++)
            {
                Console.Write("-");
            }
            Console.WriteLine();
            for (var rowNo = 0; rowNo < mask.GetLength(1); rowNo++)
            {
                Console.Write(@"|");
                for (var colNo = 0; colNo < mask.GetLength(0); colNo++)
                {
                    // -2 prints X, -1 prints *, 0 prints a blank, and any other value prints its
                    // number; a value of 10 or more prints two characters and pushes that row's
                    // right border out of line.
                    switch (mask[colNo, rowNo])
                    {
                        case -2:
                            Console.Write("X");
                            break;
                        case -1:
                            Console.Write("*");
                            break;
                        case 0:
                            Console.Write(" ");
                            break;
                        default:
                            Console.Write(mask[colNo, rowNo]);
                            break;
                    }
                }
                Console.Write(@"|");
                Console.WriteLine();
            }
            for (var i = 0; i < mask.GetLength(0) + 2; i++)
            {
                Console.Write("-");
            }
            Console.WriteLine();
            // Pausing after every printed mask lets each stage be read before the next one changes
            // the array.
            WaitForInput();
        }

        /// <summary>
        /// ReadKey blocks until a key is pressed and throws InvalidOperationException when console
        /// input is redirected, so the program cannot run unattended.
        /// </summary>
        private static void WaitForInput()
        {
            Console.WriteLine("Any key to continue...");
            Console.ReadKey();
        }
    }
}
