/*
 * Enumerations for retrieval detail level and project data-warning state, each with zero as its
 * first member.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs;

public enum DetailLevel
{
    DescriptiveDetail = 0,
    FullDetail = 1,
    UserDefined = 2,
}

public enum ProjectWarningType
{
    None = 0,
    DataOutOfDate = 1,
    NoDataAvailable = 2,
    DataUnderReview = 3,
}
