// Stands in for the Godot engine: vectors, rectangles, transforms and Mathf.
using System;
using System.Globalization;
using System.Numerics;

namespace Godot;

public struct Vector2
{
	public float X, Y;
	public static readonly Vector2 Zero = new(0, 0);
	public Vector2(float x, float y) => (X, Y) = (x, y);
	public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.X + b.X, a.Y + b.Y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.X - b.X, a.Y - b.Y);
	public static Vector2 operator /(Vector2 a, float d) => new(a.X / d, a.Y / d);
	public override string ToString() => string.Create(CultureInfo.InvariantCulture, $"({X}, {Y})");
}

public struct Vector2I : IEquatable<Vector2I>
{
	public int X, Y;
	public Vector2I(int x, int y) => (X, Y) = (x, y);
	public static implicit operator Vector2(Vector2I v) => new(v.X, v.Y);
	public static bool operator ==(Vector2I a, Vector2I b) => a.Equals(b);
	public static bool operator !=(Vector2I a, Vector2I b) => !a.Equals(b);
	public bool Equals(Vector2I other) => X == other.X && Y == other.Y;
	public override bool Equals(object obj) => obj is Vector2I other && Equals(other);
	public override int GetHashCode() => HashCode.Combine(X, Y);
	public override string ToString() => $"({X}, {Y})";
}

public struct Rect2I
{
	public Vector2I Position, Size;
	public Rect2I(int x, int y, int width, int height) => (Position, Size) = (new(x, y), new(width, height));
}

public struct Transform2D
{
	/// <summary>
	/// Godot's Transform2D also holds X and Y basis vectors for rotation and scale, but this stub
	/// keeps only the origin.
	/// </summary>
	public Vector2 Origin;
}

public static class Mathf
{
	public static int Wrap(int value, int min, int max) => WrapNumber(value, min, max);
	public static float Wrap(float value, float min, float max) => WrapNumber(value, min, max);
	public static double Wrap(double value, double min, double max) => WrapNumber(value, min, max);

	/// <summary>Wraps value into [min, max); an empty range gives min.</summary>
	private static T WrapNumber<T>(T value, T min, T max) where T : INumber<T>
	{
		T range = max - min;
		return T.IsZero(range) ? min : min + ((value - min) % range + range) % range;
	}

	public static int Min(int a, int b) => Math.Min(a, b);
	public static float Min(float a, float b) => Math.Min(a, b);
	public static double Min(double a, double b) => Math.Min(a, b);
	public static int Max(int a, int b) => Math.Max(a, b);
	public static float Max(float a, float b) => Math.Max(a, b);
	public static double Max(double a, double b) => Math.Max(a, b);
}
