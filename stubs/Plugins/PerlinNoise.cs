// Stand-in for the PerlinNoise plug-in class: octave gradient noise in two dimensions. Each octave doubles
// the frequency and scales the amplitude by the persistence.
using System;

public class PerlinNoise
{
	readonly double frequency, amplitude, persistence;
	readonly int octaves;
	readonly int[] permutation = new int[512];

	public PerlinNoise(double frequency, double amplitude, double persistence, int octaves)
	{
		this.frequency = frequency;
		this.amplitude = amplitude;
		this.persistence = persistence;
		this.octaves = octaves;
		int[] p = new int[256];
		for (int i = 0; i < 256; i++) p[i] = i;
		Random r = new Random(0);
		for (int i = 255; i > 0; i--) { int j = r.Next(i + 1); int t = p[i]; p[i] = p[j]; p[j] = t; }
		for (int i = 0; i < 512; i++) permutation[i] = p[i & 255];
	}

	public double Function2D(double x, double y)
	{
		double total = 0, f = frequency, a = amplitude;
		for (int i = 0; i < octaves; i++)
		{
			total += Noise(x * f, y * f) * a;
			f *= 2;
			a *= persistence;
		}
		return total;
	}

	double Noise(double x, double y)
	{
		int xi = (int)Math.Floor(x) & 255, yi = (int)Math.Floor(y) & 255;
		double xf = x - Math.Floor(x), yf = y - Math.Floor(y);
		double u = Fade(xf), v = Fade(yf);
		int aa = permutation[permutation[xi] + yi], ab = permutation[permutation[xi] + yi + 1];
		int ba = permutation[permutation[xi + 1] + yi], bb = permutation[permutation[xi + 1] + yi + 1];
		double x1 = Lerp(Grad(aa, xf, yf), Grad(ba, xf - 1, yf), u);
		double x2 = Lerp(Grad(ab, xf, yf - 1), Grad(bb, xf - 1, yf - 1), u);
		return Lerp(x1, x2, v);
	}

	static double Fade(double t) { return t * t * t * (t * (t * 6 - 15) + 10); }
	static double Lerp(double a, double b, double t) { return a + t * (b - a); }
	static double Grad(int hash, double x, double y)
	{
		switch (hash & 3)
		{
			case 0: return x + y;
			case 1: return -x + y;
			case 2: return x - y;
			default: return -x - y;
		}
	}
}
