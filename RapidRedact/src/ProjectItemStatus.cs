namespace RapidRedact
{
    /// <summary>
    /// Where a project item is in its redaction. The launcher, the helpers and the Review Tool name
    /// some states differently, so those names are aliases of one value.
    /// </summary>
    public enum ProjectItemStatus
    {
        Unprocessed,
        Unredacted = Unprocessed,
        /// <summary>
        /// A working copy has been saved.
        /// </summary>
        Working,
        BeingRedacted = Working,
        ReadyForRotation = Working,
        Redacting,
        Reworking,
        Redacted,
        Complete = Redacted,
        Completed = Redacted,
        Skipped,
        Unsupported
    }

    public static class ProjectItemStatusExtensions
    {
        /// <summary>
        /// The text shown in the project list, which matches the names of its status filters.
        /// </summary>
        public static string GetDisplayText(this ProjectItemStatus status)
        {
            switch (status)
            {
                case ProjectItemStatus.Unprocessed: return "Unredacted";
                case ProjectItemStatus.Working: return "Being Redacted";
                case ProjectItemStatus.Redacting: return "Redacting";
                case ProjectItemStatus.Reworking: return "Reworking";
                case ProjectItemStatus.Redacted: return "Redacted";
                case ProjectItemStatus.Skipped: return "Skipped";
                default: return "Unsupported";
            }
        }
    }
}
