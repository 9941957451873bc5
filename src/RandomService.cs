/*
 * Wraps UnityEngine.Random and reseeds it in the constructor; GetInt excludes max, while GetFloat
 * includes it.
 */
using UnityEngine;

public class RandomService : IRandomService
{
    private int seed;

    public RandomService()
    {
        int seed = GetInt(0,100000);
        Random.InitState(seed);
    }

    public float GetFloat(float min, float max)
    {
        return Random.Range(min, max);

    }

    public int GetInt(int min, int max)
    {
        return Random.Range(min, max);
    }
}
