/*
 * Times named code sections. Each instance joins the static AllProfilers list; Start restarts a
 * Stopwatch, Stop adds the seconds since that Start, and Print reports the sum as a percentage of
 * a given total, then zeroes it.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion
namespace AcidRain
{
    class Profiler
    {
        static public List<Profiler> AllProfilers = new List<Profiler>();

        private string name;
        private double elapsedTime;
        private Stopwatch stopwatch;

        public Profiler(string name)
        {
            this.name = name;
            AllProfilers.Add(this);
        }

        public void Start()
        {
            stopwatch = Stopwatch.StartNew();
        }

        public void Stop()
        {
            elapsedTime += stopwatch.Elapsed.TotalSeconds;
        }

        public void Print(double totalTime)
        {
            // For example, 0.004 seconds out of 0.016 prints 25.00%.
            Trace.WriteLine(String.Format("{0}: {1:F2}%", name, elapsedTime * 100 / totalTime));
            elapsedTime = 0;
        }
    }
}
