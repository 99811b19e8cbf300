/*
 * Serializable record of one curve: its position and type from Enums, its samples as a float
 * array, a reference-curve flag and a name. Properties read and write the private fields directly
 * with no checks, so Data and Name can both be set to null.
 */
using System;

namespace ObraNex.Data.ORM.Mld
{
    [Serializable]
    public class CurveSingle
    {
        #region Fields

        private Enums.CurvePosition _curvePosition;
        private Enums.CurveType _curveType;
        /// <summary>
        /// Defaults: Data starts null, Name starts empty, IsReferenceCurve false, and both enum
        /// fields hold their zero value until set.
        /// </summary>
        private float[] _data = null;
        private bool _isReferenceCurve = false;
        private string _name = "";
        #endregion

        #region ctors
        public CurveSingle()
        {
        }
        #endregion

        #region Properties
        public Enums.CurvePosition CurvePosition
        {
            get
            {
                return _curvePosition;
            }
            set
            {
                _curvePosition = value;
            }
        }
        public Enums.CurveType CurveType
        {
            get
            {
                return _curveType;
            }
            set
            {
                _curveType = value;
            }
        }
        public float[] Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }
        public bool IsReferenceCurve
        {
            get
            {
                return _isReferenceCurve;
            }
            set
            {
                _isReferenceCurve = value;
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        #endregion
    }
}
