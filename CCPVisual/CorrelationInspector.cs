/*
 * Runs leave-one-out cross-validation over an object-by-feature matrix. It gathers, per feature,
 * the squared error and the variance of a per-feature classifier's held-out outputs, and per pair
 * of features an averaged discrepancy. All of this happens once in the constructor, which also
 * keeps P and C and trains a final Classificator on the full data. Check uses these tables to test
 * a subset of features and returns one weight per member, or null when any test fails. PhiTerm and
 * PsiTerm are the linear pieces from which Check builds those weights.
 */
using System;

namespace CCPVisual
{
    class CorrelationInspector
    {
        /// <summary>
        /// Per-feature variance of held-out outputs around their mean, or double.MaxValue if a
        /// feature never produced an output.
        /// </summary>
        private double[] variances;
        /// <summary>
        /// Per-feature mean squared difference between the held-out output and the true class, or
        /// double.MaxValue if Classify always returned null for that feature.
        /// </summary>
        private double[] errors;
        /// <summary>
        /// Symmetric averaged pair values from GetDiscrepancy. The diagonal is never accumulated,
        /// so it stays 0, and Check relies on this.
        /// </summary>
        private double[,] discrepancies;

        public Classificator Classifier;

        private int numFeatures;
        private int numObjects;
        /// <summary>
        /// Kept for the overloads that take a feature index; they read every entry of a column as a
        /// double, so that column must hold no null.
        /// </summary>
        private double?[,] P;
        private double?[] C;

        /// <summary>
        /// Get variance of any feature
        /// </summary>
        /// <param name="i">Number of feature</param>
        /// <returns>Variance of the feature</returns>
        public double variance(int i)
        {
            return variances[i];
        }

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
        public CorrelationInspector(int numFeatures, int numObjects, double?[,] P, double?[] C)
        {
            // M counts, per feature, the held-out objects for which Classify returned a value; it
            // is the divisor for errors and EIi.
            int[] M = new int[numFeatures];

            // A keeps every held-out output, or null, so the variances can be computed in a second
            // pass once the means are known.
            double?[,] A = new double?[numObjects, numFeatures];
            errors = new double[numFeatures];
            double[] EIi = new double[numFeatures];
            variances = new double[numFeatures];
            double[] DIi = new double[numFeatures]; // счетчик для variance
            discrepancies = new double[numFeatures, numFeatures];
            double[,] countDiscrepancyFeatures = new double[numFeatures, numFeatures];

            this.numFeatures = numFeatures;
            this.numObjects = numObjects;
            this.P = P;
            this.C = C;
            /**
             * Кросс-скользящий контроль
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
                        // Rows after i move up one place. For example, with numObjects 4 and i =
                        // 1, rows 0, 2 and 3 land at 0, 1 and 2 of P1 and C1.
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
                    // A null result means no answer for this feature and object; it is left out of
                    // every sum and count.
                    double? apriori = Cl.Classify(j, P2);
                    A[i, j] = apriori;
                    if (apriori != null)
                    {
                        // Squared error against the true class. For example, output 0.7 with class
                        // 1 adds 0.09.
                        errors[j] += Math.Pow((double) apriori - (double) C[i], 2);
                        EIi[j] += (double) apriori;
                        M[j]++;
                    }
                }

                // Only pairs with k ≤ j are queried, and each result is mirrored, so the sums and
                // counts stay symmetric; k == j is skipped.
                for (int k = 0; k < numFeatures; k++)
                    for (int j = k; j < numFeatures; j++)
                    {
                        double? apriori = Cl.GetDiscrepancy(k, j, P2);
                        if (apriori != null && (j != k))
                        {
                            countDiscrepancyFeatures[j, k] += 1.0;
                            countDiscrepancyFeatures[k, j] += 1.0;
                            discrepancies[j, k] += (double)apriori;
                            discrepancies[k, j] += (double)apriori;
                        }
                    }
            }

            // Turns sums into means. A feature with no outputs gets errors = double.MaxValue, but
            // its EIi stays 0. Each discrepancy cell is divided by its own count, and cells with
            // no count stay 0.
            for (int i = 0; i < numFeatures; i++)
            {
                if (M[i] != 0)
                {
                    errors[i] /= M[i];
                    EIi[i] /= M[i];
                }
                else errors[i] = double.MaxValue;
            
                for (int j = 0; j < numFeatures; j++)
                    if (countDiscrepancyFeatures[i, j] != 0)
                        discrepancies[i, j] /= countDiscrepancyFeatures[i, j];
            }

            /**
             * Дисперсия Di объекта по признаку Ii
             */
            for (int i = 0; i < numFeatures; i++)
                DIi[i] = 0;
            // Population variance of the stored outputs about EIi, divided by the non-null count
            // in DIi. For example, outputs 0.2 and 0.6 give mean 0.4 and variance 0.04.
            for (int i = 0; i < numObjects; i++)
                for (int j = 0; j < numFeatures; j++)
                    if (A[i, j] != null)
                    {
                        variances[j] += ((double)A[i, j] - EIi[j]) * ((double)A[i, j] - EIi[j]);
                        DIi[j]++;
                    }

            for (int i = 0; i < numFeatures; i++)
            {
                if (DIi[i] != 0)
                    variances[i] /= DIi[i];
                else variances[i] = double.MaxValue;
            }

            // Trained on every object, unlike the per-fold classifiers above.
            Classifier = new Classificator(P, C);
        }

        /// <summary>
        /// Arithmetic mean that throws on empty input; {1, 2, 6} gives 3.
        /// </summary>
        private double GetExpected(double[] values)
        {
            double result = 0;

            int numObjects = values.Length;
            if (numObjects == 0)
                throw new Exception("Empty values");

            foreach (double val in values)
                result +=  val;
            return result / numObjects;
        }

        private double GetExpected(int feature)
        {
            double result = 0.0;

            if (numObjects == 0)
                throw new Exception("Empty values");

            for (int i = 0; i < numObjects; i++)
                result += (double) P[i, feature];
            return result / numObjects;
        }

        /// <summary>
        /// Divides by n, not n − 1: {1, 2, 6} has mean 3 and gives (4 + 1 + 9) / 3 ≈ 4.67.
        /// </summary>
        private double GetVariance(double[] values)
        {
            double result = 0;

            int numObjects = values.Length;
            if (numObjects == 0)
                throw new Exception("Empty values");

            double expected = GetExpected(values);

            foreach (double val in values)
                result +=  Math.Pow(val - expected, 2);

            return result / numObjects;
        }

        private double GetVariance(int feature)
        {
            double result = 0;

            if (numObjects == 0)
                throw new Exception("Empty values");

            double expected = GetExpected(feature);

            for (int i = 0; i < numObjects; i++)
                result += Math.Pow((double) P[i, feature] - expected, 2);

            return result / numObjects;
        }

        private double Pearson(double[] values1, double[] values2)
        {
            double mean1 = GetExpected(values1);
            double mean2 = GetExpected(values2);
            double variance1 = GetVariance(values1);
            double variance2 = GetVariance(values2);
            double result = 0;

            int numObjects = values1.Length;
            if ((numObjects == 0) || (values1.Length != values2.Length))
                throw new Exception("Incorrect values");

            for (int i = 0; i < numObjects; i++)
                result += (values1[i] - mean1) * (values2[i] - mean2);

            // The sum of centred products is divided by n times the product of the two values
            // returned by GetVariance.
            return result / (numObjects * variance1 * variance2);
        }

        private double Pearson(int feature1, int feature2)
        {
            double mean1 = GetExpected(feature1);
            double mean2 = GetExpected(feature2);
            double variance1 = GetVariance(feature1);
            double variance2 = GetVariance(feature2);
            double result = 0;

            if (numObjects == 0)
                throw new Exception("Incorrect values");

            for (int i = 0; i < numObjects; i++)
                result += ((double) P[i, feature1] - mean1) * ((double) P[i, feature2] - mean2);

            return result / (numObjects * variance1 * variance2);
        }

        /// <summary>
        /// Check quality of the features subset 
        /// </summary>
        /// <param name="subset">Number of features in subset</param>
        /// <returns>Commission weights of classification units if subset is quality and null otherwise</returns>
        public double[] Check(int[] subset)
        {
            // subset holds feature indices; subset[0] is the reference feature for the matrix
            // below.
            int size = subset.Length;

            // Vandermond determinant
            double[,] Vandermond = new double[size - 1, size - 1];
            // Entry (i, j) is D(0, j+1) + D(i+1, 0) − D(0, 0) − D(i+1, j+1) over subset positions.
            // Since D is symmetric with a zero diagonal, for two features this is the single value
            // 2·D(0, 1).
            for (int i = 0; i < size - 1; i++)
                for (int j = 0; j < size - 1; j++)
                    Vandermond[i, j] = discrepancies[subset[0], subset[j + 1]] + discrepancies[subset[i + 1], subset[0]] -
                        discrepancies[subset[0], subset[0]] - discrepancies[subset[i + 1], subset[j + 1]];

            // Check the Vandermond determinant
            bool Vandermond_quality = true;
            double V_det = 0;
            // Each of the size − 1 determinant calls must exceed 0.001, and the first that does
            // not rejects the subset.
            for (int i = 1; i <= size-1; i++)
            {
                V_det = MatrixDeterminant.rmatrixdet(Vandermond, i);
                if (V_det <= 0.001)
                {
                    Vandermond_quality = false;
                    break;
                }
            }
            // The last determinant must also reach 0.1. For a one-feature subset the loop never
            // runs and V_det stays 0, so the subset is always rejected.
            if (V_det < 0.1)
            {
                Vandermond_quality = false;
            }
            if (!Vandermond_quality)
                return null;
            
            double[,] invM = new double[size, size];

            double[] answer = new double[size];
            // Covariance matrix of error funtionals
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    // Pairwise discrepancies of the subset, with 0 on the diagonal.
                    invM[i, j] = discrepancies[subset[i], subset[j]];
                }
            }

            MatrixInverter.rmatrixinverse(ref invM, size);

            // With variances d0, d1 and pair value r, p0 = (d1² − d0·d1 − d1·r) / ((d0 − d1)² −
            // r(d0 + d1)). A zero denominator or a p0 outside (0, 1) rejects the subset. For
            // example, d0 = d1 = 1 and r = 0.2 give −0.2 / −0.4 = 0.5, so both weights are 0.5.
            if (size == 2)
            {
                double delta0 = variances[subset[0]];
                double delta1 = variances[subset[1]];
                double row = discrepancies[subset[0], subset[1]];

                if ((delta0 - delta1) * (delta0 - delta1) - row * (delta0 + delta1) == 0)
                    return null;

                double p0 = (delta1 * delta1 - delta0 * delta1 - delta1 * row) /
                    ((delta0 - delta1) * (delta0 - delta1) - row * (delta0 + delta1));

                if (p0 <= 0 || p0 >= 1)
                    return null;

                answer[0] = p0;
                answer[1] = 1 - p0;
            }
            else
            {
                double t1 = 0;
                double t2 = 0;
                double t3 = 0;
                double[] bt = new double[size];
                double[] t = new double[size];

                // bt = invM·v, where v holds the subset variances, and t holds the row sums of
                // invM. Then t1 = v·bt, t2 = Σbt and t3 = Σt, the sum of all entries of invM.
                for (int i = 0; i < size; i++)
                    for (int j = 0; j < size; j++)
                    {
                        bt[i] += invM[i, j] * variances[subset[j]];
                        t[i] += invM[i, j];
                    }

                for (int i = 0; i < size; i++)
                {
                    t1 += variances[subset[i]] * bt[i];
                    t2 += bt[i];
                    t3 += t[i];
                }

                // Each weight is (X·Phi_i + Psi_i) / D. The sign of D decides which bound each
                // weight's positivity puts on X, and D = 0 rejects the subset.
                double D = t2 * t2 - t1 * t3;

                double lshift = double.MinValue;
                double rshift = double.MaxValue;

                // With D > 0, a weight with Phi_i > 0 needs X > −Psi_i / Phi_i, which raises
                // lshift, while Phi_i < 0 lowers rshift. With D < 0 the two roles swap. A Phi_i of
                // 0 adds no bound, and an unbounded side stays at double.MinValue or
                // double.MaxValue.
                if (D > 0)
                {
                    for (int i = 0; i < size; i++)
                    {
                        double phi = PhiTerm(t2, t3, t[i], bt[i]);
                        double bound = -PsiTerm(t1, t2, t[i], bt[i]);
                        if (phi < 0)
                        {
                            bound /= phi;
                            if (bound < rshift)
                                rshift = bound;
                        }
                        else if (phi > 0)
                        {
                            bound /= phi;
                            if (bound > lshift)
                                lshift = bound;
                        }
                    }
                }
                else if (D < 0)
                {
                    for (int i = 0; i < size; i++)
                    {
                        double phi = PhiTerm(t2, t3, t[i], bt[i]);
                        double bound = -PsiTerm(t1, t2, t[i], bt[i]);
                        if (phi < 0)
                        {
                            bound /= phi;
                            if (bound > lshift)
                                lshift = bound;
                        }
                        else if (phi > 0)
                        {
                            bound /= phi;
                            if (bound < rshift)
                                rshift = bound;
                        }
                    }
                }
                else
                    return null;

                // No X keeps every weight positive, so the subset is rejected.
                if (lshift > rshift)
                    return null;

                // After division by D, the weighted sum of subset variances becomes the linear
                // function vPhi·X + vPsi.
                double vPhi = 0;
                double vPsi = 0;

                // получение q(xijn)
                for (int i = 0; i < size; i++)
                {
                    vPhi += variances[subset[i]] * PhiTerm(t2, t3, t[i], bt[i]);
                    vPsi += variances[subset[i]] * PsiTerm(t1, t2, t[i], bt[i]);
                }

                vPhi /= D;
                vPsi /= D;

                double phiPhi = 0.0;
                double phiPsi = 0.0;
                double psiPsi = 0.0;

                // These are the quadratic coefficients of the weights' discrepancy form in the
                // scalar, each divided by D².
                for (int n = 0; n < size; n++)
                    for (int i = 0; i < size; i++)
                    {
                        phiPhi += discrepancies[subset[n], subset[i]] *
                            PhiTerm(t2, t3, t[n], bt[n]) *
                            PhiTerm(t2, t3, t[i], bt[i]);
                        phiPsi += discrepancies[subset[n], subset[i]] *
                            PhiTerm(t2, t3, t[n], bt[n]) *
                            PsiTerm(t1, t2, t[i], bt[i]);
                        psiPsi += discrepancies[subset[n], subset[i]] *
                            PsiTerm(t1, t2, t[n], bt[n]) *
                            PsiTerm(t1, t2, t[i], bt[i]);
                    }
                
                phiPhi /= (D * D);
                phiPsi /= (D * D);
                psiPsi /= (D * D);

                // Candidate interior point from a closed form in the five coefficients; it is
                // tried only if it lies strictly between lshift and rshift.
                double XValue = (vPhi * phiPhi + 2 * phiPsi * phiPhi +
                                 2 * vPhi * psiPsi) / (2 * vPhi * phiPsi -
                                                     2 * phiPhi * vPsi -
                                                     vPhi * vPhi);

                // Starting at 0 keeps only positive ratios. If none is positive, bestX stays null
                // and the subset is rejected.
                double functionValue = 0.0;
                double? bestX = null;

                // Ratio of the linear term to the square root of the linear term minus the
                // quadratic form, taken at lshift. A negative radicand gives NaN, and a comparison
                // with NaN is false, so that end is never chosen.
                double ratio = (vPhi * lshift + vPsi) /
                    Math.Sqrt(vPhi * lshift + vPsi -
                      (phiPhi * lshift * lshift + 2 * phiPsi * lshift + psiPsi));

                if (ratio > functionValue)
                {
                    functionValue = ratio;
                    bestX = lshift;
                }

                ratio = (vPhi * rshift + vPsi) /
                    Math.Sqrt(vPhi * rshift + vPsi -
                      (phiPhi * rshift * rshift + 2 * phiPsi * rshift + psiPsi));

                if (ratio > functionValue)
                {
                    functionValue = ratio;
                    bestX = rshift;
                }

                // Area shift
                if ((lshift < XValue) && (XValue < rshift))
                {
                    ratio = (vPhi * XValue + vPsi) /
                    Math.Sqrt(vPhi * XValue + vPsi -
                      (phiPhi * XValue * XValue + 2 * phiPsi * XValue + psiPsi));

                    if (ratio > functionValue)
                    {
                        functionValue = ratio;
                        bestX = XValue;
                    }
                }

                if (bestX == null)
                    return null;

                // ΣPhi_i = t2·t3 − t3·t2 = 0 and ΣPsi_i = t2² − t1·t3 = D, so these weights always
                // sum to 1, just as p0 and 1 − p0 do for two features.
                for (int i = 0; i < size; i++)
                {
                    // Weight i = (X·Phi_i + Psi_i)/D, with X taken from the chosen candidate.
                    answer[i] = ((double) bestX * PhiTerm(t2, t3, t[i], bt[i]) + PsiTerm(t1, t2, t[i], bt[i])) / D;
                }
            }
            return answer;
        }

        /// <summary>
        /// Called as PhiTerm(t2, t3, t_i, bt_i), giving t2·t_i − t3·bt_i.
        /// </summary>
        public double PhiTerm(double beta, double gamma, double di, double de)  
        {
          return beta*di-gamma*de;
        }

        /// <summary>
        /// Called as PsiTerm(t1, t2, t_i, bt_i), giving t2·bt_i − t1·t_i.
        /// </summary>
        public double PsiTerm(double alpha, double beta, double di, double de)
        {
          return beta*de-alpha*di;
        }
    }
}
