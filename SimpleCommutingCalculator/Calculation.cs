/*
 * Holds one commuting calculation: daily distance, fuel consumption, fuel price and working days,
 * plus monthly and yearly distance, fuel and cost, with the costs stored as strings.
 */
namespace SimpleCommutingCalculator
{
    class Calculation
    {
        public string Date { get; set; }
        public double DailyDistance { get; set; }
        public double FuelConsumption { get; set; }
        public double FuelPrice { get; set; }
        public double WorkingDays { get; set; }
        public string MonthlyCost { get; set; }
        public double MonthlyKm { get; set; }
        public double MonthlyFuel { get; set; }
        public string YearlyCost { get; set; }
        public double YearlyKm { get; set; }
        public double YearlyFuel { get; set; }
    }
}
