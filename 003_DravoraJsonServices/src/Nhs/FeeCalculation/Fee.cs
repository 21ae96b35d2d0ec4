/*
 * Immutable pair of amounts, the dentist's and the patient's, that is added, subtracted and scaled
 * component by component and compared by value.
 */
namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public struct Fee
    {
        public decimal Dentist { get; }
        public decimal Patient { get; }

        public Fee(decimal dentist, decimal patient) : this()
        {
            Dentist = dentist;
            Patient = patient;
        }

        public static Fee operator+(Fee left, Fee right) => new Fee(left.Dentist + right.Dentist, left.Patient + right.Patient);

        public static Fee operator-(Fee left, Fee right) => new Fee(left.Dentist - right.Dentist, left.Patient - right.Patient);

        /// <summary>
        /// Multiplying by an int scales both amounts, e.g. (10, 2) * 3 gives (30, 6).
        /// </summary>
        public static Fee operator*(Fee left, int right) => new Fee(left.Dentist * right, left.Patient * right);

        public static Fee operator*(int left, Fee right) => right * left;

        public static bool operator ==(Fee left, Fee right) => left.Equals(right);
        public static bool operator !=(Fee left, Fee right) => !left.Equals(right);
        /// <summary>
        /// Two fees are equal only when both amounts match; decimal comparison ignores trailing
        /// zeros, so 1.0m equals 1.00m.
        /// </summary>
        public bool Equals(Fee other) => Dentist == other.Dentist && Patient == other.Patient;
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is Fee && Equals((Fee) obj);
        }
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor wrap around instead of throwing in a checked
            // build.
            unchecked
            {
                return (Dentist.GetHashCode() * 397) ^ Patient.GetHashCode();
            }
        }
        /// <summary>
        /// Formats both amounts as currency using the current culture.
        /// </summary>
        public override string ToString() => $"{Dentist:C}, {Patient:C}";
    }
}
