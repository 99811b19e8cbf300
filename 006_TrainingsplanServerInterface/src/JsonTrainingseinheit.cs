/*
 * Groups a named, timed, colored entry with its JsonUbung array; no property here carries a
 * null-ignoring attribute.
 */
using System;

namespace TrainingsplanServer.Interface
{
    public class JsonTrainingseinheit
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public DateTime Time { get; set; }
        public int Color { get; set; }
        public JsonUbung[] Exercises { get; set; }
    }
}
