/*
 * A data holder for a project still being worked on, set all at once through the constructor or
 * one property at a time.
 */
using System;

namespace RapidRedact
{
    public class InProgressProjectItem
    {
        public InProgressProjectItem() { }

        public InProgressProjectItem(string id, string name, DateTime? updatedWhen, string updatedBy, bool hasWorkingCopy)
        {
            Id = id;
            Name = name;
            UpdatedWhen = updatedWhen;
            UpdatedBy = updatedBy;
            HasWorkingCopy = hasWorkingCopy;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// May be null; the constructor stores it unchanged.
        /// </summary>
        public DateTime? UpdatedWhen { get; set; }
        public string UpdatedBy { get; set; }
        public bool HasWorkingCopy { get; set; }
    }
}
