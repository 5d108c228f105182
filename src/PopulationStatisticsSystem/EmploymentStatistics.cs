/*
 * Holds employment figures for one kind of workplace, nests work-refusal counts, and derives
 * vacancies from the counts it is given.
 */
namespace Timberborn.PopulationStatisticsSystem
{
    public readonly struct EmploymentStatistics
    {
        public readonly WorkRefusingStatistics WorkRefusingStatistics;
        public readonly int WorkplacesOfType;
        public readonly int EmployedBeavers;
        public readonly int EmployedBeaversNotOperating;
        public readonly int VacantOperatingWorkplaces;

        public EmploymentStatistics(WorkRefusingStatistics workRefusingStatistics, int workplacesOfType, int employedBeavers, int employedBeaversNotOperating)
        {
            WorkRefusingStatistics = workRefusingStatistics;
            WorkplacesOfType = workplacesOfType;
            EmployedBeavers = employedBeavers;
            EmployedBeaversNotOperating = employedBeaversNotOperating;
            // Evaluated as (workplaces − employed) + employed-not-operating, so 10 workplaces with
            // 8 employed, 2 of them not operating, give 4 vacant.
            VacantOperatingWorkplaces = WorkplacesOfType - EmployedBeavers + EmployedBeaversNotOperating;
        }
    }
}
