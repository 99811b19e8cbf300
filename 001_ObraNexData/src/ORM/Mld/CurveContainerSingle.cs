/*
 * Serializable holder for a list of CurveSingle curves; the list has no setter and nothing in this
 * class assigns it, so it stays null unless the private field is filled from outside.
 */
using System;
using System.Collections.Generic;

namespace ObraNex.Data.ORM.Mld
{
    [Serializable]
    public class CurveContainerSingle
    {
        #region Fields

        private List<CurveSingle> _curveLst = null;
        #endregion

        #region ctors

        public CurveContainerSingle()
        {
        }
        #endregion
        #region Properties

        public List<CurveSingle> CurveLst
        {
            get
            {
                return _curveLst;
            }
        }
        #endregion

    }
}
