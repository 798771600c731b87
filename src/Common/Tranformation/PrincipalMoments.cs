namespace Common.Tranformation
{
    /// <summary>
    /// Principal moments of inertia of a section: the largest and the smallest second moment of
    /// area about the principal axes.
    /// </summary>
    public class PrincipalMoments
    {
        public PrincipalMoments(double maximum, double minimum)
        {
            Maximum = maximum;
            Minimum = minimum;
        }

        public double Maximum { get; }

        public double Minimum { get; }
    }
}
