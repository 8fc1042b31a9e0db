using System;

/// <summary>
/// LU factorisation with partial (row) pivoting, in place. The rmatrixlu method uses 0-based
/// arrays [0..M-1, 0..N-1], the ludecomposition method 1-based arrays [1..M, 1..N].
/// </summary>
class LuDecomposition
{
    /*************************************************************************
    LU decomposition of a general matrix: P*A = L*U.

    INPUT PARAMETERS:
        A       -   matrix. Array whose indexes range within [0..M-1, 0..N-1].
        M       -   number of rows.
        N       -   number of columns.

    OUTPUT PARAMETERS:
        A       -   unit lower triangular L below the diagonal, U on and
                    above it.
        Pivots  -   table of permutations. Array[0..Min(M,N)-1]: at step I
                    row I was swapped with row Pivots[I].
    *************************************************************************/
    public static void rmatrixlu(ref double[,] a, int m, int n, ref int[] pivots)
    {
        // One pivot per elimination step. If M or N is zero the array is empty and factorize does
        // nothing.
        pivots = new int[Math.Min(m, n)];
        factorize(a, 0, m, n, pivots);
    }


    /*************************************************************************
    LU decomposition of a general matrix: P*A = L*U.

    INPUT PARAMETERS:
        A       -   matrix. Array whose indexes range within [1..M, 1..N].
        M       -   number of rows.
        N       -   number of columns.

    OUTPUT PARAMETERS:
        A       -   unit lower triangular L below the diagonal, U on and
                    above it.
        Pivots  -   table of permutations. Array[1..Min(M,N)]: at step I
                    row I was swapped with row Pivots[I].
    *************************************************************************/
    public static void ludecomposition(ref double[,] a, int m, int n, ref int[] pivots)
    {
        // One extra slot so indexes 1..Min(M,N) fit. Slot 0 is never written and stays 0.
        pivots = new int[Math.Min(m, n) + 1];
        factorize(a, 1, m, n, pivots);
    }


    /*************************************************************************
    Gaussian elimination on the rows and columns [b..b+M-1, b..b+N-1].
    A zero pivot column is left as it is: U then has a zero on its diagonal.
    *************************************************************************/
    private static void factorize(double[,] a, int b, int m, int n, int[] pivots)
    {
        // Exclusive bound on the steps. For example b = 1, M = 3, N = 2 gives last = 3, so steps K
        // = 1 and 2.
        int last = Math.Min(m, n) + b;
        for (int k = b; k < last; k++)
        {
            int p = k;
            // The search looks only at rows below K. The strict > keeps the first row with the
            // largest magnitude, so a tie causes no swap.
            for (int i = k + 1; i < m + b; i++)
            {
                if (Math.Abs(a[i, k]) > Math.Abs(a[p, k]))
                    p = i;
            }
            // Stored even when P == K, so a step without a swap records its own index; rmatrixdet
            // counts swaps by Pivots[I] != I.
            pivots[k] = p;
            if (p != k)
            {
                // The whole row is swapped, including the multipliers already stored left of K, so
                // the rows of L follow P.
                for (int j = b; j < n + b; j++)
                {
                    double v = a[k, j];
                    a[k, j] = a[p, j];
                    a[p, j] = v;
                }
            }
            // After choosing the largest magnitude, a zero here means the column is zero from K
            // down. Nothing is left to eliminate, and skipping avoids dividing by zero.
            if (a[k, k] == 0)
                continue;
            for (int i = k + 1; i < m + b; i++)
            {
                // The multiplier is stored in place of the eliminated entry, which builds L below
                // the diagonal.
                a[i, k] = a[i, k] / a[k, k];
                // Starts at K+1 because column K now holds the multiplier.
                for (int j = k + 1; j < n + b; j++)
                    a[i, j] = a[i, j] - a[i, k] * a[k, j];
            }
        }
    }
}
