/*
 * Maps type names read from a binary serialization stream to local types, as a SerializationBinder
 * consulted during deserialization. It first resolves the name exactly as stored, then replaces
 * that result for a few stored assembly names: "MAT" types are looked up in the assembly that
 * holds ForceCurveData, two curve classes and two curve enums map to CurveContainerSingle,
 * CurveSingle and the Enums types, and a stored generic List of CurveSingle becomes
 * List<CurveSingle>. The checks run in order, and a later match overwrites an earlier one.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace ObraNex.Data.ORM.Mld
{
    public class BinderToMLDBinary : SerializationBinder
    {
        public BinderToMLDBinary()
        {
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = null;
            // Type.GetType returns null when the stored type cannot be found, so an unmatched name
            // ends as null unless a branch below sets it.
            type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            string asmFirstPart = assemblyName.Split(',')[0];
            if (asmFirstPart == "MAT")
            {
                ForceCurveData fDummy = new ForceCurveData();
                string asmMAT = Assembly.GetAssembly(fDummy.GetType()).FullName;
                type = Type.GetType(string.Format("{0}, {1}", typeName, asmMAT));
            }

            if (asmFirstPart == "BrivoNor.MLD.BusinessObjects")
            {
                // The class name is taken as the fifth dot-separated segment, so a type name with
                // fewer segments throws IndexOutOfRangeException.
                string className = typeName.Split('.')[4];
                if (className == "CurveContainerSingle")
                {
                    CurveContainerSingle dummy = new CurveContainerSingle();
                    type = dummy.GetType();
                }

                if (className == "CurveSingle")
                {
                    CurveSingle dummy = new CurveSingle();
                    type = dummy.GetType();
                }
            }

            if (asmFirstPart == "ObraNex.MLD.DriverBase")
            {
                string className = typeName.Split('.')[5];
                if (className == "CurvePosition")
                {
                    Enums.CurvePosition dummy = new Enums.CurvePosition();
                    type = dummy.GetType();
                }

                if (className == "CurveType")
                {
                    Enums.CurveType dummy = new Enums.CurveType();
                    type = dummy.GetType();
                }
            }

            if (asmFirstPart == "mscorlib")
            {
                int versionIndex = typeName.IndexOf("Version");
                // Cutting at "Version" drops the stored version, culture and key, so any version
                // of that list type matches.
                if (versionIndex >= 0 && typeName.Remove(versionIndex) == "System.Collections.Generic.List`1[[BrivoNor.MLD.BusinessObjects.Custom.CurveSingle, BrivoNor.MLD.BusinessObjects, ")
                {
                    System.Collections.Generic.List<CurveSingle> dummy = new System.Collections.Generic.List<CurveSingle>();
                    type = dummy.GetType();
                }
            }

            return type;
        }
    }
}
