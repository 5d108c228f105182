/*
 * Holds three counts of beavers kept from work by sickness, contamination or both, stored exactly
 * as given.
 */
namespace Timberborn.PopulationStatisticsSystem
{
    public readonly struct WorkRefusingStatistics
    {
        public readonly int SickBeavers;
        public readonly int ContaminatedBeavers;
        /// <summary>
        /// No arithmetic links this count to the other two, so whether they overlap depends on the
        /// caller.
        /// </summary>
        public readonly int SickAndContaminatedBeavers;

        public WorkRefusingStatistics(int sickBeavers, int contaminatedBeavers, int sickAndContaminatedBeavers)
        {
            SickBeavers = sickBeavers;
            ContaminatedBeavers = contaminatedBeavers;
            SickAndContaminatedBeavers = sickAndContaminatedBeavers;
        }
    }
}
