/*
 * Lets a caller fetch one snapshot of occupied, free and non-operating housing.
 */
namespace Timberborn.PopulationStatisticsSystem
{
    public interface IDwellingStatisticsProvider
    {
        DwellingStatistics GetDwellingStatistics();
    }
}
