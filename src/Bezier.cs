/*
 * Evaluates a Bézier curve of any degree at parameter mu by summing each control point weighted by
 * its Bernstein polynomial.
 */
using UnityEngine;

public class Bezier
{
    public Bezier()
    {
    }

    public static Vector3 GetPosition(Vector3[] p, float mu)
    {
        return GetPosition(p, p.Length - 1, mu);
    }

    public static Vector3 GetPosition(Vector3[] p, int n, float mu)
    {
        // A mu of 1 or more returns the last point, which also avoids dividing by zero in a /= (1
        // - mu).
        if (mu >= 1f)
            return p[n];

        Vector3 r = Vector3.zero;
        float b = 1;
        float a = Mathf.Pow(1f - mu, n);

        for (int k = 0; k <= n; k++)
        {
            int i = n;
            int j = k;
            int m = n - k;
            // b is mu^k and a is (1-mu)^(n-k). The while loop multiplies in n! and divides out k!
            // and (n-k)! step by step to keep numbers small. For n=2 and mu=0.5 the weights come
            // out 0.25, 0.5, 0.25.
            float blend = b * a;
            b *= mu;
            a /= (1f - mu);

            while (i >= 1)
            {
                blend *= i;
                i--;

                if (j > 1)
                {
                    blend /= j;
                    j--;
                }

                if (m > 1)
                {
                    blend /= m;
                    m--;
                }
            }

            r.x += p[k].x * blend;
            r.y += p[k].y * blend;
            r.z += p[k].z * blend;
        }

        return r;
    }
}
