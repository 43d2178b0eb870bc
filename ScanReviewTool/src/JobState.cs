/*
 * Three job states with implicit values zero to two, Error last.
 */
namespace ScanReviewTool
{
    public enum JobState
    {
        ReviewingCompleteDocument,
        ReviewingWhileReceivingPages,
        Error
    }
}
