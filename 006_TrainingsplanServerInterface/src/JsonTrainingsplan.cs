/*
 * Wraps a From–To range for one AthletID with an optional JsonTrainingseinheit array, which is
 * left out of the JSON when null.
 */
using Newtonsoft.Json;
using System;

namespace TrainingsplanServer.Interface
{
    public class JsonTrainingsplan
    {
        public Guid AthletID { get; set; }

        public DateTime From { get; set; }
        public DateTime To { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public JsonTrainingseinheit[] Workouts { get; set; }
    }
}
