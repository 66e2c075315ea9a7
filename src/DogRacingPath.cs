/*
 * Data types for a race path: a list of time and position samples.
 */
using System.Collections.Generic;

public class RacingTimeline
{
    public float timeLine { get; set; }
    public float position { get; set; }
}

public class RacingPath
{
    public List<RacingTimeline> dogsPosition { get; set; }
}
