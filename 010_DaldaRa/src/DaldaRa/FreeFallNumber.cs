using System;
using System.Diagnostics;

namespace DaldaRa
{
    /// <summary>
    /// A level that follows its target: it rises toward a higher target, by 1/FastRiseFactor of the gap each time it is
    /// read, and falls toward a lower one with the acceleration G (units per ms²), never below InitialNumber.
    /// </summary>
    public class FreeFallNumber
    {
        readonly Stopwatch clock = Stopwatch.StartNew();
        float initialNumber, current, target;
        double velocity, lastTime;

        public FreeFallNumber(float initialNumber)
        {
            InitialNumber = initialNumber;
            G = 0.008f;
            FastRiseFactor = 1;
        }

        /// <summary>The floor; setting it puts the level and its target there.</summary>
        public float InitialNumber
        {
            get { return initialNumber; }
            set
            {
                initialNumber = current = target = value;
                velocity = 0;
            }
        }

        public float G { get; set; }

        public float FastRiseFactor { get; set; }

        public void SetValue(float value)
        {
            target = Math.Max(value, initialNumber);
        }

        public float GetCurrentNumber()
        {
            double now = clock.Elapsed.TotalMilliseconds;
            double elapsed = now - lastTime;
            lastTime = now;
            if (target >= current)
            {
                velocity = 0;
                current += (target - current) / Math.Max(1, FastRiseFactor);
            }
            else
            {
                velocity += G * elapsed;
                current = (float)Math.Max(target, current - velocity * elapsed);
                if (current == target)
                    velocity = 0;
            }
            return current;
        }
    }
}
