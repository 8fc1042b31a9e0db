using System;

/// <summary>
/// Matrix inversion through LU factors. There are two families here. The rmatrix* methods use
/// 0-based arrays [0..N-1]. The inverse/inverselu methods use 1-based arrays [1..N], so their
/// arrays must be allocated with at least N+1 rows and columns.
/// </summary>
class MatrixInverter
{
    /*************************************************************************
    Inversion of a matrix given by its LU decomposition.

    INPUT PARAMETERS:
        A           -   LU decomposition of the matrix
                        (output of RMatrixLU subroutine).
        Pivots      -   table of permutations
                        (the output of RMatrixLU subroutine).
        N           -   size of matrix A.

    OUTPUT PARAMETERS:
        A           -   inverse of matrix A.
                        Array whose indexes range within [0..N-1, 0..N-1].
    *************************************************************************/
    public static bool rmatrixluinverse(ref double[,] a,
        ref int[] pivots,
        int n)
    {
        int i = 0;
        int j = 0;
        int jp = 0;
        double v = 0;
        int k = 0;

        if( n==0 )
        {
            return true;
        }
        double[] work = new double[n];
        
        //
        // Form inv(U)
        //
        if( !trinverse.rmatrixtrinverse(ref a, n, true, false) )
        {
            return false;
        }
        
        //
        // Solve the equation inv(A)*L = inv(U) for inv(A).
        //
        j = n-1;
        while( j>=0 )
        {
            
            //
            // Copy current column of L (column J) to WORK array and 
            // set current column of L to zero.
            //
            for(i=j+1; i<=n-1; i++)
            {
                work[i] = a[i,j];
                a[i,j] = 0;
            }
            if( j<n-1 )
            {
                
                //
                // Compute current column of inv(A)
                //
                for(i=0; i<=n-1; i++)
                {
                    v = 0.0;
                    for(k=j+1; k<=n-1; k++)
                    {
                        v = v+a[i,k]*work[k];
                    }
                    a[i,j] = a[i,j]-v;
                }
            }
            j = j-1;
        }
        //
        // Apply column interchanges.
        //
        j = n-2;
        while( j>=0 )
        {
            jp = pivots[j];
            if( jp!=j )
            {
                for(i=0; i<=n-1; i++)
                {
                    work[i] = a[i,j];
                }
                for(i=0; i<=n-1; i++)
                {
                    a[i,j] = a[i,jp];
                }
                for(i=0; i<=n-1; i++)
                {
                    a[i,jp] = work[i];
                }
            }
            j = j-1;
        }
        return true;
    }


    /*************************************************************************
    Inversion of a general matrix.

    Input parameters:
        A   -   matrix. Array[0..N-1, 0..N-1]
        N   -   size of matrix A.

    Output parameters:
        A   -   inverse of matrix A. Array[0..N-1, 0..N-1]
    *************************************************************************/
    public static bool rmatrixinverse(ref double[,] a, int n)
    {
        int[] pivots = new int[0];

        // A is overwritten by its LU factors and then by the inverse. The caller's array is
        // therefore lost even when the result is false.
        LuDecomposition.rmatrixlu(ref a, n, n, ref pivots);
        return rmatrixluinverse(ref a, ref pivots, n);
    }


    /*************************************************************************
    Inversion of a matrix given by its LU decomposition.

    INPUT PARAMETERS:
        A       -   LU decomposition of a matrix in compact form. Output of
                    the LUDecomposition subroutine.
        Pivots  -   table of permutations which were made during the LU
                    decomposition.
                    Output of LUDecomposition subroutine.
        N       -   size of matrix A.

    OUTPUT PARAMETERS:
        A       -   inverse of matrix A.

    Result:
        True, if the matrix is not singular.
        False, if the matrix is singular.
    *************************************************************************/
    public static bool inverselu(ref double[,] a,
        ref int[] pivots,
        int n)
    {
        int i = 0;
        int j = 0;
        int jp = 0;
        double v = 0;
        int k = 0;

        if( n==0 )
        {
            return true;
        }
        // work holds indices up to n, so its length is n+1.
        double[] work = new double[n+1];
        
        //
        // Form inv(U)
        //
        if( !trinverse.invtriangular(ref a, n, true, false) )
        {
            return false;
        }
        
        //
        // Solve the equation inv(A)*L = inv(U) for inv(A).
        //
        for(j = n; j >= 1; j--)
        {
            
            //
            // Copy current column of L (column J) to WORK array and 
            // set current column of L to zero.
            //
            for(i = j + 1; i <= n; i++)
            {
                work[i] = a[i,j];
                a[i,j] = 0.0;
            }
            
            //
            // Compute current column of inv(A)
            //
            if( j<n )
            {
                for(i = 1; i <= n; i++)
                {
                    v = 0.0;
                    for(k = j+1; k <= n; k++)
                    {
                        v = v + a[i,k]*work[k];
                    }
                    a[i,j] = a[i,j]-v;
                }
            }
        }
        
        //
        // apply permutations to A:
        // inv(A) = P'*inv(S)*P', where S is upper matrix of the LU decomposition
        //
        for(j = n - 1; j >= 1; j--)
        {
            jp = pivots[j];
            if( jp!=j  )
            {
                for(i = 1; i <= n; i++)
                {
                    work[i] = a[i,j];
                }
                for(i = 1; i <= n; i++)
                {
                    a[i,j] = a[i,jp];
                }
                for(i = 1; i <= n; i++)
                {
                    a[i,jp] = work[i];
                }
            }
        }
        return true;
    }


    /*************************************************************************
    Inversion of a general matrix.

    INPUT PARAMETERS:
        A       -   matrix for inversion.
                    Array whose indexes range within [1..N, 1..N].
        N       -   size of matrix A.

    OUTPUT PARAMETERS:
        A       -   inverse of an original matrix.
        result  -   True, if the matrix is not singular.
                    False, if the matrix is singular.
    *************************************************************************/
    public static bool inverse(ref double[,] a, int n)
    {
        int[] pivots = new int[0];

        // Same contract as rmatrixinverse, but A must be laid out 1-based.
        LuDecomposition.ludecomposition(ref a, n, n, ref pivots);
        return inverselu(ref a, ref pivots, n);
    }
}
