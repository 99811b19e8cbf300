/*
 * Describes one JsonUbung entry as used inside a JsonTrainingseinheit. Only Name and ImageID are
 * always serialized; every other property drops out of the JSON when null, so an entry carries
 * only the measures it actually sets.
 */
using Newtonsoft.Json;
using System;

namespace TrainingsplanServer.Interface
{
    public class JsonUbung
    {
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// As a non-nullable Guid, ImageID is always present in the JSON, even if it was never
        /// assigned.
        /// </summary>
        public Guid ImageID { get; set; }

        /// <summary>
        /// Nullable ints keep "not set" distinct from zero: a Sets of 0 is serialized, but a null
        /// Sets is left out.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Sets { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Repetitions { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Load { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Minutes { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? MinimumHeartRate { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? MaximumHeartRate { get; set; }

        /// <summary>
        /// The three timing values are whole seconds, and each one is omitted independently when it
        /// is null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SecondsForOneRepetition { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SecondsBetweenSets { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SecondsAfterExercise { get; set; }
    }
}
