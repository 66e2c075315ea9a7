/*
 * Builds a random track for each dog in one race from a given finishing order.
 * CanculateDogRacingPosition draws six sorted finish positions and hands them out by place.
 * RandomTimeline then builds each dog's keyframes. Positions are fractions that the caller scales
 * to screen units, and each keyframe's timeLine is a fraction of the whole race time.
 */
using System.Collections.Generic;
using UnityEngine;

public class DogRacingLogic
{
    public static RacingPath[] CanculateDogRacingPosition(List<int> lstFinishIndex)
    {
        List<float> finishPos = RandomFinishPos();
        // Sized for six dogs: lstFinishIndex should hold at most six distinct indexes in 0..5. A
        // dog index not in the list leaves its entry null.
        RacingPath[] result = new RacingPath[6];

        for(int i = 0; i < lstFinishIndex.Count; ++i)
        {
            RacingPath dogPath = new RacingPath();
            // The first dog in the order gets finishPos[5], the largest value, which is 0. The
            // second gets the next largest, and so on, so the track order at the end matches the
            // list order.
            dogPath.dogsPosition = RandomTimeline(finishPos[5 - i]);
            result[lstFinishIndex[i]] = dogPath;
        }

        return result;
    }

    private static List<RacingTimeline> RandomTimeline(float finishPos)
    {
        List<RacingTimeline> result = new List<RacingTimeline>();
        result.Add(new RacingTimeline() { timeLine = Random.Range(0.1f, 0.15f), position = Random.Range(-0.75f, -0.5f) });

        // The integer overload of Random.Range excludes its upper bound, so this yields 2 or 3
        // middle keyframes and a path of 4 or 5 keyframes in all.
        switch (Random.Range(2, 4))
        {
            case 2:
                result.Add(new RacingTimeline() { timeLine = Random.Range(0.2f, 0.4f), position = Random.Range(-0.75f, 0.25f) });
                result.Add(new RacingTimeline() { timeLine = Random.Range(0.6f, 0.85f), position = Random.Range(-0.75f, 0.5f) });
                break;
            case 3:
                result.Add(new RacingTimeline() { timeLine = Random.Range(0.2f, 0.3f), position = Random.Range(-0.75f, 0.25f) });
                result.Add(new RacingTimeline() { timeLine = Random.Range(0.45f, 0.6f), position = Random.Range(-0.75f, 0.5f) });
                result.Add(new RacingTimeline() { timeLine = Random.Range(0.7f, 0.85f), position = Random.Range(-0.75f, 0.5f) });
                break;
        }

        // The last keyframe sits at time 1, so every path ends exactly when the race time runs
        // out.
        result.Add(new RacingTimeline() { timeLine = 1, position = finishPos});

        return result;
    }

    private static List<float> RandomFinishPos()
    {
        List<float> randomPositionList = new List<float>();
        // Every random draw is below zero, so after sorting this 0 is always the largest value and
        // becomes the winner's finish.
        randomPositionList.Add(0);
        for (int i = 0; i < 5; ++i)
        {
            float randomX = Random.Range(-1.2f, -0.1f);
            randomPositionList.Add(randomX);
        }
        randomPositionList.Sort();
        return randomPositionList;
    }
}
