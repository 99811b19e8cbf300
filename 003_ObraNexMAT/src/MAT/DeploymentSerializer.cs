using System;

// Namespaces

namespace MAT
{
    //#######################################################################################
    // CLASS DeploymentSerializer
    //#######################################################################################

    public class DeploymentSerializer
    {
        /// <summary>
        /// Per-position upper bounds; every entry is at least 1, so each index can only take the
        /// value 0 when its bound is 1.
        /// </summary>
        private Int32[]  m_Handle;
        private Int32[]  m_Token;

        /// <summary>
        /// A null Handle leaves both arrays null, so SelectWindow would throw on its first call.
        /// </summary>
        public DeploymentSerializer( Int32[] Handle )
        {
            if ( Handle != null )
            {
                this.m_Handle = new Int32[Handle.Length];
                this.Indexes = new Int32[Handle.Length];
                for( int i = 0; i < Handle.Length; i++ )
                {
                    // Zero or negative bounds are raised to 1, so that position never advances and
                    // always carries into the next one.
                    if ( Handle[i] > 0 )
                    {
                        this.m_Handle[i] = Handle[i];
                    }
                    else
                    {
                        this.m_Handle[i] = 1;
                    }
                    this.Indexes[i] = 0;
                }
            }
        }
        public Int32[] Indexes
        {
            get { return m_Token; }
            set { m_Token = value; }
        }

        //#################################################################################################################
        /// <summary>
        /// This method generates the next set of permuation indexes
        /// </summary>
        //#################################################################################################################

        public bool SelectWindow()
        {
            // Despite its name, this is true when an index advanced without wrapping, so a new
            // combination exists. It stays false only once every position has wrapped back to all
            // zeros.
            bool overflow = false;
            // For loop will generate the next permuation of indexes
            for( int i=0; i < Indexes.Length; i++ )
            {
                // We will increment the index by 1
                Indexes[i] += 1;

                // We will check if the index length is now beyond what it is supposed to be
                if ( Indexes[i] < m_Handle[i] )
                {
                    // Position 0 changes fastest, like an odometer. With bounds {2,3}: {0,0} ->
                    // {1,0} -> {0,1} -> ... -> {1,2}, then the next call gives {0,0} and returns
                    // false.
                    overflow = true;
                    break;
                }
                // We have surpassed the length, lets reset to the first index, the loop will now reset
                // the next index in the loop
                else
                {
                    Indexes[i] = 0;
                }   // if Indexes[i]
            }  //for int i

            return overflow;
        }
    }
}
