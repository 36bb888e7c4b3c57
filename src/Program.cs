/*
 * Starts the Windows Forms application on a single-threaded apartment thread and shows Form1 until
 * it closes. Bench is a console timing run that compares two ways of picking the shorter of two
 * fixed vectors.
 */
using System;
using System.Windows.Forms;
using Utils.Mathematics;
using Utils;

namespace Morphing
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }

        /// <summary>
        /// Times count passes of each approach with one TimerHR and prints each duration. vA is
        /// about 2.83 long and vB about 3.02, so the else branch runs on every pass.
        /// </summary>
        private static void Bench(long count)
        {
            TimerHR timer = new TimerHR();

            Utils.Mathematics.Vector2 vA = new Vector2(2, 2);
            Utils.Mathematics.Vector2 vB = new Vector2(1.0 / 3.0, 3);
            Utils.Mathematics.Vector2 vR = vA;

            double N = Math.PI;

            bool isAbetter;
            double tempLength = 0;

            timer.Start();
            for (long i = 0; i < count; i++)
            {
                var a = vA.Length();
                var b = vB.Length();

                if (a > b)
                {
                    isAbetter = false;
                    tempLength = b;
                }
                else
                {
                    isAbetter = true;
                    tempLength = a;
                }
            }
            vR = vA;
            timer.Stop();
            Console.WriteLine("Type 1 ~ " + timer.Duration());

            timer.Start();
            // The second approach compares squared lengths, which keep the same order as the
            // lengths, and takes a square root only for the shorter vector.
            for (long i = 0; i < count; i++)
            {
                var a = vA.LengthSq();
                var b = vB.LengthSq();

                if (a > b)
                {
                    isAbetter = false;
                    tempLength = vB.Length();
                }
                else
                {
                    isAbetter = true;
                    tempLength = vA.Length();
                }

            }
            timer.Stop();
            Console.WriteLine("Type 2 ~ " + timer.Duration());

            Console.WriteLine();
        }
    }
}
