/*
 * Plain export record for an exercise template. It holds IDs for translation, motivity, execution
 * and device, texts and one image, limitation flags, a minimum training level, metadata, a system
 * flag and timing defaults.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    class ExportExerciseTemplate
    {
        public Guid ID { get; set; }
        public Guid DefaultWeightBearingRangeID { get; set; }
        public string Name { get; set; }
        public Guid TranslationID { get; set; }
        public Guid MotivityID { get; set; }
        public Guid ExecutionID { get; set; }
        public Guid DeviceID { get; set; }
        public string ShortName { get; set; }
        public string Location { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public byte[] Image1 { get; set; }
        public bool IsSpecific { get; set; }
        public bool HasKneeLimitation { get; set; }
        public bool HasBackLimitation { get; set; }
        public int MinimumTrainingLevel { get; set; }
        public string MetaData { get; set; }
        /// <summary>
        /// LastChanged is nullable, so a template may carry no change time.
        /// </summary>
        public DateTime? LastChanged { get; set; }
        public bool System { get; set; }
        /// <summary>
        /// Duration and both pauses are nullable ints, so each can be left unset independently of
        /// the others.
        /// </summary>
        public int? Duration { get; set; }
        public int? PauseBetweenSeries { get; set; }
        public int? PauseAfterExercise { get; set; }
    }
}
