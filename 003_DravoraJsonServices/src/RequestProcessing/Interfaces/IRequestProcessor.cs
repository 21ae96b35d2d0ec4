namespace Dravora.JsonServices.RequestProcessing.Interfaces
{
    public interface IRequestProcessor
    {
        /// <summary>
        /// Takes and returns raw JSON; EntryPoint resolves RequestProcessor for every call.
        /// </summary>
        string Execute(string json);
    }
}
