/*
 * Produces fractal Perlin noise maps normalised to 0..1, summing several octaves whose frequency
 * grows by lacunarity and amplitude shrinks by persistance. Noise3D averages three 2D Perlin
 * samples taken on the xy, xz and yz planes.
 */
using UnityEngine;

public class Noise
{
    public static float[,] GenerateNoise(System.Random random, int noiseSize, float scale, int numbOfOctaves, float persistance, float lacunarity)
    {
        float[,] noise = new float[noiseSize, noiseSize];
        Vector2[] offsets = new Vector2[numbOfOctaves];
        for (int i = 0; i < offsets.Length; i++)
        {
            // Random per-octave offsets make each seed give a different map and consume draws from
            // the shared generator.
            offsets[i] = new Vector2(random.Next(-100000, 100000), random.Next(-100000, 100000));
        }

        float maxNoiseHeight = float.MinValue;
        float minNoiseHeight = float.MaxValue;

        for (int y = 0; y < noiseSize; y++)
        {
            for (int x = 0; x < noiseSize; x++)
            {
                float amplitude = 1;
                float frequency = 1;
                float noiseHeight = 0;

                for (int i = 0; i < numbOfOctaves; i++)
                {
                    // With scale 50, x 25 and frequency 1, the sample is 0.5 plus the octave
                    // offset.
                    float sampleX = x / scale * frequency + offsets[i].x;
                    float sampleY = y / scale * frequency + offsets[i].y;

                    // Maps Perlin output from 0..1 to -1..1 so octaves can cancel as well as add.
                    float perlinValue = Mathf.PerlinNoise(sampleX, sampleY) * 2 - 1;
                    noiseHeight += perlinValue * amplitude;
                    // With lacunarity 2 and persistance 0.5, octaves use frequencies 1, 2, 4 and
                    // amplitudes 1, 0.5, 0.25.
                    frequency *= lacunarity;
                    amplitude *= persistance;
                }
                if (noiseHeight > maxNoiseHeight)
                {
                    maxNoiseHeight = noiseHeight;
                }
                if (noiseHeight < minNoiseHeight)
                {
                    minNoiseHeight = noiseHeight;
                }

                noise[y, x] = noiseHeight;
            }
        }

        for (int y = 0; y < noiseSize; y++)
        {
            for (int x = 0; x < noiseSize; x++)
            {
                // Rescales against this map's own extremes, so the lowest value becomes 0 and the
                // highest 1. If all values are equal, InverseLerp yields 0.
                noise[y, x] = Mathf.InverseLerp(minNoiseHeight, maxNoiseHeight, noise[y, x]);
            }
        }
        return noise;
    }

    //Using perlin noise
    public static float Noise3D(float x, float y, float z)
    {
        float xy = Mathf.PerlinNoise(x, y);
        float xz = Mathf.PerlinNoise(x, z);
        float yz = Mathf.PerlinNoise(y, z);

        float avg = (xy + xz + yz) / 3f;

        return avg;
    }
}
