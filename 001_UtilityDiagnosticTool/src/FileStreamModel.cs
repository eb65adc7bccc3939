/*
 * Holds one Base64-encoded file chunk and the byte offset where it starts.
 */
namespace UtilityDiagnosticTool
{
    public class FileStreamModel
    {
        public int offset { get; set; }
        public string file { get; set; }
    }
}
