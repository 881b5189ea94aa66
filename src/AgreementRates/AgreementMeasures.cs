using System;
using System.Collections.Generic;

using MathNet.Numerics.Distributions;

namespace AgreementRates
{
    /// <summary>
    /// Agreement measures of elicitation studies. Each array holds one referent's proposals, one per
    /// participant in column order; participants i and j agree on a referent when their proposals are
    /// equal. All rates are computed in double, so fewer than two proposals give 0/0, which is NaN.
    /// </summary>
    public static class AgreementMeasures
    {
        /// <summary>
        /// The share of participant pairs that agree on the referent.
        /// </summary>
        public static double AR(string[] proposals)
        {
            return CR(new List<string[]> { proposals });
        }

        /// <summary>
        /// AR, with ci filled with the lower and upper bounds of its (1 - alpha) confidence interval,
        /// from the jackknife over participants.
        /// </summary>
        public static double AR(string[] proposals, out double[] ci, double alpha)
        {
            int N = proposals.Length;
            double ar = AR(proposals);

            double[] arWithout = new double[N];
            double mean = 0;
            for (int i = 0; i < N; i++)
            {
                List<string> rest = new List<string>(proposals);
                rest.RemoveAt(i);
                arWithout[i] = AR(rest.ToArray());
                mean += arWithout[i];
            }
            mean /= N;

            double sumOfSquares = 0;
            for (int i = 0; i < N; i++)
                sumOfSquares += (arWithout[i] - mean) * (arWithout[i] - mean);
            double se = Math.Sqrt((N - 1.0) / N * sumOfSquares);
            double z = Normal.InvCDF(0, 1, 1 - alpha / 2);

            ci = new double[] { Math.Max(0, ar - z * se), Math.Min(1, ar + z * se) };
            return ar;
        }

        /// <summary>
        /// The share of participant pairs that disagree on the referent.
        /// </summary>
        public static double DR(string[] proposals)
        {
            return 1 - AR(proposals);
        }

        /// <summary>
        /// The share of participant pairs that agree on both referents; participants are matched by
        /// position.
        /// </summary>
        public static double CR(string[] proposals1, string[] proposals2)
        {
            return CR(new List<string[]> { proposals1, proposals2 });
        }

        /// <summary>
        /// The share of participant pairs that agree on every referent of the list.
        /// </summary>
        public static double CR(List<string[]> proposalsPerReferent)
        {
            int N = proposalsPerReferent[0].Length;
            double agreeingPairs = 0;
            for (int i = 0; i < N; i++)
                for (int j = i + 1; j < N; j++)
                    if (proposalsPerReferent.TrueForAll(proposals => proposals[i] == proposals[j]))
                        agreeingPairs++;
            return agreeingPairs / (N * (N - 1) / 2.0);
        }
    }
}
