/*
 * Checks the 0-based and 1-based inversions against the identity, the determinants of the leading
 * blocks of one matrix, and that a singular matrix is refused.
 */
using System;
using Xunit;

namespace CCPVisual.Tests
{
    public class MatrixTests
    {
        // a[0,0] is zero, so the factorisation has to swap rows.
        private static readonly double[,] A = { { 0, 2, 1 }, { 1, 1, 0 }, { 2, 0, 3 } };

        /// <summary>
        /// b is the offset where the inverse starts, 1 for the 1-based array whose row and column 0
        /// stay unused.
        /// </summary>
        private static void AssertIdentity(double[,] inverse, int b)
        {
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    double v = 0;
                    for (int k = 0; k < 3; k++)
                        v += A[i, k] * inverse[k + b, j + b];
                    Assert.Equal(i == j ? 1.0 : 0.0, v, 9);
                }
        }

        [Fact]
        public void InvertsAndTakesDeterminants()
        {
            double[,] a = (double[,])A.Clone();
            Assert.True(MatrixInverter.rmatrixinverse(ref a, 3));
            AssertIdentity(a, 0);

            double[,] b = new double[4, 4];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    b[i + 1, j + 1] = A[i, j];
            Assert.True(MatrixInverter.inverse(ref b, 3));
            AssertIdentity(b, 1);

            double[,] c = (double[,])A.Clone();
            // Leading blocks: 0 alone; 0*1 - 2*1 = -2; and along the first row 0 - 2*3 + 1*(-2) =
            // -8.
            Assert.Equal(0, MatrixDeterminant.rmatrixdet(c, 1), 9);
            Assert.Equal(-2, MatrixDeterminant.rmatrixdet(c, 2), 9);
            Assert.Equal(-8, MatrixDeterminant.rmatrixdet(c, 3), 9);
            Assert.Equal(A, c);

            double[,] singular = { { 1, 2 }, { 2, 4 } };
            // Row 2 is twice row 1, so inversion reports false.
            Assert.False(MatrixInverter.rmatrixinverse(ref singular, 2));
        }
    }
}
