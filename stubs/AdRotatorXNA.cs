// Stand-in for AdRotatorXNA, the ad service: a new ad is only announced.
using System;
using Microsoft.Xna.Framework;

namespace AdRotatorXNA
{
    public class AdRotatorXNAComponent
    {
        public static readonly AdRotatorXNAComponent Current = new AdRotatorXNAComponent();

        public bool Enabled, Visible;
        public Vector2 AdPosition;

        public void Invalidate()
        {
            if (Enabled && Visible) Console.WriteLine("ad: new ad at {0},{1}", AdPosition.X, AdPosition.Y);
        }
    }
}
