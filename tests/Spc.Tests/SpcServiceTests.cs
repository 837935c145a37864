/*
 * Tests SpcService through an in-memory repository.
 */
using Xunit;

namespace Spc.Tests;

public class SpcServiceTests
{
    /// <summary>
    /// Returns the given list unchanged whatever the arguments, so any time ordering in the result
    /// comes from the service.
    /// </summary>
    private class Repository(List<SpcDataPoint> points, double usl, double lsl) : ISpcDataRepository
    {
        public Task<List<SpcDataPoint>> GetDataPointsAsync(string p, string s, DateTime start, DateTime end) => Task.FromResult(points);
        public Task<(double USL, double LSL)> GetSpecLimitsAsync(string p) => Task.FromResult((usl, lsl));
    }

    /// <summary>
    /// Timestamp = new(i) is i ticks, so list position is time order.
    /// </summary>
    private static List<SpcDataPoint> Points(params double[] values) => values.Select((v, i) => new SpcDataPoint { Value = v, Timestamp = new(i) }).ToList();

    /// <summary>
    /// Default limits of ±99 keep capability out of the way for tests that only check the chart.
    /// </summary>
    private static Task<SpcResult> Calculate(List<SpcDataPoint> points, double usl = 99, double lsl = -99) =>
        new SpcService(new Repository(points, usl, lsl)).CalculateIMRAsync("P", "S", default, default);

    [Fact]
    public async Task CalculatesChartFromPointsOrderedByTime()
    {
        // Sorted by value the list is 2, 4, 4, 6, but by time it is 2, 4, 6, 4, giving moving
        // ranges 2, 2, 2.
        var r = await Calculate([.. Points(2, 4, 6, 4).OrderBy(p => p.Value)], 10, 0);

        Assert.Equal([1, 2, 3, 4], r.DataPoints.Select(p => p.Index));
        Assert.Equal([2, 2, 2], r.MovingRanges);
        // Mean 4, limits 4 ± 2.66 × 2, MR_UCL 3.267 × 2, sample deviation √(8/3) ≈ 1.633, CP 10 /
        // (6 × 1.633), CPK min(6, 4) / (3 × 1.633).
        Assert.Equal([4, 9.32, -1.32, 2, 6.534, 4, 1.633, 1.021, 0.816],
            new[] { r.I_CL, r.I_UCL, r.I_LCL, r.MR_CL, r.MR_UCL, r.Avg, r.StdDev, r.CP, r.CPK }.Select(v => Math.Round(v, 3)));
    }

    [Fact]
    public async Task FlagsPointsBeyondLimitsAndSixPointTrends()
    {
        // Points 3 to 8 rise five times and points 9 to 14 fall five times; points 9 and 15 extend
        // those runs but report their limit breach instead.
        var points = Points(0, 9, 1, 2, 3, 4, 5, 6, 30, 5, 4, 3, 2, 1, -20);
        // points[8] is the value 30, the second anomaly, so the assertion below checks that
        // OriginData is copied.
        points[8].OriginData = "row";

        var r = await Calculate(points);

        Assert.Equal([(8, 6, "趨勢異常"), (9, 30, "超出UCL"), (14, 1, "趨勢異常"), (15, -20, "超出LCL")], r.AnomalousPoints.Select(a => (a.Index, a.Value, a.Reason)));
        Assert.Equal("row", r.AnomalousPoints[1].OriginData);
    }

    /// <summary>
    /// Values alternate 9 and 11: mean 10, sample deviation √1.2 ≈ 1.095. Limits 20/0 give CP = CPK
    /// ≈ 3.04; 13/7 give both ≈ 0.91; 30/8 give CP ≈ 3.35 but CPK ≈ 0.61.
    /// </summary>
    [Theory]
    [InlineData(20, 0, "")]
    [InlineData(13, 7, "製程變異過大，建議找出並減少變異來源")]
    [InlineData(30, 8, "製程平均偏離規格中心，建議調整製程中心")]
    public async Task SuggestsFromCapability(double usl, double lsl, string suggestion) =>
        Assert.Equal(suggestion, (await Calculate(Points(9, 11, 9, 11, 9, 11), usl, lsl)).CapabilitySuggestion);

    /// <summary>
    /// One point leaves no moving range, so the service throws.
    /// </summary>
    [Fact]
    public async Task RefusesFewerThanTwoPoints() =>
        await Assert.ThrowsAsync<InvalidOperationException>(() => Calculate(Points(5)));
}
