namespace AssemblyCSharp;

public static class Mathfx
{
	// Overshoots end, then settles exactly on it at value 1 (value is clamped to 0..1).
	public static float Berp(float start, float end, float value)
	{
		value = System.Math.Clamp(value, 0.0f, 1.0f);
		float rest = 1.0f - value;
		float eased = 1.0f - rest * rest * rest * (float)System.Math.Cos(value * System.Math.PI * 2.5);
		return start + (end - start) * eased;
	}
}
