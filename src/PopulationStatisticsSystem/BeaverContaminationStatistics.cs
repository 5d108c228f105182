/*
 * Holds two contaminated beaver counts, one for adults and one for children, and adds them on
 * request.
 */
namespace Timberborn.PopulationStatisticsSystem
{
    public readonly struct BeaverContaminationStatistics
    {
        public int ContaminatedAdults { get; }

        public int ContaminatedChildren { get; }

        public BeaverContaminationStatistics(int contaminatedAdults, int contaminatedChildren)
        {
            ContaminatedAdults = contaminatedAdults;
            ContaminatedChildren = contaminatedChildren;
        }

        /// <summary>
        /// Computed on each read rather than stored, so 3 adults and 2 children give 5.
        /// </summary>
        public int Total => ContaminatedAdults + ContaminatedChildren;
    }
}
