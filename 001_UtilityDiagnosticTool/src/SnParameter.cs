/*
 * Plain data holder with no logic: a byte array, a Command, the erpSN string, the bIsLJ flag and
 * an int version.
 */
namespace UtilityDiagnosticTool
{
    public class SnParameter
    {
        public byte[] data { get; set; }
        public Command command { get; set; }
        public string erpSN { get; set; }
        public bool bIsLJ { get; set; }

        public int version { get; set; }
    }
}
