/*
 * Result of a unit forecast: the remaining units, the suggested units and an outcome code.
 */
namespace BRARETEC.Foundation.ContentRights
{
    public class CalculateForecastUnitsResult
    {
        public CalculateForecastUnitsResult()
        {
        }

        public CalculateForecastUnitsResult(ForecastUnitsResult result)
        {
            Result = result;
        }

        public int RemainingUnits { get; set; }
        public int SuggestedUnits { get; set; }
        public ForecastUnitsResult Result { get; set; }

        /// <summary>
        /// Converting from an outcome code sets only Result, so both unit counts stay 0.
        /// </summary>
        public static implicit operator CalculateForecastUnitsResult(ForecastUnitsResult result)
        {
            return new CalculateForecastUnitsResult(result);
        }
    }
}
