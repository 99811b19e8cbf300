/*
 * Data carrier for messages serialized with Newtonsoft.Json. AthletID and Content are always
 * written, while each nullable property marked to ignore nulls is left out of the JSON when unset.
 */
using Newtonsoft.Json;
using System;

namespace TrainingsplanServer.Interface
{
    public class JsonMessage
    {
        public Guid AthletID { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// When the value is null, the key is omitted entirely rather than written as null, so a
        /// reader must treat a missing key as unset.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? TrainingseinheitID { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? UbungIndex { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? StartTime { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EndTime { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Caption { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? AppointmentID { get; set; }
    }
}
