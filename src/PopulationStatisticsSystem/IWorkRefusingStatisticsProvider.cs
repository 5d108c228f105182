/*
 * Returns counts of sick and contaminated beavers for one named worker type.
 */
namespace Timberborn.PopulationStatisticsSystem
{
    public interface IWorkRefusingStatisticsProvider
    {
        WorkRefusingStatistics GetWorkRefusingStatistics(string workerType);
    }
}
