/*
 * Stores a line as a x + b y + c = 0, built from two points or from a point and an angle in
 * degrees, and uses it to reflect or project points and to intersect with another line.
 */
using UnityEngine;

public class ZLinearEquation
{
    public float a;
    public float b;
    public float c;

    public ZLinearEquation(Vector2 p0, Vector2 p1)
	{
        a = (p0.y - p1.y) / (p0.x - p1.x);
        // With b = -1 this is y = a x + c: points (0, 1) and (2, 5) give a = 2 and c = 1; the two
        // x values must differ.
        c = p0.y - a * p0.x;
        b = -1;
	}

    public ZLinearEquation(Vector2 p0, float angle)
    {
        if (angle == 90)
		{
            a = 1;
            b = 0;
            c = -p0.x;

            return;
		}

        if (angle == 0)
        {
            a = 0;
            b = 1;
            c = -p0.y;

            return;
        }

        a = Mathf.Tan(angle * Mathf.Deg2Rad);
        c = p0.y - a * p0.x;
        b = -1;
    }

	public Vector2 SymmetryPoint(Vector2 p)
	{
        float d = (a * p.x + b * p.y + c) / (a * a + b * b);
        // For y = x (a = 1, b = -1, c = 0) and p = (2, 0), d = 1, so the mirror point is (0, 2),
        // and ProjectionPoint gives (1, 1).
        return new Vector2(p.x - 2 * a * d, p.y - 2 * b * d);
    }

    public Vector2 ProjectionPoint(Vector2 p)
    {
        float d = (a * p.x + b * p.y + c) / (a * a + b * b);
        return new Vector2(p.x - a * d, p.y - b * d);
    }

    public Vector2 IntersectionPoint(ZLinearEquation l)
	{
        // Cramer's rule; the shared denominator is zero for parallel lines.
        return new Vector2((b * l.c - c * l.b) / (a * l.b - b * l.a), (c * l.a - a * l.c) / (a * l.b - b * l.a));
    }

    public override string ToString()
    {
        return string.Format("{0} {1} {2}", a, b, c);
    }
}
