/*
 * Lets a caller fetch the current counts of contaminated adults and children.
 */
namespace Timberborn.PopulationStatisticsSystem
{
    public interface IContaminationStatisticsProvider
    {
        BeaverContaminationStatistics GetContaminationStatistics();
    }
}
