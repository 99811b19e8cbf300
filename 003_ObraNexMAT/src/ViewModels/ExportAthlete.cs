/*
 * Export record for one athlete. It bundles personal data, group and subgroup membership with
 * their IDs, an image, test times and membership dates, plus nested training events, appointments,
 * configuration and targets for serialization with Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObraNex.MAT.ViewModels
{
    class ExportAthlete
    {
        public Guid ID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int Gender { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string Group { get; set; }
        public Guid GroupId { get; set; }
        public string SubGroup { get; set; }
        public Guid SubGroupId { get; set; }
        public byte[] Image { get; set; }
        public DateTime[] TestTimes { get; set; }
        public DateTime? JoinDate { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// JsonIgnore leaves the tests out of the serialized athlete, so the JSON carries only the
        /// TestTimes array, not the tests themselves.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<ExportTest> Tests { get; set; }

        public IEnumerable<ExportTrainingEvent> TrainingEvents { get; set; }
        public IEnumerable<ExportAppointment> Appointments { get; set; }
        public ExportTrainingConfiguration TrainingConfiguration { get; set; }
        public IEnumerable<ExportTrainingTarget> TrainingTargets { get; set; }
    }
}
