/*
 * Serializes the JSON wire types with Json.NET and checks both the round trip and which keys
 * appear in the text. Optional fields left null must be absent from the output. One test
 * round-trips a plan with a single workout holding a single exercise. The other checks that a
 * message omits its unset fields and that a plan without workouts has no Workouts key.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TrainingsplanServer.Interface;
using Xunit;

namespace TrainingsplanServer.Interface.Tests
{
    public class WireFormatTests
    {
        [Fact]
        public void TrainingsplanWithWorkoutAndExerciseRoundTrips()
        {
            var plan = new JsonTrainingsplan
            {
                AthletID = Guid.NewGuid(),
                From = new DateTime(2026, 1, 5),
                To = new DateTime(2026, 1, 11),
                Workouts = new[]
                {
                    new JsonTrainingseinheit
                    {
                        ID = Guid.NewGuid(), Name = "Kraft", Time = new DateTime(2026, 1, 6, 17, 0, 0), Color = 0x00FF00,
                        Exercises = new[] { new JsonUbung { Name = "Kniebeuge", ImageID = Guid.NewGuid(), Sets = 3, Repetitions = 10, Load = "80 kg" } }
                    }
                }
            };

            string json = JsonConvert.SerializeObject(plan);
            var back = JsonConvert.DeserializeObject<JsonTrainingsplan>(json);

            Assert.Equal(plan.AthletID, back.AthletID);
            Assert.Equal(plan.To, back.To);
            // The nested Assert.Single calls check that there is exactly one workout and exactly
            // one exercise, and return that exercise.
            var exercise = Assert.Single(Assert.Single(back.Workouts).Exercises);
            Assert.Equal("Kniebeuge", exercise.Name);
            Assert.Equal(plan.Workouts[0].Exercises[0].ImageID, exercise.ImageID);
            Assert.Equal(3, exercise.Sets);
            Assert.Equal("80 kg", exercise.Load);
            // null optional fields of an exercise are not written
            var written = (JObject)JObject.Parse(json)["Workouts"][0]["Exercises"][0];
            Assert.False(written.ContainsKey("Description"));
            Assert.False(written.ContainsKey("Minutes"));
        }

        [Fact]
        public void MessageLeavesOutNullFieldsAndPlanWithoutWorkoutsOmitsTheKey()
        {
            var message = new JsonMessage { AthletID = Guid.NewGuid(), Content = "Gut gemacht", UbungIndex = 0 };
            var fields = JObject.Parse(JsonConvert.SerializeObject(message));

            Assert.True(fields.ContainsKey("AthletID"));
            Assert.True(fields.ContainsKey("Content"));
            // UbungIndex 0 is still written: a zero value counts as present, unlike a null field.
            Assert.Equal(0, (int)fields["UbungIndex"]);
            foreach (var name in new[] { "TrainingseinheitID", "StartTime", "EndTime", "Caption", "AppointmentID" })
                Assert.False(fields.ContainsKey(name), name);

            // Only AthletID is set, so Workouts stays null and its key must not appear.
            var plan = JObject.Parse(JsonConvert.SerializeObject(new JsonTrainingsplan { AthletID = Guid.NewGuid() }));
            Assert.False(plan.ContainsKey("Workouts"));
        }
    }
}
