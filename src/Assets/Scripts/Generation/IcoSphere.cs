/*
 * Builds a sphere mesh by subdividing the four upper faces of an octahedron into a triangle grid,
 * mirroring them below the equator and pushing every vertex out to the radius; a second builder
 * keeps only the upper dome. Each triangle has its own three vertices and the index array just
 * counts upward, so RecalculateNormals gives faceted shading. The other two methods reshape an
 * existing mesh in place.
 */
using System;
using Random = System.Random;
using UnityEngine;


public class IcoSphere
{
	public static Mesh CreateMesh(int n, float radius)
	{
		// Equals 24 * n * n: eight faces of n * n triangles with three vertices each, so n = 2
		// gives 96 slots, the first half holding the top.
		int size = n * 4 * (n * 4) / 16 * 24;
		Vector3[] vertices = new Vector3[size];
		int[] triangles = new int[size];

		CreateMeshTopPart(vertices, triangles, n);
		// Copies each top triangle into the second half with y negated and its corners taken in
		// reverse order, since mirroring flips the winding and reversing restores outward faces.
		int start = vertices.Length / 2;
		int i = 0;
		while (start < vertices.Length)
		{
			Vector3 temp = vertices[i + 2];
			triangles[start] = start;
			vertices[start++] = new Vector3(temp.x, temp.y * -1, temp.z);
			
			temp = vertices[i + 1];
			triangles[start] = start;
			vertices[start++] = new Vector3(temp.x, temp.y * -1, temp.z);

			temp = vertices[i];
			triangles[start] = start;
			vertices[start++] = new Vector3(temp.x, temp.y * -1, temp.z);
			i += 3;
		}

		for (int k = 0; k < size; k++)
		{
			vertices[k] = vertices[k].normalized * radius;
		}

		Mesh mesh = new Mesh
		{
            vertices = vertices,
            triangles = triangles
		};
		mesh.RecalculateNormals();

		return mesh;
	}
    
    public static Mesh CreateMeshOnlyTop(int n, float radius)
    {
        int size = n * 4 * (n * 4) / 16 * 24;
        size = size / 2;
        Vector3[] vertices = new Vector3[size];
        int[] triangles = new int[size];

        CreateMeshTopPart(vertices, triangles, n);

        for (int k = 0; k < size; k++)
        {
            vertices[k] = vertices[k].normalized * radius;
        }

        Mesh mesh = new Mesh
        {
            vertices = vertices,
            triangles = triangles
        };
        mesh.RecalculateNormals();

        return mesh;
    }

	private static void CreateMeshTopPart(Vector3[] vertices, int[] triangles, int n)
	{
		int start = 0;

		Vector3[] vect = new Vector3[6];
		vect[0] = new Vector3(0, 1, 0);
		vect[1] = new Vector3(1, 0, 0);
		vect[2] = new Vector3(0, 0, 1);
		vect[3] = new Vector3(-1, 0, 0);
		vect[4] = new Vector3(0, 0, -1);
		vect[5] = new Vector3(0, 0, -1);


		float startDistance = Vector3.Distance(vect[0], vect[1]) / n;

		for (int i = 0; i < 4; i++)
		{
			Vector3 dirX = vect[i + 1] - vect[0];
			Vector3 dirY = (i < 3 ? vect[i + 2] : vect[1]) - vect[0];

			for (int j = 0; j < n; j++)
			{
				Vector3 vertexStart1 = vect[0];
				Vector3 vertexStart2 = vect[0];
				Vector3 vertexStart3 = vect[0];

				// Grid point (a, b) is the apex plus a steps along dirX and b along dirY, with a +
				// b at most n; row j starts at a = j, and vertexStart4 at (j - 1, 1) closes the
				// inverted triangle between rows, giving n * n triangles per face.
				vertexStart1 = vect[0] + dirX.normalized * startDistance * j;
				vertexStart2 = vertexStart1 + dirX.normalized * startDistance;
				vertexStart3 = vertexStart1 + dirY.normalized * startDistance;
				Vector3 vertexStart4 = vect[0] + dirX.normalized * startDistance * (j - 1);
				vertexStart4 += dirY.normalized * startDistance;
				for (int k = 0; k < n - j; k++)
				{
					triangles[start] = start;
					vertices[start++] = vertexStart1;
					triangles[start] = start;
					vertices[start++] = vertexStart3;
					triangles[start] = start;
					vertices[start++] = vertexStart2;

					if (j > 0)
					{
						triangles[start] = start;
						vertices[start++] = vertexStart1;
						triangles[start] = start;
						vertices[start++] = vertexStart4;
						triangles[start] = start;
						vertices[start++] = vertexStart3;
					}

					vertexStart2 += dirY.normalized * startDistance;
					vertexStart3 += dirY.normalized * startDistance;
					vertexStart1 += dirY.normalized * startDistance;
					vertexStart4 += dirY.normalized * startDistance;
				}
			}
		}
	}

	public static void AddNoise(Mesh mesh, Random random, float noiseMax)
	{
		Vector3[] vertices = mesh.vertices;

		int seed = random.Next(-10000, 10000);
		float maxNoise = float.MinValue;
		float minNoise = float.MaxValue;
		float[] noiseValues = new float[vertices.Length];
		for (int i = 0; i < vertices.Length; i++)
		{
			float value = Noise.Noise3D(vertices[i].x + seed, vertices[i].y + seed, vertices[i].z + seed);
			if (value > maxNoise) maxNoise = value;
			if (value < minNoise) minNoise = value;
			noiseValues[i] = value;
		}

		for (int i = 0; i < vertices.Length; i++)
		{
			// A vertex at distance r moves to r * (1 + t * noiseMax) with t in 0 to 1; if all
			// samples are equal InverseLerp gives 0 and nothing moves.
			vertices[i] += vertices[i] * Mathf.InverseLerp(minNoise, maxNoise, noiseValues[i]) * noiseMax;
		}

		mesh.vertices = vertices;
	}

	public static void AddTearShape(Mesh mesh, float yMaxToAdd)
	{
        Vector3[] vertices = mesh.vertices;

        for(int i = 0; i < vertices.Length; i++)
        {
            // The lower half is untouched; the top pole rises by yMaxToAdd and a vertex at 45
            // degrees by about half of it.
            if (vertices[i].y > 0) vertices[i].y += Mathf.Pow(vertices[i].normalized.y, 2) * yMaxToAdd;
        }

        mesh.vertices = vertices;
    }
}
