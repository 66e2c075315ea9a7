/*
 * Holds the string codes that every API class below passes as the first base-constructor argument,
 * paired with an integer sub-type. One code serves several requests, for example the HIS code with
 * sub-types 0, 1, 2, 3, 4, 6 and 7. Renaming a constant is harmless, but editing a value changes
 * what each class using it hands to its base.
 */
namespace Assets.Scripts.XocDia.Controllers.Api
{
    public class ApiConfig
    {
        internal const string LGI = "lgi";
        internal const string LBL = "lbl";
        internal const string ROL = "rol";
        internal const string ROM = "rom";
        internal const string XDG = "XDG";
        internal const string CHA = "CHA";
        internal const string USR = "USR";
        internal const string PNG = "PNG";
        internal const string TXM = "TXM";
        internal const string HIS = "HIS";
        internal const string INF = "inf";
        internal const string HUX = "hux";
        internal const string TML = "tml";
        internal const string TRA = "tra";
        internal const string CRT = "CRT";
        internal const string TOP = "top";
        internal const string MIS = "mis";
        internal const string NOT = "not";
        internal const string CAS = "cas";
        internal const string TOL = "tol";
        internal const string SYS = "sys";
        internal const string PKM = "pkm";
        internal const string LHO = "lho";
        internal const string SPN = "spn";
        internal const string PKJ = "pkj";
        internal const string XES = "xes";
        internal const string SLO = "slo";
        internal const string XHK = "xhk";
        internal const string CHD = "chd";
        internal const string GIF = "gif";
        internal const string MNI = "mni";
        internal const string EVN = "evn";
        internal const string BNK = "bnk";
        internal const string SL3 = "sl3";
        internal const string DRG = "drg";
        internal const string DLI = "dli";

    }
}
