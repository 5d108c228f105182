/*
 * Captures a housing snapshot: the occupied counts are stored as passed in, and the free counts
 * are derived from operating totals.
 */
namespace Timberborn.PopulationStatisticsSystem
{
    /// <summary>
    /// Immutable housing snapshot; every field is fixed once the six constructor arguments are
    /// set.
    /// </summary>
    public readonly struct DwellingStatistics
    {
        public readonly int OccupiedOperatingDwellings;
        public readonly int OccupiedOperatingBeds;
        public readonly int OccupiedNotOperatingDwellings;
        public readonly int OccupiedNotOperatingBeds;
        public readonly int NotOperatingDwellings;
        public readonly int NotOperatingBeds;
        public readonly int FreeOperatingDwellings;
        public readonly int FreeOperatingBeds;

        /// <summary>
        /// The last two arguments are totals of all operating dwellings and beds, not free counts;
        /// the constructor turns them into free counts.
        /// </summary>
        public DwellingStatistics(int occupiedOperatingDwellings, int occupiedOperatingBeds, int occupiedNotOperatingDwellings, int occupiedNotOperatingBeds, int operatingDwellings, int operatingBeds)
        {
            OccupiedOperatingDwellings = occupiedOperatingDwellings;
            OccupiedOperatingBeds = occupiedOperatingBeds;
            OccupiedNotOperatingDwellings = occupiedNotOperatingDwellings;
            OccupiedNotOperatingBeds = occupiedNotOperatingBeds;
            NotOperatingDwellings = OccupiedNotOperatingDwellings;
            NotOperatingBeds = OccupiedNotOperatingBeds;
            // Free equals the operating total minus the occupied operating count, so 10 operating
            // dwellings with 7 occupied give 3 free; nothing clamps a negative result.
            FreeOperatingDwellings = operatingDwellings - OccupiedOperatingDwellings;
            FreeOperatingBeds = operatingBeds - OccupiedOperatingBeds;
        }
    }
}
