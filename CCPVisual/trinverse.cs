using System;

/// <summary>
/// Inversion of a triangular matrix in place. The rmatrixtrinverse method uses 0-based arrays
/// [0..N-1], the invtriangular method 1-based arrays [1..N]. The other triangle is left as it is.
/// </summary>
class trinverse
{
    /*************************************************************************
    Triangular matrix inversion.

    INPUT PARAMETERS:
        A           -   matrix. Array whose indexes range within [0..N-1, 0..N-1].
        N           -   size of matrix A.
        IsUpper     -   True, if the upper triangle is inverted, False for
                        the lower one.
        IsUnitTriangular
                    -   True, if the diagonal is taken as 1 (and not read).

    OUTPUT PARAMETERS:
        A           -   the chosen triangle holds its inverse.

    Result:
        True, if the matrix is not singular.
        False, if a diagonal element is zero.
    *************************************************************************/
    public static bool rmatrixtrinverse(ref double[,] a, int n, bool isupper, bool isunittriangular)
    {
        return invert(a, 0, n, isupper, isunittriangular);
    }


    /*************************************************************************
    Triangular matrix inversion, as rmatrixtrinverse.

    INPUT PARAMETERS:
        A           -   matrix. Array whose indexes range within [1..N, 1..N].
        N, IsUpper, IsUnitTriangular, Result: as in rmatrixtrinverse.
    *************************************************************************/
    public static bool invtriangular(ref double[,] a, int n, bool isupper, bool isunittriangular)
    {
        return invert(a, 1, n, isupper, isunittriangular);
    }


    /*************************************************************************
    Inverts the triangle of [b..b+N-1, b..b+N-1] column by column. Column J
    of the inverse is -inv(A[J,J]) times the already inverted block applied
    to column J of A; the block is the part above J for an upper matrix and
    the part below J for a lower one.
    *************************************************************************/
    private static bool invert(double[,] a, int b, int n, bool isupper, bool isunittriangular)
    {
        // Sized N+B so that index B+N-1 fits for both bases. For B = 1, slot 0 is unused.
        double[] column = new double[n + b];
        for (int step = 0; step < n; step++)
        {
            // Upper columns go left to right and lower columns right to left, so the block that
            // column J needs is already inverted.
            int j = isupper ? b + step : b + n - 1 - step;
            // At the first step From > To, so the row range is empty.
            int from = isupper ? b : j + 1;
            int to = isupper ? j - 1 : b + n - 1;
            // With a unit diagonal the inverse diagonal is 1, so the factor is -1.
            double ajj = -1.0;
            if (!isunittriangular)
            {
                // On false, the columns handled earlier are already overwritten, so A is left
                // partly inverted.
                if (a[j, j] == 0)
                    return false;
                a[j, j] = 1.0 / a[j, j];
                ajj = -a[j, j];
            }
            // Column J is copied because a[I,J] is overwritten below while later rows still read
            // the old values through column[K].
            for (int i = from; i <= to; i++)
                column[i] = a[i, j];
            for (int i = from; i <= to; i++)
            {
                // The inverted block is triangular, so only k between i and the block's edge
                // counts; a unit diagonal is taken as 1 without reading it.
                double v = isunittriangular ? column[i] : a[i, i] * column[i];
                int kfrom = isupper ? i + 1 : from;
                int kto = isupper ? to : i - 1;
                for (int k = kfrom; k <= kto; k++)
                    v = v + a[i, k] * column[k];
                // Rows outside From..To are not written, so the other triangle is kept.
                a[i, j] = ajj * v;
            }
        }
        return true;
    }
}
