/*
 * Identifies a tooth by number with a supernumerary flag; ToString prints both, e.g. "16, False".
 */
namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public class NhsTooth
    {
        public int Tooth { get; set; }
        public bool Supernumerary { get; set; }

        public NhsTooth()
        {
            
        }

        public NhsTooth(int tooth, bool supernumerary)
        {
            Tooth = tooth;
            Supernumerary = supernumerary;
        }

        public override string ToString()
        {
            return $"{Tooth}, {Supernumerary}";
        }
    }
}
