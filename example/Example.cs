/*
 * One I-MR analysis; MemoryRepository stands in for the caller's data store.
 */
#:project ../src/Spc.csproj
using Spc;

var r = await new SpcService(new MemoryRepository()).CalculateIMRAsync("Thickness", "Line 1", DateTime.Today, DateTime.Today.AddDays(1));
Console.WriteLine($"I: LCL {r.I_LCL:F3} CL {r.I_CL:F3} UCL {r.I_UCL:F3}; MR: CL {r.MR_CL:F3} UCL {r.MR_UCL:F3}");
Console.WriteLine($"CP {r.CP:F3} CPK {r.CPK:F3} {r.CapabilitySuggestion}");
foreach (var a in r.AnomalousPoints)
    Console.WriteLine($"point {a.Index}: {a.Value} {a.Reason}");

class MemoryRepository : ISpcDataRepository
{
    /// <summary>
    /// Nine readings an hour apart from the window start: mrBar = 1.01 / 8 = 0.12625 and the mean
    /// is about 5.0456, so I_UCL is about 5.0456 + 2.66 × 0.12625 ≈ 5.381 and point 8 (5.4) is
    /// reported above it.
    /// </summary>
    public Task<List<SpcDataPoint>> GetDataPointsAsync(string p, string s, DateTime start, DateTime end) =>
        Task.FromResult(new[] { 5.02, 4.98, 5.01, 4.97, 5.03, 5, 4.99, 5.4, 5.01 }.Select((v, i) => new SpcDataPoint { Value = v, Timestamp = start.AddHours(i) }).ToList());
    /// <summary>
    /// The same limits are returned for every parameter name.
    /// </summary>
    public Task<(double USL, double LSL)> GetSpecLimitsAsync(string p) => Task.FromResult((5.5, 4.5));
}
