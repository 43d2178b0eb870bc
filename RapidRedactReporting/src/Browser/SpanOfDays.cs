using System;

namespace RapidRedact.Reporting.Browser
{
    /// <summary>
    /// A period of whole days, from the start of the first day to the end of the last.
    /// </summary>
    internal class SpanOfDays
    {
        private readonly DateTime firstDay;
        private readonly DateTime lastDay;

        public SpanOfDays(DateTime firstDay, DateTime lastDay, string description)
        {
            this.firstDay = firstDay.Date;
            this.lastDay = lastDay.Date;
            this.Description = description;
        }

        public string Description { get; }

        public bool Includes(DateTime when)
        {
            return (when.Date >= this.firstDay) && (when.Date <= this.lastDay);
        }

        public bool Overlaps(SpanOfDays other)
        {
            return (other.firstDay <= this.lastDay) && (other.lastDay >= this.firstDay);
        }
    }
}
