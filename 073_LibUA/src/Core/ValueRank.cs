/*
 * Lists value rank cases as ints, where negatives cover scalar and looser cases and nonnegatives
 * describe dimensions.
 */
namespace LibUA.Core
{
    public enum ValueRank : int
    {
        OneOrMoreDimensions = 0,
        OneDimension = 1,
        Scalar = -1,
        Any = -2,
        ScalarOrOneDimension = -3
    }
}
