/*
 * Plain public-field holders for jump analysis settings. The control set gets its defaults from
 * initScanParams in the constructor, and readParamFromFile can produce a replacement instance from
 * an XML file.
 */
using System.Xml.Serialization;
using System.IO;
using System.Xml;

namespace ObraNex.Measure
{
    public class JumpAlgorithmScanParameter
    {
        public double Weight;
        public double Load;
        public double minPposForElasto = -3;
    }

    public class JumpAlgorithmControlParameter
	{
        //scan parameters
        public double MinWeight;
        public double FminJumped;
        public double TriggerFactor;
        public double SettleTime;
        public double ClearTime;
        public double BackDown1;
        public double BackDown2;
        public double MaxFlightTime;
        public double MaxCounterMovementTime;
        public double JumpOverhang;        
        public double MaxForcetriggerOn;        
        public double MaxJumpLength;
        public double Gravitation;

        //Skala Reaktiv
        public double FminReaktiv;
        public double MinFlightTimeReaktiv;

        public JumpAlgorithmControlParameter()
        {
            // XmlSerializer also calls this constructor, so fields missing from the file keep
            // these defaults.
            initScanParams();
        }
        /// <summary>
        /// Public, so callers can reset an existing instance to the defaults.
        /// </summary>
        public void initScanParams()
        {
            MinWeight = 20; 
            FminJumped = 15;  			
            TriggerFactor = 0.3;
            SettleTime = 0.07;
            BackDown1 = 1d;
            BackDown2 = 0.3;
            MaxFlightTime = 1;
            MaxCounterMovementTime = 0.15;
            ClearTime = 0.5;
            MaxForcetriggerOn = 1.5;
            JumpOverhang = 0.5;
            MaxJumpLength = 5;
            Gravitation = 9.81;
            MinFlightTimeReaktiv = 0.15;
            FminReaktiv = 10;
        }
        /// <summary>
        /// Returns a new object and leaves this instance unchanged; a missing file or any failure
        /// in opening or parsing yields null.
        /// </summary>
        public JumpAlgorithmControlParameter readParamFromFile(string Filename)
        {
            try
            {
                if (File.Exists(Filename))
                {
                    // FileShare.ReadWrite lets the file be read while another process has it open
                    // for writing.
                    using (FileStream fs = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // DTDs are refused and no resolver is set, so no external entities are
                        // fetched during parsing.
                        using (XmlReader reader = new XmlTextReader(fs) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
                        {
                            XmlSerializer xer = new XmlSerializer(typeof(JumpAlgorithmControlParameter));
                            JumpAlgorithmControlParameter param = (JumpAlgorithmControlParameter)xer.Deserialize(reader);
                            return param;
                        }
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }


        

    }
}
