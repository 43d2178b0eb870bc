/*
 * The outcome of processing one item; Newtonsoft.Json writes Status as its enum member name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace RapidRedact
{
    public class ProcessedProjectItem
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public ProjectItemStatus Status { get; set; }
        public string Name { get; set; }
        public string Extension { get; set; }
        public string ProcessedBy { get; set; }
        public DateTime? ProcessedWhen { get; set; }
    }
}
