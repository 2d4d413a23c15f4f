/*
 * Startable detector raising VarianceDetected when make item timing variance appears.
 */
using System;

namespace Dorroza.State.Services.Monitoring;

internal interface IMakeItemTimingVarianceDetector
{
    event Action VarianceDetected;

    void Start();

    void Stop();
}
