using System;

/// <summary>
/// Determinant of a matrix through its LU factors. Uses 0-based arrays [0..N-1].
/// </summary>
class MatrixDeterminant
{
    /*************************************************************************
    Determinant of a general matrix.

    INPUT PARAMETERS:
        A       -   matrix. Array whose indexes range within [0..N-1, 0..N-1];
                    only the leading N x N block is read, and A is not
                    changed.
        N       -   size of the block.

    Result:
        determinant of the leading N x N block of A.
    *************************************************************************/
    public static double rmatrixdet(double[,] a, int n)
    {
        // Working on a copy leaves A unchanged and lets A be larger than N x N.
        double[,] lu = new double[n, n];
        // rmatrixlu replaces this with an array of length N.
        int[] pivots = new int[0];
        for (int i = 0; i < n; i++)
            for (int j = 0; j < n; j++)
                lu[i, j] = a[i, j];

        LuDecomposition.rmatrixlu(ref lu, n, n, ref pivots);
        double result = 1.0;
        for (int i = 0; i < n; i++)
        {
            // Product of U's diagonal. A skipped zero pivot gives 0, and N = 0 gives 1.
            result = result * lu[i, i];
            // Each row swap changes the sign.
            if (pivots[i] != i)
                result = -result;
        }
        return result;
    }
}
