using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Scanalyzer.TestPortCommandsNameSpace;
using Scanalyzer.BootCommandsNameSpace;

namespace Scanalyzer
{
    /// <summary>
    /// Class to represent a scanner type, its firmware version (as far as
    /// the MCF is concerned) and its 'RVR'. This isn't 'the only way'
    /// to interact with the scanner, it is just a convenient mechanism
    /// that suits the application(s) which use it. 
    /// </summary>
    public class ScannerInformation
    {
        ///<summary> 
        ///  The Device Identifier (and thus the Application Code Name)
        /// of the Townshend 1400i2D scanner engine (we 'invented' these. The scanner (PALS)
        /// assigns 'real' version)
        ///</summary>
        public const UInt16 TOWNSHEND_1400i2D = 35;  //Extended resolution model

        ///<summary>
        ///  The Device Identifier (and thus the Application Code Name)
        /// of the Townshend 1100i scanner engine (we 'invented' these. The scanner (PALS)
        /// assigns 'real' version)
        ///</summary>
        public const UInt16 TOWNSHEND_1100i = 36;    //Normal resolution model

        ///<summary>
        ///  The Device Identifier (and thus the Application Code Name)
        /// of the Huygens 8300 scanner engine (we 'invented' these. The scanner (PALS)
        /// assigns 'real' version)
        ///</summary>
        public const UInt16 HUYGENS_8300 = 42;      //No Scale

        ///<summary>
        ///  The Device Identifier (and thus the Application Code Name)
        /// of the Huygens 8300 scanner engine (we 'invented' these. The scanner (PALS)
        /// assigns 'real' version)
        ///</summary>
        public const UInt16 HUYGENS_8300_SCALE = 43; //With Scale

        ///<summary>
        ///  The Device Identifier (and thus the Application Code Name)
        /// of the Riggs 8500 scanner engine (we 'invented' these. The scanner (PALS)
        /// assigns 'real' version). This is the Checkpoint version
        ///</summary>
        public const UInt16 RIGGS_8500XT_CP = 44;      //No Scale

        ///<summary>
        ///  The Device Identifier (and thus the Application Code Name)
        /// of the Riggs 8500 scanner engine (we 'invented' these. The scanner (PALS)
        /// assigns 'real' version). This is the Checkpoint version
        ///</summary>
        public const UInt16 RIGGS_8500XT_CP_SCALE = 45; //With Scale
    
        ///<summary>
        ///  The Device Identifier (and thus the Application Code Name)
        /// of the Huygens 8400 scanner engine (we 'invented' these. The scanner (PALS)
        /// assigns 'real' version)
        ///</summary>
        public const UInt16 HUYGENS_8400 = 46;      //No Scale

        ///<summary>
        ///  The Device Identifier (and thus the Application Code Name)
        /// of the Huygens 8400 scanner engine (we 'invented' these. The scanner (PALS)
        /// assigns 'real' version)
        ///</summary>
        public const UInt16 HUYGENS_8400_SCALE = 47; //With Scale

        ///<summary>
        ///  The Device Identifier (and thus the Application Code Name)
        /// of the Riggs 8500 scanner engine (we 'invented' these. The scanner (PALS)
        /// assigns 'real' version). This is the IBM/Sensormatic version
        ///</summary>
        public const UInt16 RIGGS_8500XT_SM = 48;      //No Scale

        ///<summary>
        ///  The Device Identifier (and thus the Application Code Name)
        /// of the Riggs 8500 scanner engine (we 'invented' these. The scanner (PALS)
        /// assigns 'real' version). This is the IBM/Sensormatic version
        ///</summary>
        public const UInt16 RIGGS_8500XT_SM_SCALE = 49; //With Scale
        
        /// <summary>
        /// These numeric codes are case labels in the factory switch and keys in TYPE_NAME_MAP, so
        /// each value must stay unique.
        /// </summary>
        public const UInt16 HALLEY_2200_2300 = 50;
                
        public const UInt16 TIGER_3200VSi = 52;
               
        public const UInt16 LION_3300HSi = 53;
        
        public const UInt16 HALEN_800i = 54;

        public const UInt16 MOSAIC_9800i = 55;

        public const UInt16 MOSAIC_LITE_9800i = 56;

        public const UInt16 TESSERA_9300i = 57;

        public const UInt16 TESSERA_9400i = 58;

        public const UInt16 TESSERA_3400i = 59;

        public const UInt16 TESSERA_3450i = 60; // This is a Tesseria 3400i w/o 2d scan window

        public const UInt16 TESSERA_3500i = 61;

        public const UInt16 TESSERA_3550i = 62; // This is a Tesseria 3500i w/o 2d scan window
    

        /// <summary>
        /// These names are keys of TYPE_MCF_NAME_MAP and values of TYPE_NAME_MAP. Changing one
        /// changes every lookup and comparison that uses it.
        /// </summary>
        public const String S1000i2D = "1000i2D";
        public const String S1400i2D = "1400i2D";
        public const String S1100i = "1100i";

        public const String S8300 = "8300";
        public const String S8500 = "8500";
        public const String S8400 = "8400";

        public const String S2X00 = "2X00";

        public const String S3200VSi = "3200VSi";
        public const String S3300HSi = "3300HSi";
        public const String S800i = "800i";

        public const String S9800i = "9800i";
        public const String S9800il = "9800i lite";
        public const String S9300i = "9300i";
        public const String S9400i = "9400i";

        public const String S3400i = "3400i";
        /// <summary>
        /// Unlike the other names, this value is not just the model number.
        /// </summary>
        public const String S3500i = "3500 HSI";

        /// <summary>
        /// Encodes *all* newer style scanners (Mobaic - Trillum - Tesseno)
        /// </summary>
        public static bool IsNewProduct(String product)
        {
   // This is true when product equals one of 9800i, 9800i lite, 9300i, 9400i, 3400i or 3500 HSI;
   // the comparison is ordinal and case-sensitive. 3200VSi, 3300HSi, 800i and the older names give
   // false. A null product throws.
   return (!((product.CompareTo(S9800i) != 0) &&
        (product.CompareTo(S9800il) != 0) &&
        (product.CompareTo(S9300i) != 0) &&
        (product.CompareTo(S9400i) != 0) &&
        (product.CompareTo(S3400i) != 0)) ||
        (product.CompareTo(S3500i) ==0));
  }

        /// <summary>
        /// These are the top-level MCF names chosen through TYPE_MCF_NAME_MAP. Several models share
        /// one.
        /// </summary>
        public const String ALREVIK_1X00i = "Alrevik1X00i";
        public const String ALREVIK_FXD_LASER = "AlrevikFxdLaser";
        public const String ALREVIK_3X00Xi = "Alrevik3X00Xi";
        public const String ALREVIK_800i = "Alrevik800i";

        public const String ALREVIK_9800i = "Alrevik9800i";
        public const String ALREVIK_Tessera = "Tessera";
        public const String ALREVIK_CirrusNimbus = "CirrusNimbus";

        public readonly String ScannerType = null;

        public readonly String Description = null;

        public readonly String MCFVersion;

        public readonly String AppCodeVersion;

        public readonly String MCFName;

        /// <summary>
        /// This is true for the 3200VSi and every model after it in the subclasses below, and false
        /// for the 1X00i and fixed-laser families.
        /// </summary>
        public readonly bool EnterExtendedTestPortMode = false;

        public readonly EASType EAS = EASType.NA;

        public readonly bool HasScale = false;

        /// <summary>
        /// Any is used by the 9800i, 9800i lite, 9300i and 9400i classes. NA is used by models
        /// built without a tag type.
        /// </summary>
        public enum EASType
        {
            NA = 0,
            Checkpoint = 1,
            Sensormatic = 2,
            Any = 3            
        }

        /// <summary>
        /// These defaults are used when no scanner has been identified. MCFVersion and
        /// AppCodeVersion stay null here.
        /// </summary>
        public ScannerInformation()
        {
            ScannerType = "Generic Scanner";
            MCFName = "Generic MCF Name";
            EnterExtendedTestPortMode = false;
            HasScale = false;
        }

        public ScannerInformation(String scannerType, String mcfName, ReadVersionResponse rvr, bool enterExtendedTestPort, EASType eas, bool hasScale)
        {
            ScannerType = scannerType;
            MCFName = mcfName;
            // rvr must not be null, because its members are read directly.
            MCFVersion = rvr.R99VersionForMCF;
            // The application code is trimmed so that comparisons of AppCodeVersion do not depend
            // on padding in the report.
            AppCodeVersion = rvr.ApplicationCode.Trim();
            EnterExtendedTestPortMode = enterExtendedTestPort;
            EAS = eas;
            // Scale support is taken from the version report and not from the hasScale argument.
            // Any ScaleInterfaceSelected value other than 0xff counts as having a scale.
            HasScale = rvr.ScaleInterfaceSelected != 0xff;
        }

        /// <summary>
        /// This constructor is built from boot parameters rather than a version report. MCF name
        /// and version are left empty, and scale and EAS are reported as absent.
        /// </summary>
        public ScannerInformation(InterfaceParameters ip)
        {
            ScannerType = getTypeNameFromTypeCode(ip.DeviceIdentifier);
            MCFName = "";
            MCFVersion = "";
            AppCodeVersion = ip.FirmwareIdentifier;
            EnterExtendedTestPortMode = false;
            EAS = EASType.NA;
            HasScale = false;
        }

        ///  <summary>
        ///  Map a numeric scanner type to a string scanner type, e.g map ScannerType.TOWNSHEND_1100i (as an unsigned short) to ScannerInformation1100i.S1100i (as String). 
        ///  </summary>
        public readonly static Dictionary<UInt16, String> TYPE_NAME_MAP = new Dictionary<UInt16, string>()
        {
            {TOWNSHEND_1400i2D, S1400i2D},
            {TOWNSHEND_1100i, S1100i},

            {HUYGENS_8300, S8300},
            {HUYGENS_8300_SCALE, S8300},

            {RIGGS_8500XT_CP, S8500},
            {RIGGS_8500XT_CP_SCALE, S8500},
            {RIGGS_8500XT_SM, S8500},
            {RIGGS_8500XT_SM_SCALE, S8500},

            {HUYGENS_8400, S8400},
            {HUYGENS_8400_SCALE, S8400},

            {HALLEY_2200_2300, S2X00 },
            
            {TIGER_3200VSi, S3200VSi},

            {LION_3300HSi, S3300HSi},

            {HALEN_800i, S800i},

            {MOSAIC_9800i, S9800i},

            {MOSAIC_LITE_9800i, S9800il},

            {TESSERA_9300i, S9300i},

            {TESSERA_9400i, S9400i},

            {TESSERA_3400i, S3400i },

            {TESSERA_3500i, S3500i},
       
        };

        /// <summary>
        /// This list includes "1000i2D", which TYPE_NAME_MAP cannot produce because that model
        /// shares code 35 with the 1400i2D.
        /// </summary>
        public readonly static IList<String> SCANNER_TYPES = new ReadOnlyCollection<String>(new List<String> () {
                   S1000i2D, S1400i2D, S1100i,
                    S8300, S8400, S8500,
                    S2X00,
                    S3200VSi, S3300HSi,
                    S800i,
                    S9800i, S9800il, S9300i, S9400i, S3400i, S3500i
                   }
                );

        ///  <summary>
        ///  Map a string scanner type (e.g S1100i) to a 'Top Level' MCF, e.g map ScannerInformation1100i.S1100i to Alrevik1X00i.ALREVIK_1X00i. 
        ///  </summary>
        public readonly static Dictionary<String, String> TYPE_MCF_NAME_MAP = new Dictionary<string, string>()
        {
            {S1000i2D, ALREVIK_1X00i},
            {S1400i2D, ALREVIK_1X00i},
            {S1100i, ALREVIK_1X00i},

            {S2X00, ALREVIK_FXD_LASER},
            {S8300, ALREVIK_FXD_LASER},
            {S8400, ALREVIK_FXD_LASER},
            {S8500, ALREVIK_FXD_LASER},

            {S3200VSi, ALREVIK_3X00Xi},
            {S3300HSi, ALREVIK_3X00Xi},

            {S800i, ALREVIK_800i},

            {S9800i, ALREVIK_9800i},
            {S9800il, ALREVIK_9800i},
            {S9300i, ALREVIK_Tessera},
            {S9400i, ALREVIK_Tessera},

            {S3400i, ALREVIK_CirrusNimbus},
            {S3500i, ALREVIK_CirrusNimbus}
       
        };

        /// <summary>
        /// This holds the message of the last failed code lookup. It starts as "OK" and is never
        /// reset here after a failure.
        /// </summary>
        private static String _status = "OK";

        /// <summary>
        /// An unknown name, including null, throws from the dictionary indexer instead of returning
        /// null.
        /// </summary>
        public static String getMCFNameFromType(String scannerType) 
        {
            return TYPE_MCF_NAME_MAP[scannerType];
        }

        /// <summary>
        /// An unknown code returns null rather than throwing, and the exception message is kept in
        /// _status. Callers such as the InterfaceParameters constructor can therefore end up with a
        /// null ScannerType.
        /// </summary>
        public static String getTypeNameFromTypeCode(UInt16 scannerType) {
            try {
                return TYPE_NAME_MAP[scannerType];
            } catch (Exception e) {
                _status = e.Message;
                return null;
            }
        }

        /// <summary>
        /// This lists only the base model names; "9800i lite" is not included. It answers whether a
        /// model may carry a scale, while HasScale says whether this unit reports one.
        /// </summary>
        public static bool CanHaveScale(String scannerType) 
        {
            return (scannerType == S8300) || 
                   (scannerType == S8400) || 
                   (scannerType == S8500) ||
                   (scannerType == S9800i) || 
                   (scannerType == S9300i) ||
                   (scannerType == S9400i);
        }

        /// <summary>
        /// The names are compared with ==, so the match is exact and case-sensitive.
        /// </summary>
        public static bool UsesDatamatrixBarcodeLabels(String scannerType) 
        {
            return (scannerType == S3200VSi) || 
                   (scannerType == S3300HSi) || 
                   (scannerType == S800i) ||
                   (scannerType == S9800i) || 
                   (scannerType == S9800il) || 
                   (scannerType == S9300i) ||
                   (scannerType == S9400i);
        }
    }

    /// <summary>
    /// The 1000i2D has no code of its own and is reached only through the code 35 branch of the
    /// factory.
    /// </summary>
    public class ScannerInformation1000i2D : ScannerInformation
    {
        public ScannerInformation1000i2D(ReadVersionResponse rvr)
            : base(ScannerInformation.S1000i2D, ScannerInformation.ALREVIK_1X00i, rvr, false, ScannerInformation.EASType.NA, false)
        {
        }
    }

    public class ScannerInformation1400i2D : ScannerInformation
    {
        public ScannerInformation1400i2D(ReadVersionResponse rvr)
            : base(ScannerInformation.S1400i2D, ScannerInformation.ALREVIK_1X00i, rvr, false, ScannerInformation.EASType.NA, false)
        {
        }
    }

 public class ScannerInformation1100i : ScannerInformation
    {
        public ScannerInformation1100i(ReadVersionResponse rvr)
            : base(ScannerInformation.S1100i, ScannerInformation.ALREVIK_1X00i, rvr, false, ScannerInformation.EASType.NA, false)
        {
        }
    }

    public class ScannerInformation8300 : ScannerInformation
    {
        public ScannerInformation8300(ReadVersionResponse rvr)
            : base(ScannerInformation.S8300, ScannerInformation.ALREVIK_FXD_LASER, rvr, false, ScannerInformation.EASType.NA, false)
        {
        }
    }
    
    public class ScannerInformation8300Scale : ScannerInformation
    {
        public ScannerInformation8300Scale(ReadVersionResponse rvr)
            : base(ScannerInformation.S8300, ScannerInformation.ALREVIK_FXD_LASER, rvr, false, ScannerInformation.EASType.NA, true)
        {
        }
    }

    public class ScannerInformation8400 : ScannerInformation
    {
        public ScannerInformation8400(ReadVersionResponse rvr)
            : base(ScannerInformation.S8400, ScannerInformation.ALREVIK_FXD_LASER, rvr, false, ScannerInformation.EASType.NA, false)
        {
        }
    }

    public class ScannerInformation8400Scale : ScannerInformation
    {
        public ScannerInformation8400Scale(ReadVersionResponse rvr)
            : base(ScannerInformation.S8400, ScannerInformation.ALREVIK_FXD_LASER, rvr, false, ScannerInformation.EASType.NA, true)
        {
        }
    }

    public class ScannerInformation8500CP : ScannerInformation
    {
        public ScannerInformation8500CP(ReadVersionResponse rvr)
            : base(ScannerInformation.S8500, ScannerInformation.ALREVIK_FXD_LASER, rvr, false, ScannerInformation.EASType.Checkpoint, false)
        {
        }
    }

    public class ScannerInformation8500CPScale : ScannerInformation
    {
        public ScannerInformation8500CPScale(ReadVersionResponse rvr)
            : base(ScannerInformation.S8500, ScannerInformation.ALREVIK_FXD_LASER, rvr, false, ScannerInformation.EASType.Checkpoint, true)
        {
        }
    }

    public class ScannerInformation8500SM : ScannerInformation
    {
        public ScannerInformation8500SM(ReadVersionResponse rvr)
            : base(ScannerInformation.S8500, ScannerInformation.ALREVIK_FXD_LASER, rvr, false, ScannerInformation.EASType.Sensormatic, false)
        {
        }
    }

    public class ScannerInformation8500SMScale : ScannerInformation
    {
        public ScannerInformation8500SMScale(ReadVersionResponse rvr)
            : base(ScannerInformation.S8500, ScannerInformation.ALREVIK_FXD_LASER, rvr, false, ScannerInformation.EASType.Sensormatic, true)
        {
        }
    }

    public class ScannerInformation2X00 : ScannerInformation
    {
        public ScannerInformation2X00(ReadVersionResponse rvr)
            : base(ScannerInformation.S2X00, ScannerInformation.ALREVIK_FXD_LASER, rvr, false, ScannerInformation.EASType.NA, false)
        {
        }
    }

    public class ScannerInformation3200VSi : ScannerInformation
    {
        public ScannerInformation3200VSi(ReadVersionResponse rvr)
            : base(ScannerInformation.S3200VSi, ScannerInformation.ALREVIK_3X00Xi, rvr, true, ScannerInformation.EASType.NA, false)
        {
        }
    }

    public class ScannerInformation3300HSi : ScannerInformation
    {
        public ScannerInformation3300HSi(ReadVersionResponse rvr)
            : base(ScannerInformation.S3300HSi, ScannerInformation.ALREVIK_3X00Xi, rvr, true, ScannerInformation.EASType.NA, false)
        {
        }
    }

    public class ScannerInformation800i : ScannerInformation
    {
        public ScannerInformation800i(ReadVersionResponse rvr)
            : base(ScannerInformation.S800i, ScannerInformation.ALREVIK_800i, rvr, true, ScannerInformation.EASType.NA, false)
        {
        }
    }

    public class ScannerInformation9800i : ScannerInformation
    {
        public ScannerInformation9800i(ReadVersionResponse rvr)
            : base(ScannerInformation.S9800i, ScannerInformation.ALREVIK_9800i, rvr, true, ScannerInformation.EASType.Any, true)
        {
        }
    }

    public class ScannerInformation9800iLite : ScannerInformation
    {
        public ScannerInformation9800iLite(ReadVersionResponse rvr)
            : base(ScannerInformation.S9800il, ScannerInformation.ALREVIK_9800i, rvr, true, ScannerInformation.EASType.Any, true)
        {
        }
    }

    public class ScannerInformation9300i : ScannerInformation
    {
        public ScannerInformation9300i(ReadVersionResponse rvr)
            : base(ScannerInformation.S9300i, ScannerInformation.ALREVIK_Tessera, rvr, true, ScannerInformation.EASType.Any, true)
        {
        }
    }

    public class ScannerInformation9400i : ScannerInformation
    {
        public ScannerInformation9400i(ReadVersionResponse rvr)
            : base(ScannerInformation.S9400i, ScannerInformation.ALREVIK_Tessera, rvr, true, ScannerInformation.EASType.Any, true)
        {
        }
    }

    public class ScannerInformation3400i : ScannerInformation
    {
        public ScannerInformation3400i(ReadVersionResponse rvr)
            : base(ScannerInformation.S3400i, ScannerInformation.ALREVIK_CirrusNimbus, rvr, true, ScannerInformation.EASType.NA, false)
        {
        }
    }

    public class ScannerInformation3500i : ScannerInformation
    {
        public ScannerInformation3500i(ReadVersionResponse rvr)
            : base(ScannerInformation.S3500i, ScannerInformation.ALREVIK_CirrusNimbus, rvr, true, ScannerInformation.EASType.NA, false)
        {
        }
    }

    public static class ScannerInformationFactory
    {
        /// <summary>
        /// Adds the Scanalyzer Type & Alrevik name to the RVR
        /// this is sooo that we can make simple comparissons
        /// </summary>
        public static ScannerInformation GetScannerInformation(ReadVersionResponse rvr)
        {
            // No earlier identification is passed, so a code of 35 always shows the 1400i
            // question.
            return GetScannerInformation(rvr, null);
        }

        /// <summary>
        /// Adds the Scanalyzer Type & Alrevik name to the RVR
        /// this is sooo that we can make simple comparissons.
        /// 
        /// Due to not being able to differentiate 1400i2D / 2400i2D scanners, we've allowed
        /// an old ScannerInformation to be passed in we we at least try to keep the OLD type.
        /// </summary>
        public static ScannerInformation GetScannerInformation(ReadVersionResponse rvr, ScannerInformation old) 
        {
            ScannerInformation retVal = null;
            // Only the low byte of the reported type is used, so a report of 291 would be read as
            // 35 (291 - 256). Every code below stays under 256, so the cast keeps them unchanged.
            byte sType = (byte)rvr.ScannerType;
            switch ((UInt16)sType)
            {       
                case ScannerInformation.TOWNSHEND_1400i2D:
                    // An earlier identification as either of the two keeps the choice across later
                    // calls without asking again; an earlier object for another model is no choice.
                    if (old is ScannerInformation1400i2D || old is ScannerInformation1000i2D)
                    {
                        if (old.GetType() == typeof(ScannerInformation1400i2D))
                        {
                            retVal = new ScannerInformation1400i2D(rvr);
                        }
                        else
                        {
                            retVal = new ScannerInformation1000i2D(rvr);
                        }
                    }
                    else
                    {
                        // Code 35 is shared by the 1400i2D and the 1000i2D, and nothing in the
                        // version report tells them apart. The operator is asked only when there
                        // is no earlier identification of either to fall back on.
                        if (MessageBox.Show("Is the Scanner a 1400i?",
                                "Scanner Identification", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                            retVal = new ScannerInformation1400i2D(rvr);
                        }
                        else
                        {
                            retVal = new ScannerInformation1000i2D(rvr);
                        }
                    }
                    break;
                case ScannerInformation.TOWNSHEND_1100i:
                    retVal = new ScannerInformation1100i(rvr);
                    break;
                case ScannerInformation.HUYGENS_8300:
                    retVal = new ScannerInformation8300(rvr);
                    break;
                case ScannerInformation.HUYGENS_8300_SCALE:
                    retVal = new ScannerInformation8300Scale(rvr);
                    break;
                case ScannerInformation.HUYGENS_8400:
                    retVal = new ScannerInformation8400(rvr);
                    break;
                case ScannerInformation.HUYGENS_8400_SCALE:
                    retVal = new ScannerInformation8400Scale(rvr);
                    break;
                case ScannerInformation.RIGGS_8500XT_CP:
                    retVal = new ScannerInformation8500CP(rvr);
                    break;
                case ScannerInformation.RIGGS_8500XT_CP_SCALE:
                    retVal = new ScannerInformation8500CPScale(rvr);
                    break;
                case ScannerInformation.RIGGS_8500XT_SM:
                    retVal = new ScannerInformation8500SM(rvr);
                    break;
                case ScannerInformation.RIGGS_8500XT_SM_SCALE:
                    retVal = new ScannerInformation8500SMScale(rvr);
                    break;
                case ScannerInformation.HALLEY_2200_2300:
                    retVal = new ScannerInformation2X00(rvr);
                    break;
                case ScannerInformation.TIGER_3200VSi:
                    retVal = new ScannerInformation3200VSi(rvr);
                    break;
                case ScannerInformation.LION_3300HSi:
                    retVal = new ScannerInformation3300HSi(rvr);
                    break;
                case ScannerInformation.HALEN_800i:
                    retVal = new ScannerInformation800i(rvr);
                    break;
                case ScannerInformation.MOSAIC_9800i:
                    retVal = new ScannerInformation9800i(rvr);
                    break;
                case ScannerInformation.MOSAIC_LITE_9800i:
                    retVal = new ScannerInformation9800iLite(rvr);
                    break;
                case ScannerInformation.TESSERA_9300i:
                    retVal = new ScannerInformation9300i(rvr);
                    break;
                case ScannerInformation.TESSERA_9400i:
                    retVal = new ScannerInformation9400i(rvr);
                    break;
                case ScannerInformation.TESSERA_3400i:
                    retVal = new ScannerInformation3400i(rvr);
                    break;
                // 3450i is handled as a 3400i. This code is not in TYPE_NAME_MAP, so
                // getTypeNameFromTypeCode returns null for it.
                case ScannerInformation.TESSERA_3450i:
                    retVal = new ScannerInformation3400i(rvr);
                    break;
                case ScannerInformation.TESSERA_3500i:
                    retVal = new ScannerInformation3500i(rvr);
                    break;
                // 3550i is handled as a 3500i. Like 3450i, it has no entry in TYPE_NAME_MAP.
                case ScannerInformation.TESSERA_3550i:
                    retVal = new ScannerInformation3500i(rvr);
                    break;
                default:
                    // The operator picks a model when the code is unknown. The chosen name is
                    // turned back into a numeric code by searching TYPE_NAME_MAP.
                    SelectScannerConfig ssc = new SelectScannerConfig();
                    ssc.ShowDialog();
                    // Several codes share one name; "8500" has four and "8300" has two. The first
                    // match in dictionary enumeration order wins, so picking a shared name gives
                    // only one of its scale or tag variants.
                    foreach (KeyValuePair<UInt16, String> kvp in ScannerInformation.TYPE_NAME_MAP)
                    {
                        if (kvp.Value.CompareTo(ssc.Type_String) == 0)
                        {
                            // The caller's report is changed in place. After this call its
                            // ScannerType holds the code chosen here, not the one the scanner
                            // sent.
                            rvr.ScannerType = kvp.Key;
                            // The recursion ends because every key in TYPE_NAME_MAP has its own
                            // case above. A key of 35 can still raise the 1400i question if old is
                            // null.
                            return GetScannerInformation(rvr, old);
                        }
                    }
                    // This is reached when the dialog's name is not a value in TYPE_NAME_MAP.
                    // "1000i2D" is one such name, since it has no code of its own.
                    throw new Exception("Not a know scanner type: " + sType);
            }

            return retVal;
        }
    }
}
