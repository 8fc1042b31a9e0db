using System;

namespace CCPVisual
{
    /// <summary>
    /// Committee of one-feature predictors. For each feature j a least-squares line
    /// C = a_j + b_j * P[i,j] is fitted over the objects where both P[i,j] and C[i] are known.
    /// </summary>
    class Classificator
    {
        private double?[] intercepts;
        private double[] slopes;

        /// <summary>
        /// Fits one line per feature
        /// </summary>
        /// <param name="P">Features setting matrix, one row per object</param>
        /// <param name="C">Objects classification vector</param>
        public Classificator(double?[,] P, double?[] C)
        {
            int numObjects = P.GetLength(0);
            int numFeatures = P.GetLength(1);
            intercepts = new double?[numFeatures];
            slopes = new double[numFeatures];

            for (int j = 0; j < numFeatures; j++)
            {
                int count = 0;
                double meanX = 0, meanC = 0;
                for (int i = 0; i < numObjects; i++)
                    if (P[i, j] != null && C[i] != null)
                    {
                        meanX += (double)P[i, j];
                        meanC += (double)C[i];
                        count++;
                    }

                // A feature with no known pair gets no line.
                if (count == 0)
                    continue;
                meanX /= count;
                meanC /= count;

                double sxx = 0, sxc = 0;
                for (int i = 0; i < numObjects; i++)
                    if (P[i, j] != null && C[i] != null)
                    {
                        sxx += ((double)P[i, j] - meanX) * ((double)P[i, j] - meanX);
                        sxc += ((double)P[i, j] - meanX) * ((double)C[i] - meanC);
                    }

                // Equal feature values give a flat line through the mean class.
                slopes[j] = (sxx == 0) ? 0 : sxc / sxx;
                intercepts[j] = meanC - slopes[j] * meanX;
            }
        }

        /// <summary>
        /// Answer of one feature's predictor
        /// </summary>
        /// <param name="j">Number of feature</param>
        /// <param name="x">Features of the object</param>
        /// <returns>Predicted class, or null when x[j] is unknown or the feature has no line</returns>
        public double? Classify(int j, double?[] x)
        {
            if (x[j] == null || intercepts[j] == null)
                return null;
            return intercepts[j] + slopes[j] * x[j];
        }

        /// <summary>
        /// Squared difference of two features' answers
        /// </summary>
        /// <param name="j">Number of 1st feature</param>
        /// <param name="k">Number of 2nd feature</param>
        /// <param name="x">Features of the object</param>
        /// <returns>Discrepancy, or null when either answer is unknown</returns>
        public double? GetDiscrepancy(int j, int k, double?[] x)
        {
            double? first = Classify(j, x);
            double? second = Classify(k, x);
            if (first == null || second == null)
                return null;
            return Math.Pow((double)first - (double)second, 2);
        }

        /// <summary>
        /// Committee answer: weighted mean of the known answers of features with non-zero weight
        /// </summary>
        /// <param name="coefficients">Weight of every feature</param>
        /// <param name="x">Features of the object</param>
        /// <returns>Predicted class, or NaN when no weighted feature answers</returns>
        public double Classify(double[] coefficients, double?[] x)
        {
            double sum = 0, weights = 0;
            for (int j = 0; j < coefficients.Length; j++)
            {
                double? answer = Classify(j, x);
                if (coefficients[j] != 0 && answer != null)
                {
                    sum += coefficients[j] * (double)answer;
                    weights += coefficients[j];
                }
            }
            // With no answer both sums are 0, and 0/0 gives NaN.
            return sum / weights;
        }
    }
}
