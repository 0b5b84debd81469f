// Stand-in for the Perlin noise class of Unity's procedural examples: smooth 3D gradient noise, about -1..1.
using System;

public class Perlin
{
	const int Size = 256;
	int[] hash = new int[Size * 2];
	float[] gradients = new float[Size * 3];

	public Perlin()
	{
		// a fixed pseudo-random lattice: shuffled indices and unit gradient vectors
		uint seed = 20120621;
		for (int i = 0; i < Size; i++)
			hash[i] = i;
		for (int i = Size - 1; i > 0; i--) {
			int j = (int)(Next(ref seed) % (uint)(i + 1));
			int swap = hash[i];
			hash[i] = hash[j];
			hash[j] = swap;
		}
		for (int i = 0; i < Size; i++)
			hash[Size + i] = hash[i];
		for (int i = 0; i < Size; i++) {
			float x, y, z, length;
			do {
				x = Next(ref seed) / (float)uint.MaxValue * 2 - 1;
				y = Next(ref seed) / (float)uint.MaxValue * 2 - 1;
				z = Next(ref seed) / (float)uint.MaxValue * 2 - 1;
				length = MathF.Sqrt(x * x + y * y + z * z);
			} while (length > 1 || length < 0.1f);
			gradients[i * 3] = x / length;
			gradients[i * 3 + 1] = y / length;
			gradients[i * 3 + 2] = z / length;
		}
	}

	static uint Next(ref uint seed)
	{
		seed ^= seed << 13;
		seed ^= seed >> 17;
		seed ^= seed << 5;
		return seed;
	}

	public float Noise(float x, float y, float z)
	{
		int ix = (int)MathF.Floor(x), iy = (int)MathF.Floor(y), iz = (int)MathF.Floor(z);
		float fx = x - ix, fy = y - iy, fz = z - iz;
		float u = Smooth(fx), v = Smooth(fy), w = Smooth(fz);
		float result = 0;
		for (int corner = 0; corner < 8; corner++) {
			int cx = corner & 1, cy = (corner >> 1) & 1, cz = corner >> 2;
			int g = hash[hash[hash[(ix + cx) & 255] + ((iy + cy) & 255)] + ((iz + cz) & 255)] * 3;
			float dot = gradients[g] * (fx - cx) + gradients[g + 1] * (fy - cy) + gradients[g + 2] * (fz - cz);
			result += dot * (cx == 1 ? u : 1 - u) * (cy == 1 ? v : 1 - v) * (cz == 1 ? w : 1 - w);
		}
		// unit gradients keep 3D noise within ±√3/2; scale it to about ±1
		return result * 1.1547f;
	}

	static float Smooth(float t)
	{
		return t * t * t * (t * (t * 6 - 15) + 10);
	}
}
