/*
 * Event arguments carrying one job id, set when the event is raised.
 */
using System;

namespace RapidRedact
{
    public class StartNextDocumentEventArgs : EventArgs
    {
        public StartNextDocumentEventArgs(int jobId)
        {
            JobId = jobId;
        }
        public int JobId { get; set; }
    }
}
