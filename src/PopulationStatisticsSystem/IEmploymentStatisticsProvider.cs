/*
 * Returns employment figures for the single worker type named by the string.
 */
namespace Timberborn.PopulationStatisticsSystem
{
    public interface IEmploymentStatisticsProvider
    {
        EmploymentStatistics GetEmploymentStatistics(string workerType);
    }
}
