/*
 * Checks that DataConverter.convertBinToForceCorve rebuilds ForceCurveData from stored bytes in
 * several cases. It reads blobs written by DataConverter.ObjectToByteArray and blobs written under
 * older type and assembly names. It also reads legacy curve containers, whose single curves become
 * the directional force arrays. Serialize writes with BinaryFormatter through the OldNames binder,
 * so every blob carries the older names and the reader must map them back to the current types.
 * Too few curves, unreadable bytes and null are all expected to give null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ObraNex.Data.ORM;
using ObraNex.Data.ORM.Mld;
using ObraNex.Data.ORM.Mld.Enums;
using Xunit;

namespace ObraNex.Data.Tests
{
    public class ForceCurveTests
    {
        [Fact]
        public void StoredForceCurveReadsBack()
        {
            // Every array has two entries so that the round trip can be compared element by
            // element.
            var curve = new ForceCurveData { V0 = 3, Jumped = 1, GesamtKraft = new[] { 1f, 2f }, FLinks = new[] { 0.5f, 1f }, FRechts = new[] { 0.5f, 1f }, Times = new long[] { 10, 20 } };

            var read = DataConverter.convertBinToForceCorve(DataConverter.ObjectToByteArray(curve));

            Assert.Equal(3, read.V0);
            Assert.Equal(1, read.Jumped);
            Assert.Equal(curve.GesamtKraft, read.GesamtKraft);
            Assert.Equal(curve.Times, read.Times);
        }

        [Fact]
        public void CurveFromOldProgramAssemblyIsRead()
        {
            // Only V0 and FVorne are set, and the binder files ForceCurveData under another
            // assembly name. Reading these values back shows that the reader resolves that name to
            // the current type.
            var blob = Serialize(new ForceCurveData { V0 = 7, FVorne = new[] { 4f } });

            var read = DataConverter.convertBinToForceCorve(blob);

            Assert.Equal(7, read.V0);
            Assert.Equal(new[] { 4f }, read.FVorne);
        }

        [Fact]
        public void LegacyCurveContainerBecomesForceCurve()
        {
            // The positions map this way: A goes to FVorne, B to FHinten, One to FLinks and Two to
            // FRechts. The curve at Two is one sample shorter than the rest.
            var curves = new List<CurveSingle>
            {
                Curve(CurvePosition.A, 1, 2, 3),
                Curve(CurvePosition.B, 4, 5, 6),
                Curve(CurvePosition.One, 10, 20, 30),
                Curve(CurvePosition.Two, 1, 2),
            };
            // Four padding curves at position All bring the container to eight curves. The same
            // kind of container with seven curves must give null, as the last test shows.
            for (int i = 0; i < 4; i++) curves.Add(Curve(CurvePosition.All, 0, 0, 0));

            var read = DataConverter.convertBinToForceCorve(Serialize(Container(curves)));

            Assert.Equal(new[] { 1f, 2f, 3f }, read.FVorne);
            Assert.Equal(new[] { 4f, 5f, 6f }, read.FHinten);
            // Left {10, 20, 30} and right {1, 2} give the sums 11 and 22. The third left sample
            // has no partner and is dropped.
            Assert.Equal(new[] { 10f, 20f, 30f }, read.FLinks);
            Assert.Equal(new[] { 1f, 2f }, read.FRechts);
            // The total is left plus right over the shortest curve.
            Assert.Equal(new[] { 11f, 22f }, read.GesamtKraft);
        }

        [Fact]
        public void ContainerWithTooFewCurvesOrUnreadableDataGivesNoCurve()
        {
            var few = new List<CurveSingle>();
            // Seven curves is one fewer than the readable legacy container above.
            for (int i = 0; i < 7; i++) few.Add(Curve(CurvePosition.One, 1));

            Assert.Null(DataConverter.convertBinToForceCorve(Serialize(Container(few))));
            // Three arbitrary bytes are not a serialized graph, and null is passed straight in;
            // both must come back as null.
            Assert.Null(DataConverter.convertBinToForceCorve(new byte[] { 1, 2, 3 }));
            Assert.Null(DataConverter.convertBinToForceCorve(null));
            // ByteArrayToObject behaves differently from the curve reader: the same three bytes
            // come back as a string, and an empty array comes back as null.
            Assert.IsType<string>(DataConverter.ByteArrayToObject(new byte[] { 1, 2, 3 }));
            Assert.Null(DataConverter.ByteArrayToObject(new byte[0]));
        }

        private static CurveSingle Curve(CurvePosition position, params float[] data) =>
            new CurveSingle { CurvePosition = position, CurveType = CurveType.Force, Data = data };

        /// <summary>
        /// The curve list is the private _curveLst field, so it is set by reflection. If the field
        /// is renamed, GetField returns null and the SetValue call throws NullReferenceException.
        /// </summary>
        private static CurveContainerSingle Container(List<CurveSingle> curves)
        {
            var container = new CurveContainerSingle();
            typeof(CurveContainerSingle).GetField("_curveLst", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(container, curves);
            return container;
        }

        private static byte[] Serialize(object o)
        {
            using (var ms = new MemoryStream())
            {
                // BinaryFormatter asks the binder for the names to write for each type in the
                // graph. A type the binder leaves at null keeps its own name.
                new BinaryFormatter { Binder = new OldNames() }.Serialize(ms, o);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Writes the type names under which the older programs stored their curves.
        /// </summary>
        private class OldNames : SerializationBinder
        {
            /// <summary>
            /// The container, the single curve and the list's element type all share this assembly
            /// name.
            /// </summary>
            private const string BusinessObjects = "BrivoNor.MLD.BusinessObjects, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";

            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                // Types that match no branch below keep their real names. Float arrays are one
                // example.
                assemblyName = null;
                typeName = null;
                if (serializedType == typeof(ForceCurveData))
                {
                    // ForceCurveData keeps its full type name and only moves to another assembly.
                    assemblyName = "MAT, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
                    typeName = serializedType.FullName;
                }
                else if (serializedType == typeof(CurveContainerSingle) || serializedType == typeof(CurveSingle))
                {
                    assemblyName = BusinessObjects;
                    typeName = "BrivoNor.MLD.BusinessObjects.Custom." + serializedType.Name;
                }
                else if (serializedType == typeof(CurvePosition) || serializedType == typeof(CurveType))
                {
                    assemblyName = "ObraNex.MLD.DriverBase, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
                    typeName = "ObraNex.MLD.DriverBase.Curves.Enums." + serializedType.Name;
                }
                else if (serializedType == typeof(List<CurveSingle>))
                {
                    // The list stays in the core library's assembly. Its element type is named
                    // inside the list's type name, so the old element name has to be spelled out
                    // there.
                    assemblyName = typeof(List<>).Assembly.FullName;
                    typeName = "System.Collections.Generic.List`1[[BrivoNor.MLD.BusinessObjects.Custom.CurveSingle, " + BusinessObjects + "]]";
                }
            }

            /// <summary>
            /// Returning null here leaves reading to the default binding. The binder is used only
            /// for writing.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName) => null;
        }
    }
}
