/*
 * Builds the I-MR chart result from the caller's repository.
 */
namespace Spc;

/// <summary>
/// Each analysis makes one repository call for the points and, after the chart statistics, one for
/// the spec limits.
/// </summary>
public class SpcService(ISpcDataRepository repository) : ISpcService
{
    /// <summary>
    /// E2 and D4 are the usual individuals-chart factors for moving ranges of two points;
    /// CapabilityTarget is the threshold that CPK and CP are compared with for the suggestion.
    /// </summary>
    private const double E2 = 2.66, D4 = 3.267, CapabilityTarget = 1.33; // E2、D4: 移動極差 n=2 係數
    /// <summary>
    /// A trend is a run of this many points, which is TrendLength - 1 consecutive rises or falls.
    /// </summary>
    private const int TrendLength = 6;

    public async Task<SpcResult> CalculateIMRAsync(string parameterName, string spotName, DateTime startTime, DateTime endTime)
    {
        // Sorting by timestamp matters because moving ranges and trend runs compare neighbours in
        // time, and the repository may return points in any order.
        var points = (await repository.GetDataPointsAsync(parameterName, spotName, startTime, endTime)).OrderBy(p => p.Timestamp).ToList();
        // Two points give one moving range and a nonzero n - 1 divisor for the standard deviation.
        if (points.Count < 2)
            throw new InvalidOperationException("Too few data points.");
        // Skip(1) shifts the index, so each range compares a point with the one before it: n
        // points give n - 1 ranges.
        var movingRanges = points.Skip(1).Select((p, i) => Math.Abs(p.Value - points[i].Value)).ToList();
        var (mrBar, avg) = (movingRanges.Average(), points.Average(p => p.Value));
        // Sample standard deviation over all points; CP and CPK use it rather than mrBar.
        var stdDev = Math.Sqrt(points.Sum(p => Math.Pow(p.Value - avg, 2)) / (points.Count - 1));
        var (usl, lsl) = await repository.GetSpecLimitsAsync(parameterName);
        var result = new SpcResult
        {
            I_CL = avg, I_UCL = avg + E2 * mrBar, I_LCL = avg - E2 * mrBar, MR_CL = mrBar, MR_UCL = D4 * mrBar,
            CP = (usl - lsl) / (6 * stdDev), CPK = Math.Min(usl - avg, avg - lsl) / (3 * stdDev),
            Avg = avg, StdDev = stdDev, DataPoints = points, MovingRanges = movingRanges,
        };

        int rises = 0, falls = 0;
        for (var i = 0; i < points.Count; i++)
        {
            var p = points[i];
            // Index is 1-based and is written onto the point objects themselves, so DataPoints in
            // the result carries it too.
            p.Index = i + 1;
            // Runs count strictly increasing or decreasing steps; an equal value resets both
            // counters to zero.
            rises = i > 0 && p.Value > points[i - 1].Value ? rises + 1 : 0;
            falls = i > 0 && p.Value < points[i - 1].Value ? falls + 1 : 0;
            // A point gets one reason, checked in the order UCL, LCL, trend, so a point in a
            // rising run that is also past the UCL is reported as beyond the UCL.
            var reason = p.Value > result.I_UCL ? "超出UCL" : p.Value < result.I_LCL ? "超出LCL"
                : Math.Max(rises, falls) >= TrendLength - 1 ? "趨勢異常" : null;
            if (reason != null)
                result.AnomalousPoints.Add(new() { Index = p.Index, Value = p.Value, Timestamp = p.Timestamp, OriginData = p.OriginData, Reason = reason });
        }
        // A CPK at or above target gives no advice; otherwise a low CP means the spread is too
        // wide, and a CP at target with a low CPK means the mean is off centre.
        result.CapabilitySuggestion = result.CPK >= CapabilityTarget ? ""
            : result.CP < CapabilityTarget ? "製程變異過大，建議找出並減少變異來源" : "製程平均偏離規格中心，建議調整製程中心";
        return result;
    }
}
