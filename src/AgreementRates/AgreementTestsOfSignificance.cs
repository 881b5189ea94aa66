using System;
using System.Collections.Generic;

using MathNet.Numerics.Distributions;

namespace AgreementRates
{
    /// <summary>
    /// Chi-square tests of significance on agreement rates. Each statistic is returned, and p is filled
    /// with its upper-tail probability.
    /// </summary>
    public static class AgreementTestsOfSignificance
    {
        /// <summary>
        /// Cochran's Q over the participant pairs for k related referents answered by the same
        /// participants: a pair scores 1 on a referent when it agrees on it. df = k - 1.
        /// </summary>
        public static double Vrd(List<string[]> proposalsPerReferent, out double p)
        {
            int k = proposalsPerReferent.Count;
            int N = proposalsPerReferent[0].Length;

            double[] columnTotals = new double[k];
            double sumOfSquaredRowTotals = 0;
            for (int i = 0; i < N; i++)
                for (int j = i + 1; j < N; j++)
                {
                    double rowTotal = 0;
                    for (int r = 0; r < k; r++)
                        if (proposalsPerReferent[r][i] == proposalsPerReferent[r][j])
                        {
                            columnTotals[r]++;
                            rowTotal++;
                        }
                    sumOfSquaredRowTotals += rowTotal * rowTotal;
                }

            double T = 0, sumOfSquaredColumnTotals = 0;
            foreach (double columnTotal in columnTotals)
            {
                T += columnTotal;
                sumOfSquaredColumnTotals += columnTotal * columnTotal;
            }

            double Vrd = (k - 1) * (k * sumOfSquaredColumnTotals - T * T) / (k * T - sumOfSquaredRowTotals);
            p = 1 - ChiSquared.CDF(k - 1, Vrd);
            return Vrd;
        }

        /// <summary>
        /// Vrd for two related referents. df = 1.
        /// </summary>
        public static double Vrd(string[] proposals1, string[] proposals2, out double p)
        {
            return Vrd(new List<string[]> { proposals1, proposals2 }, out p);
        }

        /// <summary>
        /// Vrd for one referent against a referent on which no pair agrees: the number of agreeing
        /// pairs. df = 1.
        /// </summary>
        public static double Vrd(string[] proposals, out double p)
        {
            int N = proposals.Length;
            double Vrd = N * (N - 1) / 2.0 * AgreementMeasures.AR(proposals);
            p = 1 - ChiSquared.CDF(1, Vrd);
            return Vrd;
        }

        /// <summary>
        /// Chi-square test of homogeneity of the agreeing-pair share across g independent groups of
        /// participants, each array one group's proposals for the same referent. df = g - 1.
        /// </summary>
        public static double Vb(List<string[]> groups, out double p)
        {
            int g = groups.Count;
            double[] pairs = new double[g];
            double[] agreeingPairs = new double[g];
            double allPairs = 0, allAgreeingPairs = 0;
            for (int i = 0; i < g; i++)
            {
                pairs[i] = groups[i].Length * (groups[i].Length - 1) / 2.0;
                agreeingPairs[i] = pairs[i] * AgreementMeasures.AR(groups[i]);
                allPairs += pairs[i];
                allAgreeingPairs += agreeingPairs[i];
            }
            double A = allAgreeingPairs / allPairs;

            double Vb = 0;
            for (int i = 0; i < g; i++)
                Vb += Math.Pow(agreeingPairs[i] - pairs[i] * A, 2) / (pairs[i] * A * (1 - A));
            p = 1 - ChiSquared.CDF(g - 1, Vb);
            return Vb;
        }
    }
}
