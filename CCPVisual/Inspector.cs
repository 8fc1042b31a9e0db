using System;

namespace CCPVisual
{
    /// <summary>
    /// This class allows to check the quality of features subsets:
    /// 
    /// - errors class can save the errors of every feature
    /// - discrepancies class can save the discrepancies of every pair of features
    /// - Classifier is classificator object to manupulate with
    /// </summary>
    class Inspector
    {
        private double[] errors;
        private double[,] discrepancies;

        public Classificator Classifier;

        /// <summary>
        /// Get error of any feature
        /// </summary>
        /// <param name="i">Number of feature</param>
        /// <returns>Error of the feature</returns>
        public double error(int i)
        {
            return errors[i];        
        }

        /// <summary>
        /// Get discrepancy of the pair of features
        /// </summary>
        /// <param name="i">Number of 1st feature</param>
        /// <param name="j">Number of 2nd feature</param>
        /// <returns>Discrepancy of the pair</returns>
        public double discrepancy(int i, int j)
        {
            return discrepancies[i, j];
        }
        
        /// <summary>
        /// Initial features subset to check is all the features
        /// </summary>
        /// <param name="numFeatures">Number of features</param>
        /// <param name="numObjects">Number of objects</param>
        /// <param name="P">Features setting matrix</param>
        /// <param name="C">Objects classification vector</param>
        public Inspector(int numFeatures, int numObjects, double?[,] P, double?[] C)
        {
            errors = new double[numFeatures];
            int[] countErrorFeature = new int[numFeatures];
            discrepancies = new double[numFeatures, numFeatures];
            double[,] countDiscrepancyFeatures = new double[numFeatures, numFeatures];

            /**
             * Перекрестное скользящее контроль
             */
            for (int i = 0; i < numObjects; i++)
            {
                // Матрица данных, исключая i-й объект
                double?[,] P1 = new double?[numObjects - 1, numFeatures];
                // Признаки i-го объекта
                double?[] P2 = new double?[numFeatures];
                // Классификация объектов, исключая i-й объект
                double?[] C1 = new double?[numObjects - 1];

                for (int j = 0; j < numFeatures; j++)
                    P2[j] = P[i, j];

                for (int j = 0; j < numObjects; j++)
                    if (j != i)
                    {
                        // Maps the original object index to its row in the reduced matrix. For
                        // example, with i=2 removed, j=3 goes to row 2 and j=1 stays at row 1.
                        int k = ((j > i) ? j - 1 : j);

                        for (int m = 0; m < numFeatures; m++)
                            P1[k, m] = P[j, m];

                        C1[k] = C[j];
                    }

                // Строим классификатор, обученный на остальных объектах
                Classificator Cl = new Classificator(P1, C1);

                // Получаем ошибку классификации (i-го) обучающего объекта
                for (int j=0; j<numFeatures; j++)
                {
                    // A null result means feature j could not classify this object. Such objects
                    // are left out of that feature's mean squared error and its count.
                    double? apriori = Cl.Classify(j, P2);
                    if (apriori != null)
                    {
                        errors[j] += Math.Pow((double) apriori - (double) C[i], 2);
                        countErrorFeature[j]++;
                    }
                }

                for (int j = 0; j < numFeatures; j++)
                    for (int k = j; k < numFeatures; k++)
                    {
                        double? apriori = Cl.GetDiscrepancy(j, k, P2);
                        // Only pairs with j<k accumulate, and both [j,k] and [k,j] are updated, so
                        // the matrix stays symmetric. The diagonal is never accumulated and stays
                        // 0.
                        if (apriori != null && (j != k))
                        {
                            countDiscrepancyFeatures[j, k] += 1.0;
                            countDiscrepancyFeatures[k, j] += 1.0;
                            discrepancies[j, k] += (double)apriori;
                            discrepancies[k, j] += (double)apriori;
                        }
                    }
            }

            for (int i = 0; i < numFeatures; i++)
            {
                if (countErrorFeature[i] != 0)
                    errors[i] /= countErrorFeature[i];
                else errors[i] = double.MaxValue;
            
                for (int j = 0; j < numFeatures; j++)
                    if (countDiscrepancyFeatures[i, j] != 0)
                        discrepancies[i, j] /= countDiscrepancyFeatures[i, j];
            }

            // The final classifier is trained on all objects, after the held-out statistics are
            // computed.
            Classifier = new Classificator(P, C);
        }

        /// <summary>
        /// Check quality of the features subset 
        /// </summary>
        /// <param name="subset">Number of features in subset</param>
        /// <returns>Commission weights of classification units if subset is quality and null otherwise</returns>
        public double[] Check(int[] subset)
        {
            int size = subset.Length;

            // Vandermond determinant
            double[,] Vandermond = new double[size - 1, size - 1];
            // The matrix is built relative to subset[0]. Entry (i,j) is d(0,j+1) + d(i+1,0) -
            // d(0,0) - d(i+1,j+1), with indices into subset. It has size-1 rows.
            for (int i = 0; i < size - 1; i++)
                for (int j = 0; j < size - 1; j++)
                    Vandermond[i, j] = discrepancies[subset[0], subset[j + 1]] + discrepancies[subset[i + 1], subset[0]] -
                        discrepancies[subset[0], subset[0]] - discrepancies[subset[i + 1], subset[j + 1]];

            // Check the Vandermond determinant
            bool Vandermond_quality = true;
            double V_det = 0;
            // The leading principal minors of orders 1..size-1 are checked in turn, and the first
            // one at or below 0.001 rejects the subset. After the loop, V_det holds the full
            // determinant, which must also reach 0.1.
            for (int i = 1; i <= size-1; i++)
            {
                V_det = MatrixDeterminant.rmatrixdet(Vandermond, i);
                if (V_det <= 0.001)
                {
                    Vandermond_quality = false;
                    break;
                }
            }
            if (V_det < 0.1)
            {
                Vandermond_quality = false;
            }
            if (!Vandermond_quality)
                return null;

            double[,] M = new double[size, size];

            double[] answer = new double[size];
            // Covariance matrix of error funtionals
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    M[i, j] = discrepancies[subset[i], subset[j]];
                }
            }

            // M now holds the inverse of the discrepancy matrix of the subset. Anorma is the sum
            // of all its entries.
            MatrixInverter.rmatrixinverse(ref M, size);

            double Anorma = 0.0;

            for (int i = 0; i < size; i++)
                for (int j = 0; j < size; j++)
                    Anorma += M[i, j];

            for (int i = 0; i < size; i++)
            {
                double summa = 0.0;
                // summa is the sum over j and k of errors[subset[j]] * M[j,k]. It does not depend
                // on i.
                for (int j = 0; j < size; j++)
                    for (int k = 0; k < size; k++)
                        summa += errors[subset[j]] * M[j, k];
                for (int j = 0; j < size; j++)
                {
                    answer[i] += (errors[subset[j]] + (0.5 - summa) / Anorma) * M[j, i];
                }

                // The subset is rejected as soon as any weight is non-positive, so a returned
                // array always has all entries positive.
                if (answer[i] <= 0)
                    return null;
            }
            for (int i = 0; i < size; i++)
                answer[i] *= 2.0;
            return answer;
        }
    }
}
