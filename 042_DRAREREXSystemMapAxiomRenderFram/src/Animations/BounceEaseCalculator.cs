/*
 * Maps a normalized time to a bouncing value built from a geometric series of bounces whose widths
 * shrink by the bounciness factor; Bounces is clamped to zero or more.
 */
using System;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
    public class BounceEaseCalculator : IEasingFunction
    {
private const double DBL_EPSILON = 2.2204460492503131E-16;

public double Bounces { get; private set; }

public double Bounciness { get; private set; }

public BounceEaseCalculator(double bounces, double bounciness)
{
            Bounces = bounces;
            Bounciness = bounciness;
        }

public double Ease(double normalizedTime)
{

double bounces = Math.Max(0.0, Bounces);

double bounciness = Bounciness;

// Log base bounciness and division by one minus bounciness need a base above 1, so any bounciness
// at or below 1 becomes 1.001.
if (bounciness < 1.0 || Math.Abs(bounciness - 1.0) < 2.220446049250313e-15)
{
	bounciness = 1.001;
}

double pow = Math.Pow(bounciness, bounces);
double oneMinusBounciness = 1.0 - bounciness;
double durationMultiplier = (1.0 - pow) / oneMinusBounciness + pow / 2.0;
// Picks the bounce that holds the mirrored time 1 - normalizedTime; at normalizedTime = 1 the log
// argument is 1, the index 0, bounceStart 0, and the result 0.
double bounceIndex = Math.Floor(Math.Log(-(1.0 - normalizedTime) * durationMultiplier * (1.0 - bounciness) + 1.0, bounciness));
double nextBounceIndex = bounceIndex + 1.0;
double bounceStart = (1.0 - Math.Pow(bounciness, bounceIndex)) / (oneMinusBounciness * durationMultiplier);
double bounceEnd = (1.0 - Math.Pow(bounciness, nextBounceIndex)) / (oneMinusBounciness * durationMultiplier);
double bounceCenter = (bounceStart + bounceEnd) / 2.0;
double timeFromCenter = 1 - normalizedTime - bounceCenter;
double halfWidth = bounceCenter - bounceStart;

return -Math.Pow(1.0 / bounciness, bounces - bounceIndex) / (halfWidth * halfWidth) * (timeFromCenter - halfWidth) * (timeFromCenter + halfWidth);
}
    }
}
