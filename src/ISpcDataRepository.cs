/*
 * What the caller's own data store supplies: the window's measurements and the specification limits.
 */
namespace Spc;

public interface ISpcDataRepository
{
    /// <summary>
    /// 時間區間內的量測點 (順序不拘)
    /// </summary>
    Task<List<SpcDataPoint>> GetDataPointsAsync(string parameterName, string spotName, DateTime startTime, DateTime endTime);

    Task<(double USL, double LSL)> GetSpecLimitsAsync(string parameterName);
}
