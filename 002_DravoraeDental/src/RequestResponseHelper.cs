/*
 * Builds a message file id from the reference followed by the transaction id in brackets; for
 * example, 1234 and "T1" give "1234 (T1)".
 */
namespace Dravora.eDental
{
    public static class RequestResponseHelper
    {
        public static string GetMessageFileId(int messageReference, string appTransId)
        {
            return $"{messageReference} ({appTransId})";
        }

        public static string GetMessageFileId(int messageReference, System.Guid appTransId)
        {
            return GetMessageFileId(messageReference, appTransId.ToString());
        }
    }
}
