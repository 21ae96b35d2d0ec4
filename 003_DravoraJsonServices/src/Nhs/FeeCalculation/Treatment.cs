namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    /// <summary>
    /// One treatment of a pricing request: a fee code, its tooth (0 for none), the surfaces as
    /// abbreviated text and whether it is a free replacement.
    /// </summary>
    public class Treatment
    {
        public string Code { get; }
        public int Tooth { get; }
        public string Surfaces { get; }
        public bool FreeReplacement { get; }

        public Treatment(string code, int tooth, string surfaces, bool freeReplacement)
        {
            Code = code;
            Tooth = tooth;
            Surfaces = surfaces;
            FreeReplacement = freeReplacement;
        }
    }
}
