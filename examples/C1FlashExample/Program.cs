/*
 * Entry point of the example. Three arguments starting with --verb go to DesignHost.Run. Exactly
 * one argument is taken as the output path, and the drawing is rendered there. Any other argument
 * count prints the usage line and returns 1.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.C1Flash;

namespace C1FlashExample
{
    /// <summary>
    /// Draws a few shapes and a gradient fill on a canvas and writes them to the SWF file named on the command line.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // This is checked before the count test so that the three-argument verb form is not
            // rejected as a usage error.
            if (args.Length == 3 && args[0] == "--verb") return DesignHost.Run(args[1], args[2]);
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: C1FlashExample <file.swf>");
                return 1;
            }
            C1FlashCanvas canvas = new C1FlashCanvas(400, 300);
            canvas.Clear(Color.LightYellow);
            // The brush rectangle matches the filled rectangle, so with angle 0 the blend runs
            // from SteelBlue at its left edge to White at its right edge. The brush is disposed
            // once the fill call returns.
            using (Brush gradient = new LinearGradientBrush(new Rectangle(20, 20, 200, 120), Color.SteelBlue, Color.White, 0f))
            {
                canvas.FillRectangle(gradient, new Rectangle(20, 20, 200, 120));
            }
            canvas.FillEllipse(Brushes.Orange, new Rectangle(240, 40, 120, 80));
            canvas.DrawRectangle(new Pen(Color.Navy, 2), new Rectangle(20, 20, 200, 120));
            // The angles are in degrees: the pie starts at -30 and sweeps 300, which leaves a
            // 60-degree wedge of the circle unfilled.
            canvas.FillPie(Brushes.SeaGreen, new Rectangle(40, 160, 120, 120), -30, 300);
            canvas.DrawBezier(new Pen(Color.Crimson, 3), new Point(200, 280), new Point(250, 150), new Point(320, 300), new Point(380, 170));
            canvas.RenderToFile(args[0]);
            Console.WriteLine("wrote " + args[0]);
            return 0;
        }
    }
}
