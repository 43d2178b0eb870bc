/*
 * Defines four named output kinds, valued zero to three by declaration order.
 */
namespace ScanReviewTool
{
    public enum FinalizeOutputEnum
    {
        Redacted,
        Audit,
        Working,
        Report
    }
}
